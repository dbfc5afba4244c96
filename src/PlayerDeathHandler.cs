/*
 * Watches player health and, at zero or below, marks the player dead, disables input, plays the
 * death animation and shows an alert popup whose button restarts through the loading scene, saving
 * first if Quest1 succeeded.
 */
using DG.Tweening;
using Game.Managers;
using Game.UI;
using PixelCrushers.QuestMachine;
using UnityEngine;

public class PlayerDeathHandler : MonoBehaviour
{
    [SerializeField] AudioSource _audioSource;
    [SerializeField] float _respawnAfter = 4f;

    void Start()
    {
        GameManager.Instance.player.health.OnChanged += OnChanged_Health;
    }

    void OnChanged_Health(float health)
    {
        // Values within 0.001 of zero count as death, so health left slightly above zero by float
        // arithmetic still triggers it.
        if (System.Math.Abs(health) < .001f || health < 0)
            OnDeath();
    }

    void OnDeath()
    {
        Debug.Log("On player death");

        // Unsubscribing first stops later health changes from raising a second death popup.
        GameManager.Instance.player.health.OnChanged -= OnChanged_Health;

        GameManager.Instance.player.isDead.Set(true);
        GameManager.Instance.player.SetInputState(false);

        GameManager.Instance.player.engine.animator.SetBool("IsDead", true);

        var popup = (AlertPopup)UIManager.Instance.Init("AlertPopup", 0, "HUDCanvas");

        popup.Load("It isn't the end", "World is rebuilding, please click 'repeat' and wait 10-40 seconds for restart", "Repeat", new System.Action(RestartGame));

        UIManager.Instance.PopupNavigationController.Push(popup, true, true);
    }

    void RestartGame()
    {
        GameManager.IsGameWasRestarted = true;
        GameManager.IsReplicatorReached = QuestMachine.GetQuestState("Quest1") == QuestState.Success;

        if (GameManager.IsReplicatorReached)
            GameSaveManager.Instance.ForceSave();

        SceneLoader.Instance.Load("Loading");

    }
}
