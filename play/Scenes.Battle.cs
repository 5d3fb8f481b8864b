using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>An online battle map: a battle level with the players' log, the mothership and enemy targets to fire at.</summary>
		static void Battle()
		{
			Transform canvas;
			// The spawn points Level builds are named "SpawnPoint" plus an index, and
			// Substring(10) keeps just that index. So SpawnPoint2 gets EnemyShip2, placed 500
			// ahead of its spawn point in z.
			var mode = Level(out canvas);
			Mothership(new Vector3(-100f, 280f, -380f));
			foreach (var point in mode.RespawnPoint)
				Target(new GameObject("EnemyShip" + point.name.Substring(10)), point.position + new Vector3(0f, 0f, 500f));
			// This boat sits at the mothership's height and z, 100 units away from it in x.
			Target(new GameObject("EnemyBoat"), new Vector3(0f, 280f, -380f));
			var players = Ui.Node("PlayersLog", canvas).AddComponent<PlayersLog>();
			players.scroll = (RectTransform)Ui.Node("Scroll", players.transform).transform;
			players.reference = Ui.Node("LogLine", players.transform, false).AddComponent<PlayerLogLine>();
			players.reference.PlayerName = Ui.Label("Name", players.reference.transform, null);
			players.reference.PlayerScores = Ui.Label("Scores", players.reference.transform, null);
		}

		/// <summary>
		/// What every battle level holds: bBPhotonGame ending the game and spawning the player's aircraft (unless the level has its own), the round's GameMode with its spawn points,
		/// the camera, the touch controls and the HUD canvas.
		/// </summary>
		static GameMode Level(out Transform canvas, bool spawnPlayer = true)
		{
			var camera = MainCamera();
			var cameraControl = camera.AddComponent<CameraControl>();
			cameraControl.CameraObject = camera.transform;
			camera.AddComponent<CameraAnimationControl>();
			camera.AddComponent<CameraBright>();
			camera.AddComponent<bl_Common.bl_CameraOrbit>();

			var game = new GameObject("GameMode");
			game.AddComponent<PhotonView>();
			var mode = game.AddComponent<GameMode>();
			// There are four spawn points 30 apart in x, at -145, -115, -85 and -55, all at height
			// 300 and z -600. Join wraps round these.
			mode.RespawnPoint = Enumerable.Range(0, 4).Select(i =>
			{
				var point = new GameObject("SpawnPoint" + i).transform;
				point.SetParent(game.transform, false);
				point.position = new Vector3(i * 30f - 145f, 300f, -600f);
				return point;
			}).ToArray();
			game.AddComponent<SceneBehaviour>();
			var loader = game.AddComponent<bBPhotonGame>();
			// With spawnPlayer false, playerPrefab stays unset for levels that bring their own
			// aircraft.
			if (spawnPlayer) loader.playerPrefab = Catalogue.PlayerAircraft.transform;

			new GameObject("Audio").AddComponent<BB_AudioSys>();
			// A loadout that already exists is kept rather than built a second time.
			if (BB_LodoutData.instance == null) Lodout();
			new GameObject("BB_Customizer").AddComponent<BB_Customizer>().isHangar = false;
			var wallet = new GameObject("Wallet").AddComponent<CurrencyBehaviour>();
			foreach (var type in new[] { CurrencyType.SOFT, CurrencyType.HARD, CurrencyType.EXPIRIENCE })
				wallet.Currencies.Add(new Currency { Type = type, Icon = new Sprite { name = type.ToString() } });
			new GameObject("GUIText_Watcher").AddComponent<GUIText_Watcher>();
			new GameObject("StatisticTracker").AddComponent<StatisticTracker>();
			new GameObject("PlayerName").AddComponent<PlayerName>()._instructions = PlayerNameInstructions.GENERATE;
			var profile = new GameObject("BB_PlayerInfo").AddComponent<BB_PlayerInfo>();
			profile.RankList = Catalogue.Ranks();
			profile.itemList = new List<BB_PlayerItem>();
			profile.gameObject.AddComponent<Kostyl>();
			var rewards = new GameObject("RewardTracker").AddComponent<RewardTracker>();
			// A kill pays 50 soft currency and 10 experience. A landing pays 20 soft currency.
			rewards._rewards.Add(new RewardItem("Kill", 0) { _EarningMoney = new List<CurrencyCost> { new CurrencyCost { Type = CurrencyType.SOFT, Cost = 50 }, new CurrencyCost { Type = CurrencyType.EXPIRIENCE, Cost = 10 } } });
			rewards._rewards.Add(new RewardItem("Landing", 0) { _EarningMoney = new List<CurrencyCost> { new CurrencyCost { Type = CurrencyType.SOFT, Cost = 20 } } });
			new GameObject("BB_GUI").AddComponent<BB_GUI>();
			var hud = new GameObject("Hud").AddComponent<Hud>();
			hud.mouseElement = new Texture2D(16, 16) { name = "Mouse" };
			hud.curTargetElement = new Texture2D(16, 16) { name = "Target" };
			hud.secTargetElement = new Texture2D(16, 16) { name = "SecondTarget" };
			hud.ActionButton = new Texture2D(16, 16) { name = "Action" };
			hud._damagedStatus = false;
			hud.UIMarkList = new[] { "Target", "Mothership", "Turret", "Landing", "Pad" }.Select(n => new UIMark
			{
				Name = n, MarkList = new List<UIMark.MarkLod> { new UIMark.MarkLod { MarkTexture = new Texture2D(16, 16) { name = n }, DistanceMax = 100000, DrawName = true } },
			}).ToList();
			var markers = hud.gameObject.AddComponent<bl_Common.bl_HudManager>();

			canvas = Ui.Node("HudCanvas", null).transform;
			var system = canvas.gameObject.AddComponent<HudSystemController>();
			canvas.gameObject.AddComponent<RadarSystem>();
			// The bl_HudManager on the Hud object is also the HUD system this controller drives.
			system.HudSystem = markers;
			system._InputHandler = Controls(canvas);
			system._hudAcircrafthud = AircraftHud(canvas);
			system._tournament = Ui.Node("Tournament", canvas, false).AddComponent<UiTournament>();
			system._tournament._teamA = Ui.Label("TeamA", system._tournament.transform, null);
			system._tournament._teamB = Ui.Label("TeamB", system._tournament.transform, null);
			system._killCamera = Ui.Node("KillCamera", canvas, false).AddComponent<UiKillCamera>();
			system._killCamera.KillerName = Ui.Label("KillerName", system._killCamera.transform, null);
			system._killCamera.KillerRankText = Ui.Label("KillerRank", system._killCamera.transform, null);
			system._killCamera.KillerRank = Ui.Node("KillerRankIcon", system._killCamera.transform).AddComponent<Image>();
			system._killCamera.KillerShip = Ui.Node("KillerShip", system._killCamera.transform).AddComponent<Image>();
			system._UiWinStatus = Ui.Node("WinStatus", canvas, false).AddComponent<UiWinStatus>();
			system._UiWinStatus._missioNStatusText = Ui.Label("Status", system._UiWinStatus.transform, null);
			system._UiWinStatus._FuelRectTransform = (RectTransform)Ui.Label("OutOfFuel", system._UiWinStatus.transform, null).transform;
			system._UiWinStatus._FuelRectTransform.GetComponent<Text>().text = "Out of fuel";
			MessageBox(canvas.gameObject);
			system._messageBoxExit = canvas.gameObject.AddComponent<MainMenuUiExitFromMessageBox>();
			// The lambda reads _messageBoxExit at click time, so the button goes to whatever
			// component is assigned there.
			Ui.Button("ExitButton", canvas, null, () => system._messageBoxExit.SetExit(true));
			game.AddComponent<LeaveBattleBehaviour>();
			system._missileHighlighter = Ui.Node("MissileReady", canvas).AddComponent<HighlighterUi>();
			system._missileHighlighter._animator = system._missileHighlighter.gameObject.AddComponent<Animator>();

			var log = Ui.Node("KillLog", canvas).AddComponent<KillLogUI>();
			var line = Ui.Node("KillLine", log.transform, false).AddComponent<KillLogElementUI>();
			line.leftField = Ui.Label("Killer", line.transform, null);
			line.rightField = Ui.Label("Victim", line.transform, null);
			line.image = Ui.Node("Weapon", line.transform).AddComponent<Image>();
			log.defaultListElement = line.gameObject;
			Scores(canvas);
			Observers(canvas, system);
			BattleChat(canvas);
			return mode;
		}

		/// <summary>The mothership: its landing way (approach point, then the pad) and a gun and a missile turret.</summary>
		static global::Mothership Mothership(Vector3 position)
		{
			var ship = new GameObject("Mothership");
			ship.tag = "Mothership";
			ship.transform.position = position;
			var mother = ship.AddComponent<global::Mothership>();
			// The mothership stays still: its speeds are zero and its altitude is fixed.
			mother._dontChangeAltitude = true;
			mother._orientSpeed = 0f;
			mother._forwardSpeed = 0f;
			mother._turretsAttackDistance = 150f;
			// The names come from the count before each Add, LandingWay0 and then LandingWay1. The
			// approach point, 20 up and 100 behind, comes before the pad.
			foreach (var way in new[] { new Vector3(0f, 20f, -100f), new Vector3(0f, 10f, 0f) })
			{
				var point = Ui.Node("LandingWay" + mother.LandingWay.Count, ship.transform).transform;
				point.localPosition = way;
				mother.LandingWay.Add(point);
			}
			foreach (var kind in new[] { MothershipTurretClass.Reilgun, MothershipTurretClass.Missiles })
			{
				// The turret names come from the enum, so they are ReilgunTurret and
				// MissilesTurret.
				var turret = Ui.Node(kind + "Turret", ship.transform).AddComponent<MothershipTurret>();
				turret.WeaponClass = kind;
				turret.TurretPlace = turret.transform;
				turret.TurretGun = Ui.Node("Gun", turret.transform).transform;
				// The missile turret fires the AT-1 and the gun turret the GAU-16, so both ids
				// must stay in Catalogue.Items.
				turret.Weapon = CatalogueItem(kind == MothershipTurretClass.Missiles ? "item_h_at1" : "item_h_gau16");
				turret.FireAngleMinimum = 5f;
			}
			return mother;
		}

		/// <summary>A target to fire at: a ship with health, a marker and a collider.</summary>
		static BoatAritifitialInteligence Target(GameObject target, Vector3 position)
		{
			target.transform.position = position;
			target.AddComponent<BoxCollider>().size = new Vector3(20f, 10f, 40f);
			target.AddComponent<MeshRenderer>();
			var health = target.AddComponent<FireableObjects>();
			// The health value is set on both fields, 300 each.
			health.Health = health._health = 300f;
			var mark = target.AddComponent<Targetable>();
			mark._targetibleType = TargetibleType.ENEMY;
			mark._hudInfo.m_Target = target.transform;
			target.AddComponent<NavMeshAgent>();
			var boat = target.AddComponent<BoatAritifitialInteligence>();
			boat._team = 1;
			// Each read of Wreck builds a new prefab.
			boat._deathEffect = Wreck;
			boat._destroyObjectAfterDeathDelay = 2;
			boat._rewardFromKill = Reward(target);
			return boat;
		}

		/// <summary>What is left of a destroyed ship: its parts falling apart.</summary>
		static GameObject Wreck
		{
			get
			{
				var wreck = Engine.Prefab("ShipWreck");
				foreach (var part in new[] { "Bow", "Stern", "Bridge" }) Ui.Node(part, wreck.transform).AddComponent<Rigidbody>();
				return wreck;
			}
		}

		static UiPlayerAcircrafthud AircraftHud(Transform canvas)
		{
			var hud = Ui.Node("AircraftHud", canvas).AddComponent<UiPlayerAcircrafthud>();
			var h = hud.transform;
			hud._heightText = Ui.Label("Height", h, null);
			hud._speedText = Ui.Label("Speed", h, null);
			hud.OverheatText = Ui.Label("OverheatText", h, null);
			hud.MissileWarningText = Ui.Label("MissileWarning", h, null);
			hud.AltirudeWarningText = Ui.Label("AltitudeWarning", h, null);
			hud.Block = Ui.Label("Block", h, null);
			foreach (var image in new[] { "SpecialWeaponCrosshair", "PrimaryWeaponDisplay", "SpecialWeaponReadyStatus", "HitEffect", "Overheat", "Crosshair" })
				typeof(UiPlayerAcircrafthud).GetField(image).SetValue(hud, Ui.Node(image, h).AddComponent<Image>());
			hud.FuelGroup = (RectTransform)Ui.Node("Fuel", h).transform;
			hud.FuelSlider = hud.FuelGroup.gameObject.AddComponent<Slider>();
			hud.FuelFillRect = Ui.Node("FuelFill", hud.FuelGroup).AddComponent<Image>();
			hud._fuelTweenAlpha = hud.FuelFillRect.gameObject.AddComponent<TweenAlpha_StandartGUI>();
			hud.MissilesReloading = Reloading("Missiles", h);
			hud.AbilityReloading = Reloading("Ability", h);
			hud._killEffect = Ui.Node("KillEffect", h, false).AddComponent<MainMenuUiKillEffect>();
			hud._killEffect._text = Ui.Label("Text", hud._killEffect.transform, null);
			hud._killEffect._animator = hud._killEffect.gameObject.AddComponent<Animator>();
			return hud;
		}

		static UiReloadingWidget Reloading(string name, Transform parent)
		{
			var widget = Ui.Node(name, parent).AddComponent<UiReloadingWidget>();
			widget.ReloadingTextTitle = Ui.Label("Count", widget.transform, null);
			widget.ReloadingImageFilled = Ui.Node("Reload", widget.transform).AddComponent<Image>();
			return widget;
		}

		/// <summary>The score panel with its two team tables.</summary>
		static void Scores(Transform canvas)
		{
			var scores = Ui.Node("Scores", canvas).AddComponent<ScoreUiBehaviour>();
			var s = scores.transform;
			scores._scorePanel = Ui.Node("ScorePanel", s, false);
			// The scores button shows or hides the score panel.
			scores._scoresButton = Ui.Button("ScoresButton", s, null, scores.EnableDisableScorePanel);
			scores.SpectatorButton = Ui.Button("SpectatorButton", scores._scorePanel.transform, null, scores.ToSpectator);
			scores._table = Ui.Node("Table", scores._scorePanel.transform);
			scores._rightPart = Ui.Node("RightPart", scores._scorePanel.transform);
			scores._rightTable = Ui.Node("RightTable", scores._rightPart.transform);
			var row = Ui.Node("ScoreRow", s, false).AddComponent<ScoreUiTableElement>();
			row.rankImage = Ui.Node("RankIcon", row.transform).AddComponent<Image>();
			row.rankText = Ui.Label("Rank", row.transform, null);
			row.nicknameTextField = Ui.Label("Name", row.transform, null);
			row.pointsScoreTextField = Ui.Label("Points", row.transform, null);
			row.fragScoreTextField = Ui.Label("Frags", row.transform, null);
			row.deathScoreTextField = Ui.Label("Deaths", row.transform, null);
			row.rowBackground = row.gameObject.AddComponent<Image>();
			scores._firstTableElement = row.gameObject;
			scores._gameTitle = Ui.Label("GameTitle", scores._scorePanel.transform, null);
			scores._playerCountLabel = Ui.Label("PlayerCount", scores._scorePanel.transform, null);
			scores._gameTimeField = Ui.Label("GameTime", scores._scorePanel.transform, null);
			scores._serverName = Ui.Label("ServerName", scores._scorePanel.transform, null);
			// Team A's name goes on the score panel and team B's under its right part.
			scores._teamNames = new List<RectTransform>
			{
				(RectTransform)Ui.Label("TeamAName", scores._scorePanel.transform, null).transform,
				(RectTransform)Ui.Label("TeamBName", scores._rightPart.transform, null).transform,
			};
		}
	}
}
