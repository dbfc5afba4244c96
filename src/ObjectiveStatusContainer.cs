using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An objective row in JournalPanel: title, state icon and label; a click reports the objective's
/// description.
/// </summary>
public class ObjectiveStatusContainer : MonoBehaviour
{
    [SerializeField] private Button _button;
    [SerializeField] private Text _title;
    [SerializeField] private Image _icon;
    [SerializeField] private Text _stateLabel;

    private string _description = string.Empty;

    public event Action<string> OnButtonClick;

    private void Awake()
    {
        _button.onClick.AddListener(() => OnButtonClick?.Invoke(_description));
    }

    public void UpdateState(string title, Sprite icon, string state)
    {
        _title.text = title;
        _icon.sprite = icon;
        _stateLabel.text = state;
    }

    public void SetDescription(string description)
    {
        _description = description;
    }
}
