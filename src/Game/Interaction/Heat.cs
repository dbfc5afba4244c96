/*
 * When the Player-tagged collider enters this trigger, thirst rises by a random 0–90, clamped to
 * 0–100. The object then deactivates.
 */
using Game.Managers;
using Garmerel.Utils;
using UnityEngine;

namespace Game.Interaction
{
    public class Heat : MonoBehaviour
    {
        public void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                var thirst = GameManager.Instance.player.thirst.Get();
                var value = Random.Range(0f, 90f);
                var result = Mathf.Clamp(thirst + value, 0, 100);
                GameManager.Instance.player.thirst.Set(result);
                // A deactivated object gets no further trigger events.
                gameObject.SetActive(false);
            }
        }
    }
}
