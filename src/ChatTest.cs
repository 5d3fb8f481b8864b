using System;
using UnityEngine;
using ExitGames.Client.Photon.Chat;

/// <summary>
/// The lobby chat client: joins one channel of the chat server under the player's name and passes the channel's
/// messages on.
/// </summary>
public class ChatTest : MonoBehaviour, IChatClientListener
{
    public string ChatAppId = "";
    public string ChannelName = "Lobby";

    public Action<string, bool> OnReciveMessage;
    public Action<string> OnJoinedRoom;

    private ChatClient _chatClient;

    void Start()
    {
        _chatClient = new ChatClient(this);
        _chatClient.Connect(ChatAppId, Application.version, PhotonNetwork.playerName);
    }

    void Update()
    {
        _chatClient.Service();
    }

    void OnDestroy()
    {
        if (_chatClient != null)
            _chatClient.Disconnect();
    }

    public new void SendMessage(string message)
    {
        _chatClient.PublishMessage(ChannelName, message);
    }

    public void OnConnected()
    {
        _chatClient.Subscribe(new[] { ChannelName });
    }

    public void OnDisconnected()
    {
    }

    public void OnSubscribed(string[] channels, bool[] results)
    {
        for (int i = 0; i < channels.Length; i++)
        {
            if (results[i] && OnJoinedRoom != null)
                OnJoinedRoom(channels[i]);
        }
    }

    public void OnGetMessages(string channelName, string[] senders, object[] messages)
    {
        if (OnReciveMessage == null)
            return;
        foreach (object message in messages)
            OnReciveMessage(message.ToString(), true);
    }
}
