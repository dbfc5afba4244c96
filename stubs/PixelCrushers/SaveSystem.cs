// Plain stand-in for PixelCrushers' save system: records and re-applies the state of every quest
// and quest node, serialized as JSON text.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using PixelCrushers.QuestMachine;

namespace PixelCrushers
{
    public class SavedGameData
    {
        public Dictionary<string, QuestState> questStates = new Dictionary<string, QuestState>();
        public Dictionary<string, Dictionary<string, QuestNodeState>> nodeStates =
            new Dictionary<string, Dictionary<string, QuestNodeState>>();
    }

    public static class SaveSystem
    {
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() }
        };

        public static SavedGameData RecordSavedGameData()
        {
            var data = new SavedGameData();
            // This stub records only quest and node states, taken from the quest registry, whereas
            // Pixel Crushers' save system gathers data from the Saver components in the scene.
            foreach (var quest in QuestMachine.QuestMachine.quests.Values)
            {
                data.questStates[quest.id.value] = quest.GetState();
                var nodes = new Dictionary<string, QuestNodeState>();
                foreach (var node in quest.nodeList)
                {
                    nodes[node.id.value] = node.state;
                }
                data.nodeStates[quest.id.value] = nodes;
            }
            return data;
        }

        public static string Serialize(object data)
        {
            return JsonSerializer.Serialize(data, data.GetType(), _options);
        }

        public static T Deserialize<T>(string s)
        {
            return JsonSerializer.Deserialize<T>(s, _options);
        }

        public static void ApplySavedGameData(SavedGameData data)
        {
            foreach (var quest in QuestMachine.QuestMachine.quests.Values)
            {
                if (data.questStates.TryGetValue(quest.id.value, out var state))
                {
                    quest.Restore(state, data.nodeStates[quest.id.value]);
                }
            }
            UnityUIQuestHUD.Refresh();
        }
    }
}
