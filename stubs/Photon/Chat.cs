// Stand-in for Photon Chat (ExitGames.Client.Photon.Chat) and its server: an in-process server that relays each message
// published to a channel to every client subscribed to it, the sender included. As with the real client, callbacks
// arrive during Service().
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
	public interface IChatClientListener
	{
		void OnConnected();
		void OnDisconnected();
		void OnSubscribed(string[] channels, bool[] results);
		void OnGetMessages(string channelName, string[] senders, object[] messages);
	}

	public class ChatClient
	{
		readonly IChatClientListener listener;
		readonly Queue<Action> events = new Queue<Action>();

		public string UserId { get; private set; }
		public bool CanChat { get; private set; }

		public ChatClient(IChatClientListener listener) { this.listener = listener; }

		/// <summary>
		/// The stub ignores appId and appVersion; the real client sends them to Photon to
		/// authenticate.
		/// </summary>
		public bool Connect(string appId, string appVersion, string userId)
		{
			UserId = userId;
			events.Enqueue(() => { CanChat = true; listener.OnConnected(); });
			return true;
		}

		public void Disconnect()
		{
			ChatServer.Leave(this);
			CanChat = false;
			events.Enqueue(listener.OnDisconnected);
		}

		public bool Subscribe(string[] channels)
		{
			if (!CanChat) return false;
			var results = new bool[channels.Length];
			for (int i = 0; i < channels.Length; i++) results[i] = ChatServer.Join(channels[i], this);
			events.Enqueue(() => listener.OnSubscribed(channels, results));
			return true;
		}

		public bool PublishMessage(string channelName, object message)
		{
			return CanChat && ChatServer.Publish(channelName, this, message);
		}

		public void Service() { while (events.Count > 0) events.Dequeue()(); }

		internal void Deliver(string channel, string sender, object message)
		{
			events.Enqueue(() => listener.OnGetMessages(channel, new[] { sender }, new[] { message }));
		}
	}

	static class ChatServer
	{
		static readonly Dictionary<string, List<ChatClient>> channels = new Dictionary<string, List<ChatClient>>();

		public static bool Join(string channel, ChatClient client)
		{
			List<ChatClient> members;
			if (!channels.TryGetValue(channel, out members)) channels[channel] = members = new List<ChatClient>();
			if (!members.Contains(client)) members.Add(client);
			return true;
		}

		public static void Leave(ChatClient client) { foreach (var members in channels.Values) members.Remove(client); }

		public static bool Publish(string channel, ChatClient sender, object message)
		{
			List<ChatClient> members;
			if (!channels.TryGetValue(channel, out members) || !members.Contains(sender)) return false;
			foreach (var member in members.ToArray()) member.Deliver(channel, sender.UserId, message);
			return true;
		}
	}
}
