// Stand-in for Photon PUN classic's PhotonHandler: the hidden object that lets the client work during the frame.
// What the "server" answers is queued here and handled in the next Update, as PUN handles incoming messages in its
// update; it also sends the observed views' updates while other players are in the room.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhotonHandler : MonoBehaviour
{
	static PhotonHandler instance;
	static readonly Queue<Action> incoming = new Queue<Action>();
	float nextSerializeTime;

	internal static void Enqueue(Action message)
	{
		incoming.Enqueue(message);
		if (instance == null)
		{
			var go = new GameObject("PhotonMono");
			go.hideFlags = HideFlags.HideInHierarchy;
			instance = go.AddComponent<PhotonHandler>();
			DontDestroyOnLoad(go);
		}
	}

	internal static void Clear() { incoming.Clear(); }

	void Update()
	{
		if (instance != this) return;
		if (PhotonNetwork.isMessageQueueRunning)
		{
			for (int n = incoming.Count; n > 0 && incoming.Count > 0; n--)
			{
				try { incoming.Dequeue()(); }
				catch (Exception ex) { Debug.LogException(ex); }
			}
		}
		if (Time.realtimeSinceStartup >= nextSerializeTime)
		{
			nextSerializeTime = Time.realtimeSinceStartup + 1f / PhotonNetwork.SerializeRate;
			PhotonNetwork.RunViewUpdate();
		}
	}
}
