/*
 * Shows the quest journal built from the startup quest giver's list of quests to show. It uses two
 * fixed pools of twenty: one for quest buttons and one for the selected quest's objectives.
 * Registration loads the titles and icons, then spawns both pools and subscribes to their clicks;
 * each Show reads the quest list again and selects the first quest. Selecting a quest hides every
 * pooled item, activates one per quest and one per node up to the pool size, and shows the quest's
 * description; clicking an objective replaces that description with the objective's text.
 */
using System.Collections.Generic;
using Game.Managers;
using Game.UI;
using Game.Settings;
using Garmerel.Utils;
using Garmerel.Utils.Optimizations;
using PixelCrushers.QuestMachine;
using UnityEngine;
using UnityEngine.UI;

public class JournalPanel : Panel
{
    // Editor fields
    [Header("Settings")]
    public JournalUISettings journalUISettings;

    [Header("Quests area")]
    [SerializeField] private Text _questsTitle;
    [SerializeField] private GameObject _questsContent;
    [SerializeField] private QuestStatusButton _questStatusPrefab;

    [Header("Description area")]
    [SerializeField] private Text _descriptionTitle;
    [SerializeField] private Text _questDescription;
    [SerializeField] private Text _rewardLabel;
    [SerializeField] private GameObject _rewardContent;
    [SerializeField] private GameObject _rewardDropPrefab;

    [Header("Objective area")]
    [SerializeField] private Text _objectiveTitle;
    [SerializeField] private GameObject _objectiveContent;
    [SerializeField] private ObjectiveStatusContainer _objectiveStatusPrefab;

    // Private fields
    private const int POOL_SIZE = 20;

    private List<Quest> _allQuests = new List<Quest>();

    /// <summary>
    /// Loaded by name from the journal settings in PrepareContent.
    /// </summary>
    private Sprite COMPLETE_SPRITE;
    private Sprite EMPTY_SPRITE;
    private Sprite NOTIFICATION_SPRITE;

    private QuestStatusButton[] _questStatusButtons;
    public ObjectiveStatusContainer[] _objectiveStatusContainers;

    private Quest _currentQuest;
    private QuestStatusButton _currentQuestButton;

    public JournalPanel()
    {
    }

    // Methods
    public override void OnRegister()
    {
        // PrepareContent runs first so that the icon sprites exist before any button is filled.
        base.OnRegister();
        PrepareContent();

        // Quests
        CreateQuestStatusButtons();

        // Objectives
        CreateObjectives();
    }

    public override void Show(bool silent = false)
    {
        base.Show(silent);
        UpdateQuests();
    }

    public override void OnUnregister()
    {
        // Unsubscribes every pooled button and container before the base teardown; both arrays are
        // created in OnRegister, so this expects registration to have run.
        foreach (var button in _questStatusButtons)
        {
            button.OnButtonClick -= OnQuestButtonClick;
        }

        foreach (var container in _objectiveStatusContainers)
        {
            container.OnButtonClick -= OnObjectiveButtonClick;
        }

        base.OnUnregister();
    }

    void UpdateQuests()
    {
        // Holds the giver's list itself rather than a copy, so later changes to it appear on the
        // next refresh. With an empty list nothing is redrawn, and the previous content stays as
        // it was.
        _allQuests = GameManager.Instance.startupQuestGiver.QuestsToShow;
        if (_allQuests.Count > 0)
        {
            UpdateState(0);
        }
    }

    /// <summary>
    /// The same index selects both the quest and its button, so it must be below both the quest
    /// count and the pool size.
    /// </summary>
    void UpdateState(int questJournalID)
    {
        _currentQuest = _allQuests[questJournalID];
        _currentQuestButton = _questStatusButtons[questJournalID];

        UpdateContent();
    }

    void OnQuestButtonClick(int questJournalID)
    {
        // The quest's new-node mark is cleared before redrawing, so an active quest that is
        // clicked while marked new is redrawn with the progress label and the empty icon instead
        // of the notification.
        GameManager.Instance.RemoveNewNodeQuest(_allQuests[questJournalID].id.value);
        UpdateState(questJournalID);
    }

    void OnObjectiveButtonClick(string description)
    {
        UpdateCurrentQuestInfo(description);
    }

    void UpdateContent()
    {
        // Hides every pooled button and container first, so that only the ones filled below end up
        // visible.
        ClearContent();

        if (_allQuests.Count == 0)
        {
            _questDescription.text = "No availiable quests";
            return;
        }

        UpdateQuestStatusButtons();
        UpdateObjectiveStatusContainers();

        // The description shown is the one stored on the selected quest's button during
        // UpdateQuestStatusButtons.
        UpdateCurrentQuestInfo(_currentQuestButton.QuestDescription);
    }

    void ClearContent()
    {
        for (int i = 0; i < _questStatusButtons.Length; i++)
        {
            _questStatusButtons[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < _objectiveStatusContainers.Length; i++)
        {
            _objectiveStatusContainers[i].gameObject.SetActive(false);
        }
    }

    void UpdateCurrentQuestInfo(string text)
    {
        _questDescription.text = text;
    }

    void UpdateQuestStatusButtons()
    {
        // Create quest buttons, as many as the pool holds
        for (int i = 0; i < _allQuests.Count && i < _questStatusButtons.Length; i++)
        {
            // Defaults apply to any state other than Active and Success: the button reads new and
            // shows the notification icon. An active quest without a new node reads progress with
            // the empty icon, and a successful quest always reads completed and has its new-node
            // mark cleared.
            string newNodeState = "new";
            Sprite icon = NOTIFICATION_SPRITE;

            // Add quest status button
            Quest quest = _allQuests[i];
            QuestState state = quest.GetState();
            switch (state)
            {
                case QuestState.Active:
                    if (!GameManager.Instance.HasNewNodeByQuestID(quest.id.value))
                    {
                        newNodeState = "progress";
                        icon = EMPTY_SPRITE;
                    }

                    break;
                case QuestState.Success:
                    if (GameManager.Instance.HasNewNodeByQuestID(quest.id.value))
                    {
                        GameManager.Instance.RemoveNewNodeQuest(quest.id.value);
                    }

                    newNodeState = "completed";
                    icon = COMPLETE_SPRITE;
                    break;
            }

            string questDescription = string.Empty;
            // The first body-text entry of the offer content becomes the description; if there is
            // none, the description stays empty.
            foreach (QuestContent content in quest.offerContentList)
            {
                if (content is BodyTextQuestContent)
                {
                    questDescription = ((BodyTextQuestContent) content).bodyText.value;
                    break;
                }
            }

            var questButton = _questStatusButtons[i];
            questButton.UpdateState(i, quest.title.text, icon, newNodeState);
            questButton.gameObject.SetActive(true);
            questButton.SetDescription(questDescription);
        }
    }

    void UpdateObjectiveStatusContainers()
    {
        // Create objectives list, as many as the pool holds
        List<QuestNode> nodes = _currentQuest.nodeList;
        for (int i = 0; i < nodes.Count && i < _objectiveStatusContainers.Length; i++)
        {
            QuestNode node = nodes[i];
            // Only the True node state counts as completed; every other state is shown as active
            // with the empty icon.
            var state = QuestMachine.GetQuestNodeState(_currentQuest.id, node.id);

            string description;
            Sprite icon;

            switch (state)
            {
                case QuestNodeState.True:
                    description = "completed";
                    icon = COMPLETE_SPRITE;
                    break;
                default:
                    description = "active";
                    icon = EMPTY_SPRITE;
                    break;
            }

            // The text always comes from the node's True-state HUD content, whatever the node's
            // current state, using its first body-text entry or an empty string.
            QuestStateInfo stateInfo = node.GetStateInfo(QuestNodeState.True);
            var contentList = stateInfo.GetContentList(QuestContentCategory.HUD);
            string bodyText = string.Empty;
            foreach (QuestContent content in contentList)
            {
                if (content is BodyTextQuestContent)
                {
                    bodyText = ((BodyTextQuestContent) content).bodyText.value;
                    break;
                }
            }

            var container = _objectiveStatusContainers[i];
            // The node's editor name is used as the label, and the body text is stored on the
            // container through SetDescription.
            container.UpdateState(node.GetEditorName(), icon, description);
            container.gameObject.SetActive(true);
            container.SetDescription(bodyText);
        }
    }

    void PrepareContent()
    {
        _questsTitle.text = "Quests";
        _descriptionTitle.text = "Description";
        _objectiveTitle.text = "Objectives";
        _rewardLabel.text = string.Empty;
        _questDescription.text = string.Empty;

        COMPLETE_SPRITE = journalUISettings.GetIconByName("ico_quest_complete");
        NOTIFICATION_SPRITE = journalUISettings.GetIconByName("ico_quest_new");
        // Icons are looked up by name; the empty sprite is the one named fully_transparent.
        EMPTY_SPRITE = journalUISettings.GetIconByName("fully_transparent");
    }

    /// <summary>
    /// Fills the fixed pool of POOL_SIZE (20) quest buttons under the quests content; quests past
    /// the twentieth are never shown.
    /// </summary>
    void CreateQuestStatusButtons()
    {
        _questStatusButtons = new QuestStatusButton[POOL_SIZE];
        // The pool is created with exactly as many instances as are spawned, and each button
        // subscribes to OnQuestButtonClick once, for the panel's lifetime.
        ObjectPool.CreatePool<QuestStatusButton>(_questStatusPrefab, POOL_SIZE);
        for (int i = 0; i < _questStatusButtons.Length; i++)
        {
            var qsb = ObjectPool.Spawn<QuestStatusButton>(_questStatusPrefab);
            qsb.transform.SetParent(_questsContent.transform, false);
            qsb.transform.localScale = Vector3.one;
            qsb.OnButtonClick += OnQuestButtonClick;

            _questStatusButtons[i] = qsb;
        }
    }

    void CreateObjectives()
    {
        _objectiveStatusContainers = new ObjectiveStatusContainer[POOL_SIZE];
        // Same setup as the quest buttons, with each container reporting its clicks to
        // OnObjectiveButtonClick; nodes past the twentieth are not shown.
        ObjectPool.CreatePool<ObjectiveStatusContainer>(_objectiveStatusPrefab, POOL_SIZE);
        for (int i = 0; i < _objectiveStatusContainers.Length; i++)
        {
            var osc = ObjectPool.Spawn<ObjectiveStatusContainer>(_objectiveStatusPrefab);
            osc.transform.SetParent(_objectiveContent.transform, false);
            osc.transform.localScale = Vector3.one;
            osc.OnButtonClick += OnObjectiveButtonClick;

            _objectiveStatusContainers[i] = osc;
        }
    }
}
