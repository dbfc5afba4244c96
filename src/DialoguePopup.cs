/*
 * Shows a two-sided dialogue. Load takes a title, a description, a result callback, the dialogue
 * data and the two button labels, then wires accept and cancel to close and report true or false.
 * It starts at the first message sorted by order. Each back-button press advances one message and
 * swaps which character portrait is shown, and the popup closes after the last message.
 */
using System;
using DG.Tweening;
using Game.UI;
using Garmerel.Utils.Delegates;
using UnityEngine;
using UnityEngine.UI;

public class DialoguePopup : Popup
{
    [Header("DialogueData")]
    public Game.Data.DialogueData dialogueData;
    
    [Header("UIElements")]
    [SerializeField] private Text _title;
    [SerializeField] private Text _description;
    [SerializeField] private LiteButton _acceptBtn;
    [SerializeField] private Text _acceptLabel;
    [SerializeField] private LiteButton _cancelBtn;
    [SerializeField] private Button _backButton;
    [SerializeField] private Text _cancelLabel;
    [SerializeField] private Image _leftCharacterImage;
    [SerializeField] private Image _rightCharacterImage;
    
    private Image _currentActiveCharImage;
    private System.Collections.Generic.List<Game.Data.DialogueData.DialogueMessage> _messages;
    private bool _isLeftCharActive;
    private int _currentDialogueMessageID;

    public override void Load(params object[] options)
    {
        base.Load();

        // Options are positional: 0 title, 1 description, 2 Action<bool> callback, 3 DialogueData,
        // 4 cancel label, 5 accept label; a wrong type throws InvalidCastException. Title and
        // description are then overwritten by the first message in Prepare.
        _title.text = (string)options[0];
        _description.text = (string)options[1];
        var callback = (Action<bool>)options[2];
        // The previous Load's handlers go first, so a reused popup runs only the latest callback.
        _acceptBtn.RemoveListeners();
        _cancelBtn.RemoveListeners();
        _acceptBtn.OnClick += () =>
        {
            Close();
            callback?.Invoke(true);
        };
        _cancelBtn.OnClick += () =>
        {
            Close();
            callback?.Invoke(false);
        };
        
        dialogueData = (Game.Data.DialogueData)options[3];
        _cancelLabel.text = (string)options[4];
        _acceptLabel.text = (string)options[5];
        
        // Added once however often Load runs; removed in OnUnregister.
        _backButton.onClick.RemoveListener(OnContinueClick);
        _backButton.onClick.AddListener(OnContinueClick);
        
        Prepare();
    }

    private void Prepare()
    {
        _messages = dialogueData.GetSortedByOrder();
        _currentDialogueMessageID = 0;
        _isLeftCharActive = true;
        // Starting from the right image lets the first SwitchStatement hide it and show the left
        // one.
        _currentActiveCharImage = _rightCharacterImage;
        SwitchStatement();
    }

    private void OnContinueClick()
    {
        _currentDialogueMessageID++;
        // Closes once the index passes the last message, so the final message stays until one more
        // press.
        if (_currentDialogueMessageID >= dialogueData.messages.Count)
        {
            Close();
        }
        else
        {
            SwitchStatement();
        }
    }

    private void SwitchStatement()
    {
        // At least one message is needed, since Prepare shows index 0 without checking.
        var msg = _messages[_currentDialogueMessageID];
        _description.text = msg.text;
        _title.text = msg.charName;
        _currentActiveCharImage.gameObject.SetActive(false);
        // Sides alternate per message: message 0 on the left, 1 on the right, 2 on the left again.
        _currentActiveCharImage = _isLeftCharActive ? _leftCharacterImage : _rightCharacterImage;
        _currentActiveCharImage.gameObject.SetActive(true);
        _currentActiveCharImage.sprite = msg.charPreview;
        _isLeftCharActive = !_isLeftCharActive;
    }
    
    public override void OnUnregister()
    {
        base.OnUnregister();
       
        _backButton.onClick.RemoveListener(OnContinueClick);
    }
}
