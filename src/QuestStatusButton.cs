/*
 * Shows one quest's title, icon and state label. A press raises OnButtonClick with the quest index
 * last given to UpdateState. The description is only stored and read back through
 * QuestDescription.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A quest row in JournalPanel: title, state icon and label; a click reports the row's quest index.
/// </summary>
public class QuestStatusButton : MonoBehaviour
{
    [SerializeField] private Button _button;
    [SerializeField] private Text _title;
    [SerializeField] private Image _icon;
    [SerializeField] private Text _stateLabel;

    private int _questJournalID;
    private string _questDescription = string.Empty;

    public event Action<int> OnButtonClick;

    public string QuestDescription
    {
        get { return _questDescription; }
    }

    private void Awake()
    {
        // The lambda reads the index at click time, so a later UpdateState changes what is
        // reported. Before any UpdateState, the index is 0.
        _button.onClick.AddListener(() => OnButtonClick?.Invoke(_questJournalID));
    }

    public void UpdateState(int questJournalID, string title, Sprite icon, string state)
    {
        _questJournalID = questJournalID;
        _title.text = title;
        _icon.sprite = icon;
        _stateLabel.text = state;
    }

    public void SetDescription(string description)
    {
        _questDescription = description;
    }
}
