/*
 * Holds a dialogue assigned by ApplyDialogue and passes itself to DialogueManager the first time a
 * collider tagged tagMask enters while that dialogue is set.
 */
using Game.Data;
using Game.Managers;
using UnityEngine;

public class DialogueListener : MonoBehaviour
{
    public string uniqueID;

    private DialogueData _dialogueData;
    private bool _dialogueTriggered;
    public string tagMask = "Player";

    public DialogueData DialogueData { get { return _dialogueData; } }

    public void ApplyDialogue(DialogueData dialogueData)
    {
        _dialogueData = dialogueData;
        // Reset so each newly applied dialogue can show once, whatever was shown before.
        _dialogueTriggered = false;
    }

    public void ClearDialogue()
    {
        _dialogueData = null;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(tagMask) && _dialogueData != null && !_dialogueTriggered)
        {
            DialogueManager.Instance.ShowDialogue(this);
            _dialogueTriggered = true;
        }
    }

}
