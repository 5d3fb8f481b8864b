/*
 * Keeps a chat log of at most 15 lines and sends typed text to players over Photon RPCs. Pressing
 * Return sends the pending input to everyone, and each receiver's SendChatMessage adds the
 * sender's name in front and stores the line through AddMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class bBChatbox : Photon.MonoBehaviour
{
	public static bBChatbox instance;
	public List<string> messages = new List<string>();
	public string chatInput = "New player connected";

	
	private Vector2 scrollPos = Vector2.zero;
	private int chatHeight = 150;
	private void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Return) && chatInput != string.Empty)
		{
			SendChat(PhotonTargets.All);
		}
	}
	
	void OnGUI ()
	{
	}
	
	
	/// <summary>
	/// Goes through the static instance, so a bBChatbox must have run Awake first. When a 16th line
	/// arrives, the oldest is dropped, which keeps the count at 15.
	/// </summary>
	public static void AddMessage (string text)
	{
		instance.messages.Add(text);
		if(instance.messages.Count > 15)
		{
			instance.messages.RemoveAt(0);
		}
	}
	
	[RPC]
	void SendChatMessage (string text, PhotonMessageInfo info)
	{
		AddMessage("[" + info.sender + "] " + text);
	}
	
	void SendChat(PhotonTargets target)
	{
        photonView.RPC("SendChatMessage", target, chatInput);
        chatInput = string.Empty;
	}
	void SendChat(PhotonPlayer target)
	{
        // The private-message form puts "[PM] " in front of the text before sending it to a single
        // player.
        chatInput = "[PM] " + chatInput;
        photonView.RPC("SendChatMessage", target, chatInput);
        chatInput = string.Empty;
	}
}
