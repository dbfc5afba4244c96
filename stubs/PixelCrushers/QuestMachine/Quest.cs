// Plain stand-in for PixelCrushers Quest Machine: quests made of nodes run one after another. A
// node becomes true when the messages its conditions name arrive, its actions send messages when
// its state changes, and the quest succeeds when its last node does.
using System;
using System.Collections.Generic;

namespace PixelCrushers.QuestMachine
{
    public enum QuestState
    {
        WaitingToStart,
        Active,
        Success
    }

    public enum QuestNodeState
    {
        Inactive,
        Active,
        True
    }

    public enum QuestContentCategory
    {
        HUD
    }

    public class QuestContent
    {
    }

    public class BodyTextQuestContent : QuestContent
    {
        public StringField bodyText;
    }

    public class QuestStateInfo
    {
        public Dictionary<QuestContentCategory, List<QuestContent>> content =
            new Dictionary<QuestContentCategory, List<QuestContent>>();

        public List<QuestContent> GetContentList(QuestContentCategory category)
        {
            return content.TryGetValue(category, out var list) ? list : new List<QuestContent>();
        }
    }

    public class QuestCondition
    {
        public string message;
        public string parameter;
        public bool met;

        public bool Matches(MessageArgs args) =>
            message == args.message && (string.IsNullOrEmpty(parameter) || parameter == args.parameter);
    }

    public class QuestAction
    {
        public QuestNodeState state;
        public string message;
        public string parameter;
        public object[] values;
    }

    public class QuestNode : IMessageHandler
    {
        public StringField id;
        public string name;
        public Quest quest;
        public QuestNodeState state;
        public List<QuestCondition> conditions = new List<QuestCondition>();
        public List<QuestAction> actions = new List<QuestAction>();
        public Dictionary<QuestNodeState, QuestStateInfo> stateInfo = new Dictionary<QuestNodeState, QuestStateInfo>();

        public QuestStateInfo GetStateInfo(QuestNodeState nodeState)
        {
            return stateInfo.TryGetValue(nodeState, out var info) ? info : new QuestStateInfo();
        }

        public string GetEditorName() => name;

        public void SetListening(bool listen)
        {
            MessageSystem.RemoveListener(this);
            if (!listen) return;
            foreach (var condition in conditions)
            {
                condition.met = false;
                MessageSystem.AddListener(this, condition.message, condition.parameter);
            }
        }

        public void OnMessage(MessageArgs messageArgs)
        {
            if (state != QuestNodeState.Active) return;
            foreach (var condition in conditions)
            {
                if (condition.Matches(messageArgs)) condition.met = true;
            }
            if (conditions.TrueForAll(c => c.met)) SetState(QuestNodeState.True);
        }

        public void SetState(QuestNodeState newState)
        {
            state = newState;
            SetListening(newState == QuestNodeState.Active);
            var index = quest.nodeList.IndexOf(this);
            var isLast = index == quest.nodeList.Count - 1;
            // The quest succeeds before the last node's actions run, so a NextQuest they send sees it.
            if (newState == QuestNodeState.True && isLast) quest.state = QuestState.Success;

            MessageSystem.SendMessage(this, "Quest State Changed", quest.id.value, id, newState);
            UnityUIQuestHUD.Refresh();
            foreach (var action in actions)
            {
                if (action.state == newState) MessageSystem.SendMessage(this, action.message, action.parameter, action.values);
            }

            if (newState == QuestNodeState.Active && conditions.Count == 0)
            {
                SetState(QuestNodeState.True);
            }
            else if (newState == QuestNodeState.True && !isLast)
            {
                // Nodes here form a single chain in list order, each activating the next once
                // true, whereas Quest Machine links a node to its children by index, so one node
                // may lead to several.
                quest.nodeList[index + 1].SetState(QuestNodeState.Active);
            }
        }
    }

    public class Quest
    {
        public StringField id;
        public StringField title;
        public List<QuestContent> offerContentList = new List<QuestContent>();
        public List<QuestNode> nodeList = new List<QuestNode>();
        // Ids of the quests that must have succeeded before this one can start.
        public List<string> requires = new List<string>();
        public QuestState state;

        public QuestState GetState() => state;

        public bool CanStart() =>
            state == QuestState.WaitingToStart && requires.TrueForAll(r => QuestMachine.GetQuestState(r) == QuestState.Success);

        public void StartQuest()
        {
            state = QuestState.Active;
            nodeList[0].SetState(QuestNodeState.Active);
        }

        public void Restore(QuestState questState, Dictionary<string, QuestNodeState> nodeStates)
        {
            state = questState;
            foreach (var node in nodeList)
            {
                node.state = nodeStates.TryGetValue(node.id.value, out var s) ? s : QuestNodeState.Inactive;
                node.SetListening(node.state == QuestNodeState.Active);
            }
        }
    }

    public static class QuestMachine
    {
        // Quests of the quest givers in the world, by id.
        public static readonly Dictionary<string, Quest> quests = new Dictionary<string, Quest>();

        public static QuestState GetQuestState(string questID)
        {
            return quests.TryGetValue(questID, out var quest) ? quest.GetState() : QuestState.WaitingToStart;
        }

        public static QuestNodeState GetQuestNodeState(StringField questID, StringField questNodeID)
        {
            return quests[questID.value].nodeList.Find(n => n.id.value == questNodeID.value).state;
        }
    }

    public class UnityUIQuestHUD
    {
        public static event Action OnRefresh_QuestHud;

        public static void Refresh() => OnRefresh_QuestHud?.Invoke();
    }
}
