/*
 * Runs a networked chat panel. A submitted input line is broadcast through a Photon RPC to every
 * client. On each client, MessageRPC clones the message template under Content, trims the oldest
 * entry, reorders siblings by Index and scrolls. IsEnabled shows or hides every RectTransform in
 * ChatParts. While the panel is hidden, a message from another player turns on the highlight
 * object. Messages holds the live ChatMessage instances that sorting and trimming work on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PhotonView))]
public class ChatBehaviour : MonoBehaviour
{
    /// <summary>
    /// Once Messages.Count reaches this after an add, the oldest message is removed, so at most
    /// nine stay listed.
    /// </summary>
    public const int ChatMaxMessages = 10;
    
    public List<ChatMessage> Messages = new List<ChatMessage>();

    public List<RectTransform> ChatParts;
    
    public GameObject Hightlight;
    
    public ScrollRect scrollRect;
    
    public RectTransform Content;

    public ChatMessage MessageReference;
    
    public InputField Input;

    public Scrollbar ScrollBar;

    private PhotonView _networkView;
    private bool _isEnabled;

    /// <summary>
    /// Looks up the PhotonView on first access and caches it for later calls.
    /// </summary>
    public PhotonView NetworkView
    {
        get
        {
            if (_networkView == null)
            {
                _networkView = GetComponent<PhotonView>();
            }

            return _networkView;
        }
    }

    private string Message
    {
        get
        {
            return Input.text;
        }
    }

    public bool IsEnabled
    {
        get
        {
            return _isEnabled;
        }

        // Every assignment, even of the same value, reapplies visibility to all chat parts.
        set
        {
            _isEnabled = value;
            OnToogled();
        }
    }

    /// <summary>
    /// Reads the starting state from the first chat part straight into the backing field, bypassing
    /// the setter so nothing is toggled; First throws if ChatParts is empty.
    /// </summary>
    void Start()
    {
        var firstPart = ChatParts.First();
        if (firstPart != null)
        {
            _isEnabled = firstPart.gameObject.activeSelf;
        }
    }

    public void ToogleChat()
    {
        IsEnabled = !IsEnabled;
    }

    private void OnToogled()
    {
        foreach (var chatPart in ChatParts)
        {
            chatPart.gameObject.SetActive(_isEnabled);
        }

        // Opening the panel scrolls the list and hides the unread highlight.
        if (IsEnabled)
        {
            UpdateScrollBar();

            if (Hightlight != null)
            {
                Hightlight.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears the input field even when its text is empty, then broadcasts to all clients including
    /// this one, which shows the message through its own MessageRPC.
    /// </summary>
    public void OnInputCompleted()
    {
        string header = string.Empty;

        if (PhotonNetwork.player != null)
        {
            header = "<color=red>" + PhotonNetwork.player.name + ":</color>";
        }

        string message = Message;

        Input.text = string.Empty;

        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        NetworkView.RPC("MessageRPC", PhotonTargets.All, header, message);
    }

    [RPC]
    private void MessageRPC(string header, string message, PhotonMessageInfo info)
    {
        if (MessageReference == null)
        {
            return;
        }

        // The received header is replaced with one built from the sender the RPC reports, so the
        // displayed name comes from the network info, not from the caller.
        header = string.Empty;

        if (info.sender != null)
        {
            header = "<color=red>" + info.sender.name + ":</color>";
        }

        GameObject newMessageObj = Instantiate(MessageReference.gameObject, Content.transform.position, Content.transform.rotation) as GameObject;

        if (newMessageObj != null)
        {
            ChatMessage chatMessageObj = newMessageObj.GetComponent<ChatMessage>();
            chatMessageObj.Message = header + " " + message;
            // Index is the list size before adding, e.g. 0 for the first message, and serves as
            // the age used by trimming and ordering.
            chatMessageObj.Index = Messages.Count;

            // Parenting with worldPositionStays false keeps the template's local layout values
            // under Content.
            newMessageObj.transform.SetParent(Content.transform, false);
            newMessageObj.gameObject.SetActive(true);

            Messages.Add(chatMessageObj);

            //Delete old messages
            if (Messages.Count >= ChatMaxMessages)
            {
                DeleteOldMessages();
            }
        }

        SortMessages();
       
        UpdateScrollBar();

        HightlightUpdate(info);
    }

    private void HightlightUpdate(PhotonMessageInfo info)
    {
        // Own messages never raise the highlight, and it only appears while the panel is hidden;
        // its TweenAlpha_StandartGUI, if present, is reset.
        if (info.sender.isLocal)
        {
            return;
        }
    
        if (!IsEnabled)
        {
            if (Hightlight == null)
            {
                return;
            }

            Hightlight.gameObject.SetActive(true);

            var tweenAlpha = Hightlight.GetComponent<TweenAlpha_StandartGUI>();
            if (tweenAlpha != null)
            {
                tweenAlpha.Reset();
            }
        }
    }

    /// <summary>
    /// Scans linearly for the smallest Index, then destroys that message's object and removes its
    /// list entry.
    /// </summary>
    private void DeleteOldMessages()
    {
        ChatMessage oldestMessage = null;
        int oldestIndexToCompare = int.MaxValue;

        foreach (var message in Messages)
        {
            if (message.Index < oldestIndexToCompare)
            {
                oldestIndexToCompare = message.Index;
                oldestMessage = message;
            }
        }

        if (oldestMessage != null)
        {
            Destroy(oldestMessage.gameObject);
            Messages.Remove(oldestMessage);
        }
    }
    
    /// <summary>
    /// Sibling index is Count minus Index, so a higher Index gets a lower position: Indexes 0, 1, 2
    /// give 3, 2, 1, placing the newest first.
    /// </summary>
    private void SortMessages()
    {
        int maxIndex = Messages.Count;

        for (int i = 0; i < Messages.Count; i++)
        {
            var message = Messages[i];

            message.transform.SetSiblingIndex(maxIndex - message.Index);
        }
    }

    private void UpdateScrollBar()
    {
        StartCoroutine(ScrollBarRoute());
    }

    /// <summary>
    /// Waits for the end of two frames so the new content has been laid out before the scrollbar
    /// value is set to 0.
    /// </summary>
    private IEnumerator ScrollBarRoute()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        ScrollBar.value = 0;
    }
}
