/*
 * When the Player-tagged collider enters this trigger, thirst rises by a random 0–70, capped at
 * 100. The object then deactivates and sends a "Get" "Liquid" message with count 1.
 */
using Game.Managers;
using PixelCrushers;
using Garmerel.Utils;
using UnityEngine;

namespace Game.Interaction
{
    public class Liquid : MonoBehaviour
    {
        public void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                var thirst = GameManager.Instance.player.thirst.Get();
                var value = Random.Range(0f, 70f);
                // For example, thirst 60 plus a roll of 55 gives 115, which is clamped to 100.
                var result = Mathf.Clamp(thirst + value, 0, 100);
                GameManager.Instance.player.thirst.Set(result);
                gameObject.SetActive(false);
                MessageSystem.SendMessage(this, "Get", "Liquid", 1);
            }
        }
    }
}
