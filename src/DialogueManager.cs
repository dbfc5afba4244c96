using System.Collections;
using System.Collections.Generic;
using Game.Data;
using Game.Managers;
using Garmerel.Utils;
using Garmerel.Utils.Optimizations;
using PixelCrushers;
using UnityEngine;

/// <summary>
/// Hears the quests' dialogue messages. ApplyDialogue gives the DialogueListener named by the
/// parameter the DialogueData at the Resources path in the first value; ApplyBubble shows a pooled
/// bubble with the first value's text over the BubbleListener named by the parameter.
/// </summary>
public class DialogueManager : Singleton<DialogueManager>, IMessageHandler
{
    [SerializeField] private float _bubbleDuration = 4f;
    [SerializeField] private float _bubbleHideDuration = 0.5f;

    // Messages heard before Init (a save's replay while the scene starts) wait until the world is ready.
    private readonly List<MessageArgs> _pending = new List<MessageArgs>();
    private bool _isReady;

    protected override void OnAwake()
    {
        MessageSystem.AddListener(this, "ApplyDialogue", string.Empty);
        MessageSystem.AddListener(this, "ApplyBubble", string.Empty);
    }

    public void Init()
    {
        _isReady = true;
        foreach (var messageArgs in _pending) OnMessage(messageArgs);
        _pending.Clear();
    }

    private void OnDestroy()
    {
        MessageSystem.RemoveListener(this, "ApplyDialogue", string.Empty);
        MessageSystem.RemoveListener(this, "ApplyBubble", string.Empty);
    }

    public void OnMessage(MessageArgs messageArgs)
    {
        if (!_isReady)
        {
            _pending.Add(messageArgs);
            return;
        }

        switch (messageArgs.message)
        {
            case "ApplyDialogue":
                var dialogueData = Resources.Load<DialogueData>((string) messageArgs.values[0]);
                foreach (var listener in FindObjectsOfType<DialogueListener>())
                {
                    if (listener.uniqueID == messageArgs.parameter) listener.ApplyDialogue(dialogueData);
                }

                break;
            case "ApplyBubble":
                foreach (var listener in FindObjectsOfType<BubbleListener>())
                {
                    if (listener.uniqueID == messageArgs.parameter) StartCoroutine(ShowBubble(listener, (string) messageArgs.values[0]));
                }

                break;
        }
    }

    public void ShowDialogue(DialogueListener listener)
    {
        GameUIManager.Instance.ShowDialoguePopup(listener.DialogueData);
    }

    private IEnumerator ShowBubble(BubbleListener listener, string text)
    {
        var bubble = ObjectPool.Spawn(GameManager.Instance.gameSettings.dialogueBubble.prefab, GameUIManager.Instance.bubbleCanvasRect)
            .GetComponent<DialogueBubble>();
        bubble.Show(listener, text);
        yield return new WaitForSeconds(_bubbleDuration);
        bubble.Hide();
        yield return new WaitForSeconds(_bubbleHideDuration);
        bubble.gameObject.Recycle();
    }
}
