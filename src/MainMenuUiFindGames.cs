/*
 * Lists joinable Photon rooms as instantiated scroll entries and walks the player through joining
 * one. While the object is enabled, the list is rebuilt at enable time and every five seconds.
 * Each rebuild restarts a single coroutine that clears old entries, waits for a connection and
 * fills new ones. Joining runs as another coroutine that may pause for the password panel and the
 * team chooser, driven by flags the UI sets through OnPasswordEntered, ClosePasswordMenu and
 * OnTeamChoosen. It then applies the room's aircraft, gun and missile settings and hands the room
 * to Hangar, and ClearFlags runs at each exit of that coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainMenuUiFindGames : MonoBehaviour
{
	public Text FoundedServersLabel;
	public Text EmptyServerListLabel;
	public Image ServerLoadingWidget;
	public GameObject ScrollItem;
	public RectTransform ScrollContent;
	public Button ServerUpdateServerListButton;
	public Button ServerSearchButton;
    /// <summary>
    /// Defaults to true, which keeps the loading widget hidden and the buttons enabled during
    /// refreshes; see Loading.
    /// </summary>
    protected bool automaticleUpdate = true;
    public List<FindGamesServerItem> ServerItems;

    public GameObject EnterPanel;
    public InputField PasswordField;
    public GameObject TeamChooserPanel;

	private bool loading;
	private bool _passwordIsEntered;
    private bool _menuIsClosed;
    /// <summary>
    /// Room saved by OnTryEnter; the password check in JoinRoute reads this field rather than the
    /// item passed to it.
    /// </summary>
    private RoomInfo enterReference;
    private bool _teamIsChoosen;
	public bool AudomaticleUpdate
	{
		get{ return automaticleUpdate;}
		// Changing the mode also triggers an immediate list refresh.
		set{automaticleUpdate = value; AutoUpdateServers();}
	}

    public bool Loading
	{
		get{ return loading;}
		set{
			loading = value; 
            ReverList();
			// Example: with automatic update at its default of true, loading true gives false
			// here, so periodic refreshes neither show the spinner nor lock the buttons. Only with
			// automatic update off does a refresh block them.
			bool LoadingEnabled = loading && !AudomaticleUpdate;
			ShowLoading(LoadingEnabled);
			BlockControlOnLoading(LoadingEnabled);
		}
	}

    void Start()
    {
        OnEnable();
    }

	void OnEnable ()
	{
	    UpdateServerList();
        // First call comes after 5 seconds, then every 5 seconds; OnDisable cancels it by the same
        // method name.
        InvokeRepeating("UpdateOneTime", 5, 5);
	}

	void UpdateOneTime()
	{
        AutoUpdateServers();
        
        Debug.Log("UpdateOneTime");
	}

	void OnDisable ()
	{
        // Stops both a list rebuild and any join that is still waiting on the password or team
        // panels.
        StopAllCoroutines();
        CancelInvoke("UpdateOneTime");
    }


    public void SetAutoUpdate(bool state = true)
	{
		AudomaticleUpdate = state;
	}


	protected void AutoUpdateServers()
    {
        UpdateServerList();
	}

	public void UpdateServerList()
	{
        // Started and stopped by name, so a new refresh cancels the rebuild still in progress; a
        // coroutine started from an IEnumerator would not be stopped by this string call.
        StopCoroutine("UpdateServerListCoroutine");
		StartCoroutine("UpdateServerListCoroutine");
	}

	
	protected IEnumerator UpdateServerListCoroutine()
	{
        ClearServerList();
		Loading = true;
        
        // Polls once per frame until Photon reports Connected; meanwhile the old entries are
        // already gone and Loading is true.
        while (PhotonNetwork.connectionState != ConnectionState.Connected)
        {
            yield return null;
        }

		if (PhotonNetwork.countOfRooms == 0)
		{
			Debug.Log("Room list is empty");
			Loading = false;
			ShowEmptyList();
		}
		else if (ScrollItem == null)
		{
			Debug.LogError("Server Item rEf is null");
			Loading = false;
		}
		else
		{
			// The break runs after the increment once the count exceeds 10, so at most 11 entries
			// are created.
			int maxInstantiated = 10;
			int instacitedCount = 0;
            RoomInfo[]  roomList = PhotonNetwork.GetRoomList();
            for (int i = 0; i < roomList.Length; i++ )
            {
                RoomInfo roomInfo = roomList[i];
                // Hidden rooms and rooms with maxPlayers 0 are skipped and do not count toward the
                // limit.
                if(roomInfo.visible == false) continue;
				if(roomInfo.maxPlayers == 0) continue;
				
				// The template is copied under ScrollContent with worldPositionStays false, so the
				// entry takes its layout from the parent.
				GameObject serverItem = Instantiate(ScrollItem.gameObject, ScrollContent.transform.position, ScrollContent.transform.rotation) as GameObject;
				serverItem.transform.SetParent(ScrollContent.transform, false);
				// Activated explicitly because a copy keeps the template's active state.
				serverItem.gameObject.SetActive(true);
				FindGamesServerItem newEntry = serverItem.GetComponent<FindGamesServerItem>();
				if(newEntry != null)
				{
					newEntry.Reference = roomInfo;
				}
				ServerItems.Add(newEntry);
                instacitedCount++;
                if (instacitedCount > maxInstantiated) break;

            }
                if(FoundedServersLabel != null)
                {
                    FoundedServersLabel.text = ServerItems.Count.ToString();
                }
				
				Loading = false;
				// Rooms can exist yet all be skipped by the filters, leaving an empty list even
				// though countOfRooms was nonzero.
				if(ServerItems.Count == 0)
				{
					ShowEmptyList();
				}
        }
    }

    public void OnUpdatedFriendList()
    {
        Debug.Log("OnUpdatedFriendList is called when the list PhotonNetwork.Friends is refreshed.");
    }

	protected void  ClearServerList()
	{
        foreach (FindGamesServerItem item in ServerItems)
        {
            // Entries already destroyed compare equal to null in Unity and are skipped.
            if(item == null)
                continue;
            Destroy(item.gameObject);
        }

        ServerItems.Clear();
	}

    protected void ReverList()
    {
		// Called on every Loading change, so a stale empty label is hidden before ShowEmptyList
		// may show it again.
		ShowEmptyList(false);
    }

	protected void BlockControlOnLoading(bool state = true)
	{
		if(ServerSearchButton != null)
		{
			ServerSearchButton.interactable = !state;
		}
		
		if(ServerUpdateServerListButton != null)
		{
			ServerUpdateServerListButton.interactable = !state;
		}
	}
	
	protected void ShowLoading(bool enabled = true)
	{
		if(ServerLoadingWidget != null)
		{
			ServerLoadingWidget.gameObject.SetActive(enabled);
		}
	}
	
	protected void ShowEmptyList(bool empty = true)
	{
		if(EmptyServerListLabel != null)
		{
			EmptyServerListLabel.gameObject.SetActive(empty);
		}
	}

    public void OpenPasswordMenu()
    {
        _passwordIsEntered = false;
        EnterPanel.gameObject.SetActive(true);
    }

    public void ClosePasswordMenu()
    {
        _passwordIsEntered = false;
        EnterPanel.gameObject.SetActive(false);
        _menuIsClosed = true;
    }

    public void OnPasswordEntered()
    {
        _passwordIsEntered = true;
    }

    public void OnTryEnter(FindGamesServerItem serverItem)
    {
        enterReference = serverItem.Reference;
        StartCoroutine(JoinRoute(serverItem));
    }

    IEnumerator JoinRoute(FindGamesServerItem serverItem)
    {
        bool needShowPassword = false;

        // A room counts as protected only when passwordHash is present and non-empty; otherwise
        // the password loop is skipped.
        if (serverItem.Reference.customProperties.ContainsKey("passwordHash"))
        {
            string requestPassword = serverItem.Reference.customProperties["passwordHash"].ToString();
            if (!string.IsNullOrEmpty(requestPassword))
            {
                needShowPassword = true;

                OpenPasswordMenu();
            }
        }

        if (needShowPassword)
        {
            // Waits one frame at a time until OnPasswordEntered sets the flag or ClosePasswordMenu
            // sets _menuIsClosed; the entered branch is checked first.
            while (true)
            {
                if (_passwordIsEntered)
                {
                    if (enterReference != null)
                    {
                        bool passwordIsEntered = true;
                        if (enterReference.customProperties.ContainsKey("passwordHash"))
                        {
                            object gamePassword = enterReference.customProperties["passwordHash"];
                            // The stored value is compared with Md5.Md5Sum of the room name
                            // followed by the typed text; for room "Alpha" and text "123" the
                            // input is "Alpha123".
                            if (gamePassword.ToString() != Md5.Md5Sum(enterReference.name + PasswordField.text.ToString()))
                            {
                                passwordIsEntered = false;
                            }
                        }

                        if (passwordIsEntered)
                        {
                            // ClosePasswordMenu sets _menuIsClosed, but ClearFlags right after
                            // resets it, so only the break below ends the loop.
                            ClosePasswordMenu();
                            ClearFlags();
                        }
                        else
                        {
                            FindObjectOfType<MainMenuUiMessageBox>().
                                ShowMessageBox(I2.Loc.ScriptLocalization.Get("WARNING"),
                                I2.Loc.ScriptLocalization.Get("invalid password"),
                                MainMenuUiMessageBoxType.Message, null, null, true);

                            PasswordField.text = string.Empty;
                            ClosePasswordMenu();
                            ClearFlags();
                            yield break;
                        }
                    }
                    else
                    {
                        FindObjectOfType<MainMenuUiMessageBox>().
                            ShowMessageBox(I2.Loc.ScriptLocalization.Get("WARNING"),
                            I2.Loc.ScriptLocalization.Get("Room is not valid"),
                            MainMenuUiMessageBoxType.Message, null, null, true);

                        PasswordField.text = string.Empty;
                        ClosePasswordMenu();
                        ClearFlags();

                        yield break;
                    }

                    // Leaves the wait loop and continues to the tournament and loadout steps.
                    break;
                }

                if (_menuIsClosed)
                {
                    ClearFlags();
                    yield break;
                }
                yield return null;
            }

        }


        // The short-circuit keeps the cast from running when the key is absent; when present, the
        // value must be a boxed bool.
        bool isRoomTournament = serverItem.Reference.customProperties.ContainsKey("tournament") && (bool)serverItem.Reference.customProperties["tournament"];

        if (isRoomTournament)
        {

            // If no chooser panel is assigned, tournament rooms are joined without waiting for a
            // team.
            if (TeamChooserPanel != null)
            {
                TeamChooserPanel.gameObject.SetActive(true);
                
                // Waits until OnTeamChoosen sets the flag; this loop has no cancel path of its
                // own.
                while (true)
                {
                    if (_teamIsChoosen)
                    {
                        break;
                    }
                    yield return null;
                }
            }

        }

        // setting tournament rules
        if (serverItem.Reference.customProperties.ContainsKey("aircraft"))
        {
            // Each of aircraft, guns and missiles is applied through BB_Customizer only when its
            // property exists and is a non-empty string.
            string aircraftDbx = (string) serverItem.Reference.customProperties["aircraft"];
            if (!string.IsNullOrEmpty(aircraftDbx))
            {
                BB_Customizer.instance.UseItemByDBX(aircraftDbx, string.Empty, true, true, false);
            }
        }

        if (serverItem.Reference.customProperties.ContainsKey("guns"))
        {
            string gunDbx = (string) serverItem.Reference.customProperties["guns"];
            if (!string.IsNullOrEmpty(gunDbx))
            {
                BB_Customizer.instance.UseItemByDBX(gunDbx, string.Empty, true, true, false);
            }
        }

        if (serverItem.Reference.customProperties.ContainsKey("missiles"))
        {
            string missileDbx = (string) serverItem.Reference.customProperties["missiles"];
            if (!string.IsNullOrEmpty(missileDbx))
            {
                BB_Customizer.instance.UseItemByDBX(missileDbx, string.Empty, true, true, false);
            }
        }


	    // The join request goes out before the flags are reset for the next attempt.
	    ForceJoin(serverItem.Reference);
        ClearFlags();
        yield break;


    }

    private void ClearFlags()
    {
        _teamIsChoosen = false;
        _passwordIsEntered = false;
        _menuIsClosed = false;
    }

    public void OnTeamChoosen(int team)
    {
        // The flag is set even when no TeamHolder is found, so the join still proceeds.
        _teamIsChoosen = true;
        var holder = FindObjectOfType<TeamHolder>();
        if (holder != null)
        {
            holder.SetTean(team);
        }
    }

    public void ForceJoin(RoomInfo room)
    {
        // Each lookup is optional: without a Hangar no join request is sent, and without a loading
        // box no spinner is shown.
        Hangar hg = FindObjectOfType<Hangar>();
        if (hg != null)
        {
            hg.JoinToMatch(room);
        }

        MainMenuUiLoadingBoxBehaviour loadBox = FindObjectOfType<MainMenuUiLoadingBoxBehaviour>();
        if (loadBox != null)
        {
            loadBox.StateLoading(true);
        }
    }
}
