// Plain stand-in for PixelCrushers Quest Machine's quest giver: holds the quests of a quest asset.
// Quest asset (src/Resources/<questAsset>.json):
// { "quests": [ { "id", "title", "description", "requires": [quest ids that must have succeeded],
//   "nodes": [ { "id", "name", "hud": objective text (HUD content of the node's True state),
//     "conditions": [ { "message", "parameter" (empty: any) } ]  (all must arrive; none: true at once),
//     "actions": [ { "state": "Active"|"True", "message", "parameter", "values": [ ... ] } ] } ] } ] }
// Nodes run in order; the quest succeeds when its last node becomes true.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace PixelCrushers.QuestMachine
{
    public class QuestGiver : MonoBehaviour
    {
        public string questAsset;
        public List<Quest> questList = new List<Quest>();

        public List<Quest> QuestsToShow => questList.FindAll(q => q.GetState() != QuestState.WaitingToStart);

        private void Awake()
        {
            // Quests are read here from a JSON file under Resources beside the program, whereas
            // Quest Machine's quest giver holds quest assets assigned in the inspector.
            questList = ReadQuests(Path.Combine(AppContext.BaseDirectory, "Resources", questAsset + ".json"));
            foreach (var quest in questList)
            {
                QuestMachine.quests[quest.id.value] = quest;
            }
        }

        private void OnDestroy()
        {
            foreach (var quest in questList)
            {
                quest.nodeList.ForEach(n => n.SetListening(false));
                if (QuestMachine.quests.TryGetValue(quest.id.value, out var q) && q == quest) QuestMachine.quests.Remove(quest.id.value);
            }
        }

        /// <summary>
        /// This stub starts at once every quest whose state and required quests allow it, and
        /// ignores the player argument, whereas Quest Machine's quest giver opens its dialogue UI
        /// to offer quests.
        /// </summary>
        public void StartDialogue(GameObject player)
        {
            foreach (var quest in questList)
            {
                if (quest.CanStart()) quest.StartQuest();
            }
        }

        private static List<Quest> ReadQuests(string path)
        {
            var quests = new List<Quest>();
            using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (var jq in doc.RootElement.GetProperty("quests").EnumerateArray())
                {
                    var quest = new Quest { id = new StringField(Str(jq, "id")), title = new StringField(Str(jq, "title")) };
                    quest.offerContentList.Add(new BodyTextQuestContent { bodyText = new StringField(Str(jq, "description")) });
                    quest.requires.AddRange(Arr(jq, "requires").Select(r => r.GetString()));
                    foreach (var jn in Arr(jq, "nodes"))
                    {
                        var node = new QuestNode { quest = quest, id = new StringField(Str(jn, "id")), name = Str(jn, "name") };
                        var info = new QuestStateInfo();
                        info.content[QuestContentCategory.HUD] = new List<QuestContent>
                            { new BodyTextQuestContent { bodyText = new StringField(Str(jn, "hud")) } };
                        node.stateInfo[QuestNodeState.True] = info;
                        node.conditions.AddRange(Arr(jn, "conditions").Select(c =>
                            new QuestCondition { message = Str(c, "message"), parameter = Str(c, "parameter") }));
                        node.actions.AddRange(Arr(jn, "actions").Select(a => new QuestAction
                        {
                            state = Enum.Parse<QuestNodeState>(Str(a, "state")), message = Str(a, "message"),
                            parameter = Str(a, "parameter"), values = Arr(a, "values").Select(Value).ToArray()
                        }));
                        quest.nodeList.Add(node);
                    }
                    quests.Add(quest);
                }
            }
            return quests;
        }

        private static string Str(JsonElement e, string name) =>
            e.TryGetProperty(name, out var v) ? v.GetString() : string.Empty;

        private static IEnumerable<JsonElement> Arr(JsonElement e, string name) =>
            e.TryGetProperty(name, out var v) ? v.EnumerateArray().ToList() : new List<JsonElement>();

        private static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt32(out var i) ? (object) i : e.GetSingle();
                default: return e.GetBoolean();
            }
        }
    }
}
