/*
 * Builds the create-match panel. Start fills the map selector with levels that support online
 * play, fills the mode selector with deathmatch and team deathmatch, and proposes a random room
 * name from Hangar. Changing the map swaps the preview sprite through the OnMapChanged callback.
 * OnTryStartGame reads the selectors, text fields and tournament toggle, asks Hangar to create the
 * match with the tournament's default aircraft, gun and missiles, and shows the loading box. Scene
 * objects are looked up in Awake, so Start and the later handlers rely on them being found.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiCreateGame : MainMenuUiPanelBase
{
    private MainMenuUiLoadingBoxBehaviour _loadingBox;
    private MainMenuUiState _uiStateBehaviour;
    private Hangar _photonMainMenu;
    private LevelSystem _levelSystem;

    public InputField ServerName;
    public InputField Password;

    public ArrowButton RoundTypeButton;
    public ArrowButton GameMapButton;

    public Toggle _tournamentEnabledToggle;
    public Toggle _tournamentOptionToggle;

    public Image MapIcon;

    private void Awake()
    {
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
        _photonMainMenu = FindObjectOfType<Hangar>();
        _levelSystem = FindObjectOfType<LevelSystem>();
        _loadingBox = FindObjectOfType<MainMenuUiLoadingBoxBehaviour>();

    }

	void Update()
    {
		// Runs every frame, so the tournament option is visible only while tournaments are
		// enabled.
		_tournamentOptionToggle.gameObject.SetActive(_tournamentEnabledToggle.isOn);
	}

	void Start () 
    {
        // The callback is wired before the content is filled and any selection is made.
        GameMapButton.OnContenChanged = OnMapChanged;
        GameMapButton.Content = new System.Collections.Generic.List<ArrowButtonContent>();
        GameMapButton.Content.Clear();
        foreach (var item in _levelSystem.LevelList)
        {
            bool onlineModeIsInclude = false;
            // A level is listed if any of its modes is ONLINE; the loop stops at the first match.
            foreach (var mode in item._gameModes)
            {
                if (mode == GameTypeMode.ONLINE)
                {
                    onlineModeIsInclude = true;
                    break;
                }
            }
            if (onlineModeIsInclude)
            {
                GameMapButton.Content.Add(new ArrowButtonContent() { Name = item._levelName, DisplayName = item.LocalizedName });
            }
        }

        RoundTypeButton.Content = new System.Collections.Generic.List<ArrowButtonContent>();
        RoundTypeButton.Content.Clear();

        foreach (var item in Enum.GetNames(typeof(RoundType)))
        {
            // Only the two deathmatch names from the enum are kept. Each item's Name stays the raw
            // enum name, which OnTryStartGame compares as a string.
            if(item != RoundType.BB_DEATHMATCH.ToString() && item != RoundType.BB_TEAMDEATHMATCH.ToString()) continue;
            RoundTypeButton.Content.Add(new ArrowButtonContent() { Name = item, DisplayName = I2.Loc.ScriptLocalization.Get(item) });
        }
        RoundTypeButton.SelectLast();
        GameMapButton.SelectFirst();

        ServerName.text = _photonMainMenu.GenerateRandomRoomName();
	}

    public void OnMapChanged(ArrowButtonContent content)
    {
        Sprite sprite = null;
        // There is no break, so if two levels share a name the last one's splash wins; with no
        // match the icon is set to null.
        foreach (var level in _levelSystem.LevelList)
        {
            if (level._levelName == content.Name)
            {
                sprite = level._mapSplash;
            }
        }

        if (MapIcon != null)
        {
            MapIcon.sprite = sprite;
        }
    }

    public override void ReturnBack()
    {
		base.ReturnBack();	
		_uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.Multiplayer, true);
    }

    public void OnTryStartGame()
    {

        string gameType = RoundTypeButton.GetSelectedContent().Name;
        string gameMap = GameMapButton.GetSelectedContent().Name;
        string gameName = ServerName.text;
        string passwordText = Password.text;
        bool isTournamentEnabled = _tournamentEnabledToggle.isOn;
        // Any selected name other than the two handled below falls back to BB_DEATHMATCH.
        int gameTypeInt = GameMode.BB_DEATHMATCH;
        if (gameType == "BB_DEATHMATCH")
        {
            gameTypeInt = GameMode.BB_DEATHMATCH;
        }

        if (gameType == "BB_TEAMDEATHMATCH")
        {
            gameTypeInt = GameMode.BB_TEAMDEATHMATCH;
        }

        _photonMainMenu.CreateMatch(gameTypeInt, gameMap, gameName, passwordText, isTournamentEnabled, MainMenuUiTournament.DefaultAicraft,
            MainMenuUiTournament.DefaultGun, MainMenuUiTournament.DefaultMissiles);

        // Shown after the create request is issued; skipped if no loading box was found in Awake.
        if (_loadingBox != null)
        {
            _loadingBox.StateLoading(true);
        }
    }

    public void OnServerNameEntered()
    {
    }

    public void OnPasswordEntered()
    {
    }
}
