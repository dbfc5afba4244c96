using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Data
{
    /// <summary>
    /// One dialogue: its messages, each with its place in the order, text and speaker.
    /// </summary>
    [CreateAssetMenu(fileName = "DialogueData", menuName = "Game/DialogueData", order = 1)]
    public class DialogueData : ScriptableObject
    {
        [Serializable]
        public class DialogueMessage
        {
            public int order;
            public string text;
            public string charName;
            public Sprite charPreview;
        }

        public List<DialogueMessage> messages = new List<DialogueMessage>();

        /// <summary>
        /// A new list, lowest order first; equal orders keep their listed order.
        /// </summary>
        public List<DialogueMessage> GetSortedByOrder()
        {
            return messages.OrderBy(message => message.order).ToList();
        }
    }
}
