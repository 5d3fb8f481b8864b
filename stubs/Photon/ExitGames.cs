// Stand-in for the ExitGames.Client.Photon library (Photon3Unity3D): its Hashtable, and a PhotonPeer whose "server" is
// in-process. Connect and Disconnect answer through the listener's OnStatusChanged when Service() is called, as the
// real peer dispatches what it received during Service().
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's key/value table; a missing key reads as null.</summary>
	public class Hashtable : System.Collections.Hashtable
	{
		public Hashtable() { }

		/// <summary>Merges the string-keyed entries (a null value removes the key) and returns those entries.</summary>
		internal Hashtable Merge(Hashtable propertiesToSet)
		{
			var changed = new Hashtable();
			foreach (System.Collections.DictionaryEntry e in propertiesToSet)
				if (e.Key is string) changed[e.Key] = e.Value;
			foreach (System.Collections.DictionaryEntry e in changed)
			{
				if (e.Value == null) Remove(e.Key);
				else this[e.Key] = e.Value;
			}
			return changed;
		}
	}

	public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }

	public enum StatusCode
	{
		SecurityExceptionOnConnect = 1022,
		ExceptionOnConnect = 1023,
		Connect = 1024,
		Disconnect = 1025,
		Exception = 1026,
		TimeoutDisconnect = 1040,
		DisconnectByServer = 1041,
		DisconnectByServerUserLimit = 1042,
		DisconnectByServerLogic = 1043
	}

	public enum PeerStateValue : byte { Disconnected = 0, Connecting = 1, Connected = 3, Disconnecting = 4 }

	public class EventData { }

	public class OperationResponse { }

	public interface IPhotonPeerListener
	{
		void DebugReturn(DebugLevel level, string message);
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	public class PhotonPeer
	{
		readonly IPhotonPeerListener listener;
		readonly Queue<Action> incoming = new Queue<Action>();

		PeerStateValue state = PeerStateValue.Disconnected;

		public PhotonPeer(IPhotonPeerListener listener, bool useTcp)
		{
			this.listener = listener;
		}

		/// <summary>Starts connecting to "host:port"; the outcome arrives as a status during Service().</summary>
		public virtual bool Connect(string serverAddress, string applicationName)
		{
			if (state != PeerStateValue.Disconnected)
			{
				listener.DebugReturn(DebugLevel.WARNING, "Connect() can't be called if peer is not Disconnected. Not connecting.");
				return false;
			}
			int port;
			string[] parts = (serverAddress ?? "").Split(':');
			if (parts.Length != 2 || parts[0].Length == 0 || !int.TryParse(parts[1], out port) || port <= 0 || port > 65535)
			{
				listener.DebugReturn(DebugLevel.ERROR, "Connect() failed: can't parse server address '" + serverAddress + "'.");
				return false;
			}
			state = PeerStateValue.Connecting;
			incoming.Enqueue(() =>
			{
				if (state != PeerStateValue.Connecting) return;
				state = PeerStateValue.Connected;
				listener.OnStatusChanged(StatusCode.Connect);
			});
			return true;
		}

		public virtual void Disconnect()
		{
			if (state == PeerStateValue.Disconnected || state == PeerStateValue.Disconnecting) return;
			state = PeerStateValue.Disconnecting;
			incoming.Enqueue(() =>
			{
				state = PeerStateValue.Disconnected;
				listener.OnStatusChanged(StatusCode.Disconnect);
			});
		}

		/// <summary>Dispatches everything received so far to the listener.</summary>
		public virtual void Service()
		{
			while (incoming.Count > 0) incoming.Dequeue()();
		}
	}
}
