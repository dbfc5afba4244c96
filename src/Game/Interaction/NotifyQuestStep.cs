/*
 * Sends message with parameter through the PixelCrushers MessageSystem when a collider tagged
 * tagMask enters; with onlyData set, the trigger sends nothing.
 */
using PixelCrushers;
using UnityEngine;

namespace Game.Interaction
{
    public class NotifyQuestStep : MonoBehaviour
    {
        public string message;
        public string parameter;
        public bool onlyData;
        public string tagMask = "Player";

        public void OnTriggerEnter(Collider other)
        {
            if (onlyData)
            {
                return;
            }

            if (other.CompareTag(tagMask))
            {
                MessageSystem.SendMessage(this, message, parameter);
            }
        }
    }
}
