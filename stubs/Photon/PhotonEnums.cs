// Stand-in for Photon PUN classic's enums: RPC targets and the client's connection states.

/// <summary>Who receives an RPC.</summary>
public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

/// <summary>The coarse connection state (PhotonNetwork.connectionState).</summary>
public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

/// <summary>The detailed client state (PhotonNetwork.connectionStateDetailed).</summary>
public enum PeerState
{
	Uninitialized,
	PeerCreated,
	Queued,
	Authenticated,
	JoinedLobby,
	DisconnectingFromMasterserver,
	ConnectingToGameserver,
	ConnectedToGameserver,
	Joining,
	Joined,
	Leaving,
	DisconnectingFromGameserver,
	ConnectingToMasterserver,
	QueuedComingFromGameserver,
	Disconnecting,
	Disconnected,
	ConnectedToMaster
}
