/*
 * A Photon peer listener that keeps a readable status string from connection status callbacks and
 * wraps the peer's connect, disconnect and service calls. Init must run before Update or
 * Desconnect, because it stores the peer they use.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class PhotonServer : IPhotonPeerListener
{
	private PhotonPeer _peer;
	public string Status { set; get; }

	public PhotonServer()
	{
		Status = "Disconncted";
	}

	public void DebugReturn(DebugLevel level, string message)
	{
	}

	public void OnEvent(EventData eventData)
	{
	}

	public void OnOperationResponse(OperationResponse operationResponse)
	{
	}

	public void OnStatusChanged(StatusCode statusCode)
	{
		switch(statusCode)
		{
			case StatusCode.Disconnect:
			case StatusCode.DisconnectByServer:
			case StatusCode.DisconnectByServerLogic:
			case StatusCode.TimeoutDisconnect:
                Status = "Disconncted";
				break;
            case StatusCode.Connect:
                Status = "Connected";
                break;
            default:
                Status = "Shit";
                break;
		}
	}

	public void Init(PhotonPeer peer, string serverAdress, string aplicationName)
	{
		_peer = peer;
		_peer.Connect(serverAdress, aplicationName);
	}

	public void Desconnect()
	{
		_peer.Disconnect();
	}

	public void Update()
	{
		// Service sends queued commands and dispatches incoming ones, which is when the listener
		// callbacks such as OnStatusChanged run.
		_peer.Service();
	}
}
