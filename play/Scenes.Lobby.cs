using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UiState = MainMenuUiState.UserInterfaceState;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>The levels that LevelSystem offers: two maps for online play, the single-player missions (the tutorial, the army battle, the first scripted mission) and the survival level.</summary>
		static readonly Dictionary<string, GameTypeMode> Levels = new Dictionary<string, GameTypeMode>
		{
			{ "Harbour", GameTypeMode.ONLINE }, { "Canyon", GameTypeMode.ONLINE }, { "Training", GameTypeMode.TUTORIAL }, { "ArmyBattle", GameTypeMode.TUTORIAL }, { "Mission1", GameTypeMode.TUTORIAL }, { "Survival", GameTypeMode.SURVIVAL },
		};

		/// <summary>The lobby: the level list, the game starter (Hangar), and the PlayGame, Multiplayer and CustomGames panels.</summary>
		static List<MainMenuUiPanel> Lobby(Transform canvas, MainMenuUiState state, GameObject play, GameObject topBar)
		{
			var levels = new GameObject("LevelSystem").AddComponent<LevelSystem>();
			foreach (var level in Levels)
				levels.LevelList.Add(new Level { _levelName = level.Key, _gameModes = new[] { level.Value }, _mapSplash = new Sprite { name = level.Key + "Splash" }, _serverImage = new Sprite { name = level.Key + "Image" } });
			// global:: is required because inside Scenes the bare name Hangar binds to the Hangar
			// method, not the type.
			var hangar = new GameObject("PhotonMainMenu").AddComponent<global::Hangar>();
			hangar._enterSound = new AudioClip { name = "Enter", length = 1f };
			new GameObject("TeamHolder").AddComponent<TeamHolder>();
			new GameObject("Tournament").AddComponent<MainMenuUiTournament>();

			// These buttons go on the PlayGame panel built by MainMenu.
			Ui.Button("TutorialButton", play.transform, null, hangar.PlayTutorialGame);
			Ui.Button("SurvivalButton", play.transform, null, hangar.PlaySutvivalGame);
			Ui.Button("MultiplayerButton", play.transform, null, () => state.ChangeState(UiState.Multiplayer, true));

			var multiplayer = Ui.Node("Multiplayer", canvas);
			Ui.Button("QuickDMButton", multiplayer.transform, null, hangar.QuickNetworkGame);
			Ui.Button("QuickTDMButton", multiplayer.transform, null, hangar.QuickNetworkGameTDM);
			Ui.Button("CustomGamesButton", multiplayer.transform, null, () => state.ChangeState(UiState.CustomGames, true));
			Ui.Button("MultiplayerBack", multiplayer.transform, null, () => state.ChangeState(UiState.PlayGame, true));

			var custom = Ui.Node("CustomGames", canvas);
			var counters = custom.AddComponent<MainMenuUiCustomGames>();
			counters.OnlineCountLabel = Ui.Label("OnlineCount", custom.transform, null);
			counters.OnlineCountInBattleLabel = Ui.Label("InBattleCount", custom.transform, null);
			counters.OnlineBattles = Ui.Label("BattlesCount", custom.transform, null);
			Ui.Button("CustomGamesBack", custom.transform, null, counters.ReturnBack);

			var find = Ui.Node("FindGames", custom.transform).AddComponent<MainMenuUiFindGames>();
			var f = find.transform;
			find.FoundedServersLabel = Ui.Label("FoundCount", f, null);
			find.EmptyServerListLabel = Ui.Label("EmptyList", f, null);
			find.EmptyServerListLabel.text = "No games found";
			find.ServerLoadingWidget = Ui.Node("Loading", f, false).AddComponent<Image>();
			find.ScrollContent = (RectTransform)Ui.Node("Content", f).transform;
			find.ServerUpdateServerListButton = Ui.Button("RefreshButton", f, null, find.UpdateServerList);
			// The row is the template for server entries, and it is also assigned to ScrollItem
			// below.
			var row = Ui.Node("ServerRow", f, false).AddComponent<FindGamesServerItem>();
			row.Name = Ui.Label("Name", row.transform, null);
			row.Map = Ui.Label("Map", row.transform, null);
			row.MatchType = Ui.Label("MatchType", row.transform, null);
			row.CountOfPlayers = Ui.Label("Players", row.transform, null);
			row.MapImage = Ui.Node("MapImage", row.transform).AddComponent<Image>();
			row.Password = Ui.Node("Lock", row.transform).AddComponent<Image>();
			var join = row.gameObject.AddComponent<ButtonDriver>();
			join._sendTo = row.gameObject;
			// The message is a plain string, so renaming the receiving method is not caught at
			// compile time.
			join._message = "TryJoin";
			find.ScrollItem = row.gameObject;
			find.EnterPanel = Ui.Node("PasswordPanel", f, false);
			find.PasswordField = Ui.Node("PasswordField", find.EnterPanel.transform).AddComponent<InputField>();
			Ui.Button("PasswordOk", find.EnterPanel.transform, null, find.OnPasswordEntered);
			Ui.Button("PasswordCancel", find.EnterPanel.transform, null, find.ClosePasswordMenu);
			find.TeamChooserPanel = Ui.Node("TeamChooser", f, false);
			// Team indices are 0 for A and 1 for B.
			Ui.Button("TeamA", find.TeamChooserPanel.transform, null, () => find.OnTeamChoosen(0));
			Ui.Button("TeamB", find.TeamChooserPanel.transform, null, () => find.OnTeamChoosen(1));

			var create = Ui.Node("CreateGame", custom.transform, false).AddComponent<MainMenuUiCreateGame>();
			var c = create.transform;
			create.ServerName = Ui.Node("ServerName", c).AddComponent<InputField>();
			create.Password = Ui.Node("RoomPassword", c).AddComponent<InputField>();
			create.RoundTypeButton = Arrow("RoundType", c);
			create.GameMapButton = Arrow("Map", c);
			create._tournamentEnabledToggle = Ui.Toggle("Tournament", c, null, false);
			create._tournamentOptionToggle = Ui.Toggle("TournamentOption", c, null, false);
			create.MapIcon = Ui.Node("MapIcon", c).AddComponent<Image>();
			Ui.Button("StartGameButton", c, null, create.OnTryStartGame);
			// The create-game panel is only shown and hidden through SetActive, and has no state
			// of its own.
			Ui.Button("CreateGameBack", c, null, () => create.gameObject.SetActive(false));
			Ui.Button("CreateGameButton", custom.transform, null, () => create.gameObject.SetActive(true));

			// Only these two panels are returned. MainMenu appends them to its panel list, and
			// both show the top bar.
			return new List<MainMenuUiPanel>
			{
				new MainMenuUiPanel { PanelId = "Multiplayer", Panel = multiplayer, AdditionPanels = new List<GameObject> { topBar } },
				new MainMenuUiPanel { PanelId = "CustomGames", Panel = custom, AdditionPanels = new List<GameObject> { topBar } },
			};
		}

		static ArrowButton Arrow(string name, Transform parent)
		{
			var arrow = Ui.Node(name, parent).AddComponent<ArrowButton>();
			// Prev and Next get no click handler here.
			arrow.PrevButton = Ui.Button("Prev", arrow.transform, null, null);
			arrow.NextButton = Ui.Button("Next", arrow.transform, null, null);
			arrow.Label = Ui.Label("Label", arrow.transform, null);
			return arrow;
		}

		/// <summary>The connection test screen: Login with its PhotonServer peer.</summary>
		static void LoginScreen()
		{
			// The camera is created for this screen, but the returned object is not used.
			MainCamera();
			new GameObject("Login").AddComponent<Login>();
		}
	}
}
