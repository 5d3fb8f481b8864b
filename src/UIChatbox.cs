/*
 * Runs the in-game chat over Photon. Each frame, Update opens the input with K and sends with
 * Return. SendChat broadcasts the text as an AddMessage RPC, and every client's AddMessage builds
 * a colored row under the grid and then passes the text to CheckCommand. CheckCommand lets
 * messages from players flagged as mod kick, ban or mute the client whose own player name matches
 * the name after the command. Muting sets ChatMute, which Update counts down in seconds while it
 * blocks input and shows the time left.
 */
using UnityEngine;
using System;



public class UIChatbox : Photon.MonoBehaviour
{
    /// <summary>
    /// Mute length in seconds set by the "!m" command; Update subtracts frame time from ChatMute
    /// until it reaches zero.
    /// </summary>
    private const float ChatMuteMax = 120;
    public UIChatMessage MessagePrefab;
    public UIGrid ChatGrid;
    public UIScrollBar Slider;
    public UILabel ChatEnabling;
    public UIInput ChatInput;


    /// <summary>
    /// Seconds of mute left; zero or below means chat input is live.
    /// </summary>
    public float ChatMute = 0;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {

        if (ChatMute <= 0)
        {

            // Opening is skipped when the input already has focus, so typing the letter K inside a
            // message does not wipe it.
            if (Input.GetKeyDown(KeyCode.K) && !ChatInput.selected)
            {
                SelectChat(true);
                ChatInput.label.text = string.Empty;
            }
         
            // Return always drops focus, and text is sent only when it is neither empty nor a
            // single space.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                SelectChat(false);
                string chatInput = ChatInput.label.text;
                if (chatInput.Length > 0 && chatInput != " ")
                {
                    SendChat(PhotonTargets.All, chatInput);
                    ChatInput.label.text = string.Empty;
                }
            }

            // Pins the scrollbar to the bottom each frame so the newest message stays in view.
            Slider.scrollValue = 1.0f;

            ChatEnabling.active = !GetSelectChat();


        }
        else
        {

            // Counts the mute down by frame time and overwrites the input label with the seconds
            // left; once it reaches zero the label is cleared.
            ChatMute -= Time.deltaTime;

            ChatInput.label.text = "Chat was Banned at: " + ChatMute;

            ChatEnabling.active = false;

            if (ChatMute <= 0)
            {
                ChatInput.label.text = string.Empty;
            }
        }
	}

    /// <summary>
    /// Focuses or unfocuses the input and passes the same state to the local player's VehShip
    /// through SetChatBlock, but only when a global player object exists.
    /// </summary>
    public void SelectChat(bool state)
    {
        ChatInput.selected = state;

        GameObject goPlayer = BB_PlayerInfo.instance.GetGlobalPlayer();
        if (goPlayer != null)
        {
            goPlayer.GetComponent<VehShip>().SetChatBlock(state);
        }
    }

    public bool GetSelectChat()
    {
        return ChatInput.selected;
    }

    /// <summary>
    /// SendChat names this RPC by string, so renaming it breaks delivery. It runs on each receiving
    /// client with info.sender as the author. The prefix color and tag come from the sender's mod
    /// flag first, then vip, and the [rrggbb] codes are the label's inline colors.
    /// </summary>
    [RPC]
    public void AddMessage(string msg, PhotonMessageInfo info)
    {

        UIChatMessage msgObj = Instantiate(MessagePrefab, Vector3.zero, Quaternion.identity)as UIChatMessage;

        string message = string.Empty;

        PhotonPlayer player = info.sender;

        if (Convert.ToBoolean(player.customProperties["mod"]) == true)
        {
            message = "[ff0000] [" + player + "] [ADMIN] [ffffff]" + msg;
        }
        else if (Convert.ToBoolean(player.customProperties["vip"]) == true)
        {
            message = "[ffff00] [" + player + "] [VIP] [ffffff]" + msg;
        }
        else
        {
            message = "[0098ff] [" + player + "] [ffffff]" + msg;
        }

        msgObj.ChatMessage.text = message;
        msgObj.transform.parent = ChatGrid.gameObject.transform;
        msgObj.transform.localPosition = new Vector3(0,0,0);
        msgObj.transform.localScale = new Vector3(1,1,1);

        
        ChatGrid.repositionNow = true;

        // Commands are checked on every client that receives the message, using the sender's mod
        // flag, so the target acts on its own machine.
        CheckCommand(msg, Convert.ToBoolean(info.sender.customProperties["mod"]));
    }

  
    private void SendChat(PhotonTargets target, string chatInput)
    {
        photonView.RPC("AddMessage", target, chatInput);
    }

    private void SetChatMute(float muteTime)
    {
        ChatMute = muteTime;
    }


    /// <summary>
    /// Strips the command plus one space and trims: "!k Bob" with "!k" gives "Bob".
    /// </summary>
    private string GetCmdValue(string cmd, string v)
    {
        return cmd.Replace(v + " ", string.Empty).Trim();
    }

    private void CheckCommand(string cmd, bool isAdmin)
    {
        string commander = string.Empty;

        string pName = string.Empty;

        // Needs more than two characters so that a command carries a name; only the first two
        // characters choose the command.
        if (cmd.Length > 2)
        {
            commander = cmd.Substring(0, 2);
            if (isAdmin)
            {
                switch (commander)
                {
                    case "!k":
                        {

                            pName = GetCmdValue(cmd, "!k");

                            Debug.Log(pName);

                            // Only the client whose own player name equals the parsed name acts;
                            // the others just log it.
                            if (PhotonNetwork.playerName == pName)
                            {
                                Debug.Log("KICK: "+pName);
                                bBPhotonGame.instance.Kick();
                            }
                           
                            break;
                        }


                    case "!b":
                        {

                            pName = GetCmdValue(cmd, "!b");

                            Debug.Log(pName);

                            if (PhotonNetwork.playerName == pName)
                            {
                                Debug.Log("BAN: " + pName);
                                bBPhotonGame.instance.Ban();
                            }

                            break;
                        }


                    case "!m":
                        {

                            pName = GetCmdValue(cmd, "!m");

                            Debug.Log(pName);

                            if (PhotonNetwork.playerName == pName)
                            {
                                Debug.Log("Mute: " + pName);
                                SetChatMute(ChatMuteMax);
                            }

                            break;
                        }
                }
            }
        }
    }
}
