/*
 * Ties a loot container to a quest step. In Start it listens for "TakeLoot" with its parameter,
 * and when the container opens it sends that message once. If a "TakeLoot" with the same parameter
 * arrives first, it stops listening and clears the parameter, so nothing more is sent.
 */
using Game.Managers;
using PixelCrushers;
using System;
using UnityEngine;

public class QuestInteractionHandler : MonoBehaviour, IMessageHandler
{
    [Header("QuestSystem")]
    public string OnLootOpenedMessageParameter = string.Empty;

    private void Awake()
    {
    }

    private void Start()
    {
        AttachEventListeners();
    }

    private void AttachEventListeners()
    {
        if (OnLootOpenedMessageParameter != string.Empty)
        {
            MessageSystem.AddListener(this, "TakeLoot", OnLootOpenedMessageParameter);
        }
        else
        {
            // An empty parameter is a setup error and throws from Start.
            throw new Exception("QuestInteractionHandler -> Awake: loot open message parameter must be not empty!");
        }
    }

    private void DetachEventListeners()
    {
        if (OnLootOpenedMessageParameter != string.Empty)
        {
            MessageSystem.RemoveListener(this, "TakeLoot", OnLootOpenedMessageParameter);
        }
    }

    private void OnDestroy()
    {
        DetachEventListeners();
        OnLootOpenedMessageParameter = string.Empty;
    }

    public void OnLootContainerOpened()
    {
        // Detaching first keeps this object from receiving its own message. It must come before
        // clearing, because removal needs the parameter value.
        DetachEventListeners();
        if (OnLootOpenedMessageParameter != string.Empty)
        {
            MessageSystem.SendMessage(this, "TakeLoot", OnLootOpenedMessageParameter, new object[0]);
        }
        OnLootOpenedMessageParameter = string.Empty;
    }

    public void OnMessage(MessageArgs messageArgs)
    {
        // Another sender used our parameter; stop listening and clear it, so no duplicate is sent.
        DetachEventListeners();
        OnLootOpenedMessageParameter = string.Empty;
    }
}
