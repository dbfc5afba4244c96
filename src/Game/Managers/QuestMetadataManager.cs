/*
 * Records quest-related messages from the PixelCrushers MessageSystem under the quest node that
 * most recently became active, so they can be saved and replayed on load. A "Quest State Changed"
 * message to Active makes its node the current one and is stored first; one to True drops that
 * node's records and clears the current node if it matches. Every other subscribed message is
 * appended to the current node's list, or ignored when no node is current. Serialize turns the
 * lists into dictionaries, and Deserialize rebuilds them and resends each stored message through
 * MessageSystem.
 */
using System.Collections.Generic;
using SensorToolkit;
using PixelCrushers;
using PixelCrushers.QuestMachine;
using Garmerel.Utils;

namespace Game.Managers
{
    using Data;

    /// <summary>
    /// Store and resend messages related on quest dynamics (drone orders, quest actions etc...)
    /// </summary>
    public class QuestMetadataManager : Singleton<QuestMetadataManager>, IMessageHandler, ISerializableEntity
    {
        /// <summary>
        /// Keyed by node name; each list keeps messages in arrival order, which is the order
        /// CommitMessages resends them in.
        /// </summary>
        private Dictionary<string, List<QuestMetadata>> _activeQuestMetadataList = new Dictionary<string, List<QuestMetadata>>();
        /// <summary>
        /// Empty means no node is current, so ordinary messages are not recorded.
        /// </summary>
        private string _lastStartedNode = string.Empty ;
        
        protected override void OnAwake()
        {
            // Each listener passes an empty parameter, which registers it for that message
            // whatever parameter it carries.
            MessageSystem.AddListener(this, "TargetGameObject", string.Empty);
            MessageSystem.AddListener(this, "ApplyBubble", string.Empty);
            MessageSystem.AddListener(this, "Reach", string.Empty);
            MessageSystem.AddListener(this, "SpawnBird", string.Empty);
            MessageSystem.AddListener(this, "Kill", string.Empty);
            MessageSystem.AddListener(this, "Interaction", string.Empty);
            MessageSystem.AddListener(this, "ApplyDialogue", string.Empty);
            MessageSystem.AddListener(this, "NextQuest", string.Empty);
            MessageSystem.AddListener(this, "Quest State Changed", string.Empty);
            
            // Drone Messages
            MessageSystem.AddListener(this, "SpawnDrone", string.Empty);
            MessageSystem.AddListener(this, "DroneReach", string.Empty);
            MessageSystem.AddListener(this, "MoveDronePosition", string.Empty);
            MessageSystem.AddListener(this, "SpawnLoot", string.Empty);
            MessageSystem.AddListener(this, "TakeLoot", string.Empty);
        }

        public void OnMessage(MessageArgs messageArgs)
        {
            switch (messageArgs.message)
            {
                case "Quest State Changed":
                    var data = messageArgs.values;
                    
                    // Exactly two values are expected, the node name and its new state; any other
                    // shape is ignored.
                    if (data == null || data.Length != 2)
                        return;

                    var nodeName = (StringField)data[0];
                    if (nodeName == null)
                        return;

                    var nodeState = (QuestNodeState)data[1];
                    
                    if (nodeState == QuestNodeState.True)
                    {
                        // A node reaching True loses all its records, so they are neither saved
                        // nor replayed afterwards.
                        ClearQuestMetadata(nodeName.value);

                        if (_lastStartedNode == nodeName.value)
                        {
                            _lastStartedNode = string.Empty;
                        }
                    }
                    
                    // The Active state message is itself recorded first, so a replay restarts the
                    // node before its later messages.
                    if (nodeState == QuestNodeState.Active)
                    {
                        _lastStartedNode = nodeName.value;
                        AddQuestMetadata(nodeName.value, messageArgs);
                    }
            
                    break;
                default:
                    // Messages that arrive before any node starts, or after the current node
                    // reaches True, are not stored.
                    if (_lastStartedNode != string.Empty)
                    {
                        AddQuestMetadata(_lastStartedNode, messageArgs);
                    }
                    break;
            }
        }

        private void AddQuestMetadata(string questNodeName, MessageArgs messageArgs)
        {
            List<QuestMetadata> messageList;
            // A node's first message creates its list; a node that turns Active again while still
            // stored keeps appending to its old list.
            if (_activeQuestMetadataList.ContainsKey(questNodeName))
            {
                messageList = _activeQuestMetadataList[questNodeName];
            }
            else
            {
                messageList = new List<QuestMetadata>();
                _activeQuestMetadataList[questNodeName] = messageList;
            }

            var questMeta = new QuestMetadata();
            questMeta.CopyFromMessageArgs(messageArgs);
            
            messageList.Add(questMeta);
        }

        private void ClearQuestMetadata(string questNodeName)
        {
            // Remove returns false for a node with no records, so FlushData runs only when records
            // were actually dropped.
            var removed = _activeQuestMetadataList.Remove(questNodeName);
            if (removed)
            {
                FlushData();
            }
        }
        
        private void FlushData()
        {
            
        }
        
        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, List<QuestMetadata>> clone 
                = new Dictionary<string, List<QuestMetadata>>(_activeQuestMetadataList);
            
            // The result maps each node name to a list of per-message dictionaries in recorded
            // order, e.g. two messages under one node give {node: [d1, d2]}.
            var data = new Dictionary<string, object>();

            foreach (var nodeKey in  clone.Keys) {
                List<QuestMetadata> messages  = clone[nodeKey];
                List<Dictionary<string, object>> metadataList = new List<Dictionary<string, object>>();
                foreach (var questMeta in messages)
                {
                    metadataList.Add(questMeta.Serialize());
                }
                data[nodeKey] = metadataList;
            }
            return data;
        }

        /// <summary>
        /// Replaces all recorded state, even when data is null. A null input leaves the store
        /// empty and no node started.
        /// </summary>
        public void Deserialize(Dictionary<string, object> data)
        {
            _activeQuestMetadataList = new Dictionary<string, List<QuestMetadata>>();
            _lastStartedNode = string.Empty;

            if (data == null)
                return;
            
            foreach (string nodeKey in data.Keys) {
                // Each value must be a List<object> whose items are Dictionary<string, object>;
                // any other type throws InvalidCastException on the cast.
                var metadataList = (List<object>)data[nodeKey];
                List<QuestMetadata> messages  = new List<QuestMetadata>();
                foreach (Dictionary<string, object> msgData in metadataList)
                {
                    var questMeta = new QuestMetadata();
                    questMeta.Deserialize(msgData);
                    messages.Add(questMeta);
                }
                _activeQuestMetadataList[nodeKey] = messages;
            }

            CommitMessages();
        }

        private void CommitMessages()
        {
            // The OnMessage handler here also receives these replayed messages, so the loops run
            // on copies of the dictionary and its lists.
            Dictionary<string, List<QuestMetadata>> clone
                = new Dictionary<string, List<QuestMetadata>>(_activeQuestMetadataList);

            foreach (var nodeKey in  clone.Keys) {
                var questMetaList  = new List<QuestMetadata>(clone[nodeKey]);
                foreach (var questMeta in questMetaList)
                {
                    // Within a node, messages go out in recorded order; the order across nodes
                    // follows the dictionary's key enumeration.
                    MessageSystem.SendMessage(null, questMeta.message, questMeta.parameter, questMeta.nodeArg);
                }
            }
        }
    }
}
