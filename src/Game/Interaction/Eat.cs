/*
 * When the Player-tagged collider enters this trigger, hunger rises by a random 0–50, capped at
 * 100. The object then deactivates and sends a "Get" "Food" message with count 1.
 */
using Game.Managers;
using PixelCrushers;
using Garmerel.Utils;
using UnityEngine;

namespace Game.Interaction
{
    public class Eat : MonoBehaviour
    {
        public void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                var hunger = GameManager.Instance.player.hunger.Get();
                var value = Random.Range(0f, 50f);
                // For example, hunger 80 plus a roll of 35 gives 115, which is clamped to 100.
                var result = Mathf.Clamp(hunger + value, 0, 100);
                GameManager.Instance.player.hunger.Set(result);
                gameObject.SetActive(false);
                MessageSystem.SendMessage(this, "Get", "Food", 1);
            }
        }
    }
}
