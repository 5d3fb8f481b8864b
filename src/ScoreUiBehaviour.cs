/*
 * Drives an in-match scoreboard panel from Photon room data. Start reads the round type once,
 * hides the team headers and score button for modes that don't use them, and closes the panel.
 * While the panel is active, each Update rebuilds the title, player count and room label and
 * refills either one sorted table or two team tables. SetPlayers grows or shrinks a table's rows
 * by cloning a template, then binds players to the rows in child order. Button handlers close the
 * panel after requesting exit or switching the local vehicle to observer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScoreUiBehaviour : MonoBehaviour
{
	public Button _scoresButton;

	public GameObject _scorePanel;

	public GameObject _table;

	public GameObject _rightTable;

	public GameObject _rightPart;

	public GameObject _firstTableElement;

	public Text _gameTitle;

	public Text _playerCountLabel;

	public Text _gameTimeField;

	public Text _serverName;

	[SerializeField]
	[Header("Settings for Team Squad:")]
	private GameObject _teamSquadPanel;

	[SerializeField]
	private Text _team1Score;

	[SerializeField]
	private Text _team2Score;

	public List<RectTransform> _teamNames = new List<RectTransform>();

	[SerializeField]
	private RectTransform _team1IconPlayerTemplate;

	[SerializeField]
	private RectTransform _team2IconPlayerTemplate;

	[SerializeField]
	private Color _playerColorIcon = Color.blue;

	[SerializeField]
	private Color _oppositeColorIcon = Color.red;

	[SerializeField]
	private Color _disabledColorIcon = Color.gray;

	private List<GameObject> _playerIcons = new List<GameObject>();

	private List<GameObject> _oppositeIcons = new List<GameObject>();

	private List<PhotonPlayer> _playerTeammates;

	private List<PhotonPlayer> _oppositeTeammates;

	private string _roomName = string.Empty;

	public Button SpectatorButton;

	private RoundType _currentRoundType;

	public ScoreUiBehaviour()
	{
	}

	/// <summary>
	/// Lazily set to a fixed coloured label the first time it is read while still empty, then
	/// returned from the cached field.
	/// </summary>
	private string RoomName
	{
		get
		{
			if (this._roomName == string.Empty)
			{
				this._roomName = "<color=white>房间号:</color> 0000";
			}
			return this._roomName;
		}
	}

	private void Start()
	{
		this.StateScorePanel(false);
		this._rightPart.SetActive(false);
		this._currentRoundType = Utilities.GetRounType();
		this.PrepareToMission();
		if (this.SpectatorButton != null)
		{
			// Shown only when a local player exists and its name matches this exact string,
			// otherwise hidden.
			this.SpectatorButton.gameObject.SetActive(PhotonNetwork.player != null && PhotonNetwork.player.name == "DemoSpectator");
		}
	}

	private void PrepareToMission()
	{
		if (this._currentRoundType == RoundType.BB_MISSION && this._scoresButton != null)
		{
			this._scoresButton.gameObject.SetActive(false);
		}
		// Team headers are only used by the two-team layout, so every other mode hides them once
		// at start.
		if (this._currentRoundType != RoundType.BB_TEAMDEATHMATCH)
		{
			foreach (RectTransform rectTransform in this._teamNames)
			{
				rectTransform.gameObject.SetActive(false);
			}
		}
	}

	public void EnableDisableScorePanel()
	{
		// Flips the panel's own active flag, but on the editor and Windows player Update
		// overwrites it from the Tab key on the next frame.
		this._scorePanel.SetActive(!this._scorePanel.active);
	}

	public void StateScorePanel(bool state)
	{
		this._scorePanel.SetActive(state);
	}

	private void Update()
	{
		if (this._scorePanel.activeSelf)
		{
			PhotonPlayer[] playerList = PhotonNetwork.playerList;
			// Builds a label like "Players: 5/10" from the localized word, the current list length
			// and the room's maximum.
			string str = string.Concat(new object[]
			{
				"<color=white>",
				I2.Loc.ScriptLocalization.Get("Players", false, 0),
				":</color> ",
				playerList.Length.ToString(),
				"/",
				PhotonNetwork.room.maxPlayers
			});
			string text = "Unknown";
			switch (this._currentRoundType)
			{
			case RoundType.BB_DEATHMATCH:
				text = "Death Match";
				break;
			case RoundType.BB_TEAMDEATHMATCH:
				text = "Team Death Match";
				break;
			case RoundType.BB_MISSION:
				text = "Mission";
				// Mission and survival modes show dashes instead of a player count.
				str = "---";
				break;
			case RoundType.BB_SURVIVAL:
				text = "Survival";
				str = "---";
				break;
			}
			// The English mode name doubles as the localization key, so an unmatched round type
			// looks up "Unknown".
			this._gameTitle.text = I2.Loc.ScriptLocalization.Get(text, false, 0);
			this._playerCountLabel.text = str;
			if (this._currentRoundType == RoundType.BB_TEAMDEATHMATCH)
			{
				this.UpdateTwoTeamTable();
			}
			else
			{
				this.UpdateSingleColoumnTable();
			}
			this._serverName.text = this.RoomName;
		}
		// Runs after the refresh, so on these platforms the panel is visible only while Tab is
		// held, whatever any button set.
		if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			this._scorePanel.SetActive(Input.GetKey(KeyCode.Tab));
		}
	}

	private void UpdateSingleColoumnTable()
	{
		this._rightPart.SetActive(false);
		PhotonPlayer[] array = PhotonNetwork.playerList;
		// Sorting is skipped for zero or one player, where order cannot change.
		if (array.Length > 1)
		{
			Array.Sort<PhotonPlayer>(array, new Comparison<PhotonPlayer>(this.PlayerTableSort));
		}
		this.SetPlayers(this._table, array);
	}

	private List<PhotonPlayer> GetTeam(int team)
	{
		PhotonPlayer[] playerList = PhotonNetwork.playerList;
		List<PhotonPlayer> list = new List<PhotonPlayer>();
		foreach (PhotonPlayer photonPlayer in playerList)
		{
			// Players without a "team" property are left out of both team tables.
			if (photonPlayer.customProperties.ContainsKey("team") && (int)photonPlayer.customProperties["team"] == team)
			{
				list.Add(photonPlayer);
			}
		}
		if (list.Count > 1)
		{
			Array.Sort<PhotonPlayer>(list.ToArray(), new Comparison<PhotonPlayer>(this.PlayerTableSort));
		}
		// The caller sorts the returned list itself with the same comparison.
		return list.ToList<PhotonPlayer>();
	}

	private void UpdateTwoTeamTable()
	{
		PhotonPlayer[] playerList = PhotonNetwork.playerList;
		// Assumes the local player carries a "team" property; the opposite team is 1 when it is 0
		// and 0 for any other value, e.g. team 2 gives 0.
		int playerTeam = (int)PhotonNetwork.player.customProperties["team"];
		int oppositeTeam = (playerTeam != 0) ? 0 : 1;
		for (int i = 0; i < this._teamNames.Count; i++)
		{
			RectTransform rectTransform = this._teamNames[i];
			string text = string.Empty;
			if (i == 0)
			{
				text = "<color=green>TEAM ALPHA</color>";
			}
			else
			{
				text = "<color=red>TEAM BRAVO</color>";
			}
			// Header order follows the local player: for team 0 the first header reads ALPHA,
			// otherwise the two labels swap, so the left table is always the local player's own
			// team.
			if (playerTeam != 0)
			{
				if (i == 0)
				{
					text = "<color=red>TEAM BRAVO</color>";
				}
				else
				{
					text = "<color=green>TEAM ALPHA</color>";
				}
			}
			rectTransform.GetComponent<Text>().text = text;
		}
		this._playerTeammates = this.GetTeam(playerTeam);
		this._playerTeammates.Sort(new Comparison<PhotonPlayer>(this.PlayerTableSort));
		this.SetPlayers(this._table, this._playerTeammates.ToArray());
		this._oppositeTeammates = this.GetTeam(oppositeTeam);
		bool oppositeTeamHasPlayers = this._oppositeTeammates.Count > 0;
		// The right half is hidden entirely when no opponents are present.
		this._rightPart.SetActive(oppositeTeamHasPlayers);
		if (oppositeTeamHasPlayers)
		{
			this._oppositeTeammates.Sort(new Comparison<PhotonPlayer>(this.PlayerTableSort));
			this.SetPlayers(this._rightTable, this._oppositeTeammates.ToArray());
		}
	}

	private int GetScoresCount(PhotonPlayer player)
	{
		Hashtable customProperties = player.customProperties;
		if (customProperties.ContainsKey(CustomProperties.POINTS_SCORE.ToString()))
		{
			// A missing key counts as zero points, so players who have not scored yet still sort.
			return (int)customProperties[CustomProperties.POINTS_SCORE.ToString()];
		}
		return 0;
	}

	private int GetFragCount(PhotonPlayer player)
	{
		Hashtable customProperties = player.customProperties;
		if (customProperties.ContainsKey(CustomProperties.FRAG_SCORE.ToString()))
		{
			return (int)customProperties[CustomProperties.FRAG_SCORE.ToString()];
		}
		return 0;
	}

	private int PlayerTableSort(PhotonPlayer first, PhotonPlayer second)
	{
		int scoresCount = this.GetScoresCount(first);
		// Orders by points descending: first 10 and second 30 gives 20, a positive result, so the
		// higher scorer comes first. Ties fall back to name comparison, then to ascending player
		// ID.
		int order = this.GetScoresCount(second) - scoresCount;
		if (order == 0)
		{
			order = string.Compare(first.name, second.name);
		}
		if (order == 0)
		{
			order = first.ID - second.ID;
		}
		return order;
	}

	private void SetPlayers(GameObject coloumn, PhotonPlayer[] players)
	{
		// Resizing first makes the child count equal the array length, so the index below stays in
		// range while walking the children.
		this.SetRowCount(coloumn, players.Length);
		int index = 0;
		foreach (object obj in coloumn.transform)
		{
			Transform transform = (Transform)obj;
			// Rows are matched to players by child order, so the first child receives the
			// top-sorted player.
			PhotonPlayer data = players[index++];
			transform.GetComponent<ScoreUiTableElement>().Data = data;
		}
	}

	private void SetRowCount(GameObject coloumn, int count)
	{
		Transform transform = coloumn.transform;
		int childCount = transform.childCount;
		if (childCount == count)
		{
			return;
		}
		// The loop runs the absolute difference times, either adding copies of the template or
		// removing from the end.
		for (int difference = Math.Abs(count - childCount), i = 0; i < difference; i++)
		{
			if (childCount < count)
			{
				// New rows are clones of the template row and are activated because the template
				// itself may be inactive.
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._firstTableElement);
				gameObject.transform.SetParent(transform, false);
				gameObject.SetActive(true);
			}
			else if (childCount > count)
			{
				int index = transform.childCount - 1;
				Transform child = transform.GetChild(index);
				// Detaching before Destroy drops the child count at once, so the next pass picks
				// the new last child and SetPlayers sees the reduced count this frame.
				child.SetParent(null, false);
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}

	public void CalLExit()
	{
		// Does nothing, not even closing the panel, when no exit message box exists in the scene.
		MainMenuUiExitFromMessageBox mainMenuUiExitFromMessageBox = UnityEngine.Object.FindObjectOfType<MainMenuUiExitFromMessageBox>();
		if (mainMenuUiExitFromMessageBox != null)
		{
			Debug.Log("====>ScoreUiBehaviour.CalLExit");
			mainMenuUiExitFromMessageBox.SetExit(true);
			this.StateScorePanel(false);
		}
	}

	public void ToSpectator()
	{
		// Each link is checked because the game mode, global player or vehicle may not exist yet;
		// the panel still closes either way.
		if (GameMode.instance != null && GameMode.instance.GlobalPlayer != null && GameMode.instance.GlobalPlayer.Vehicle != null)
		{
			GameMode.instance.GlobalPlayer.Vehicle.IsObserver = true;
		}
		this.StateScorePanel(false);
	}
}
