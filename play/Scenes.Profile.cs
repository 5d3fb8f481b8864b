using System.Collections.Generic;
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>The hash key that the scene gives PhpVersionTest, and that the game server checks.</summary>
		public const string HashKey = "play-hash-key";

		/// <summary>
		/// True for WebGL and the two web-player platforms.
		/// </summary>
		static bool WebBuild
		{
			get
			{
				var p = Application.platform;
				return p == RuntimePlatform.WebGLPlayer || p == RuntimePlatform.OSXWebPlayer || p == RuntimePlatform.WindowsWebPlayer;
			}
		}

		/// <summary>The profile side of the main menu: the social network, the game server's client and the NGUI profile windows.</summary>
		static BB_Customizer ProfileSide()
		{
			var social = new GameObject("SocialNetwork");
			// Web builds use the Odnoklassniki API, all others the mobile one.
			if (WebBuild) social.AddComponent<OdnoklassnikiAPI>();
			else social.AddComponent<MobileAPI>();

			var php = new GameObject("PhpVersionTest");
			php.AddComponent<PhpVersionTest>().hashKey = HashKey;
			php.AddComponent<Kostyl>();

			var playerInfo = new GameObject("BB_PlayerInfo");
			var info = playerInfo.AddComponent<BB_PlayerInfo>();
			info.RankList = Catalogue.Ranks();
			info.itemList = new List<BB_PlayerItem>();
			new GameObject("PhotonConnection").AddComponent<bBPhotonConnection>().playerInfo = playerInfo;
			// The address joins the protocol, the base URL and "servertime.php".
			new GameObject("ServerTiming").AddComponent<ServerTiming>().phpController = PhpVersionTest.Protocol + PhpVersionTest.baseUrl + "servertime.php";

			var customizer = new GameObject("BB_Customizer").AddComponent<BB_Customizer>();

			var root = new GameObject("UI Root").transform;
			var hud = root.gameObject.AddComponent<MainMenuHud>();
			hud.phpDownWindow = NguiLabel("PhpDown", root, "The game server does not answer", false).gameObject;
			var waiting = root.gameObject.AddComponent<BB_RequestOperator>();
			waiting.ROprator = NguiLabel("Waiting", root, "Please wait", false).gameObject;
			// Empty only until StoreSide, which replaces Messges with its own four-slot array.
			waiting.Messges = new BB_UIMessage[0];
			waiting.Anchors = new GameObject[0];
			StoreSide(root, waiting);

			Registration(root);
			// Sends GetAllLeaders to the customizer and also turns on the profile window.
			var profileButton = NguiButton("ProfileButton", root, customizer.gameObject, "GetAllLeaders");
			profileButton.autoActivate = true;
			profileButton.autoActivateGO = ProfileWindow(root);
			// No message is sent: the button carries the window as its target with Activate = 1.
			NguiButton("LeadersButton", root, Leaderboard(root), null).Activate = 1;
			NguiButton("FleetButton", root, FleetWindow(root), null).Activate = 1;

			var links = root.gameObject.AddComponent<SocialNetworkBehaviour>();
			// The first group keeps its default fields; only "ok" has a name and a group URL.
			links.SocialNetworks = new List<SocialNetworkGroup> { new SocialNetworkGroup(), new SocialNetworkGroup { SocialNetworkName = "ok", GroupUrl = "https://community.example/okgroup" } };
			links.RateUsURL = "https://store.example/rate-us";
			// Web builds open the "ok" group, the others "vk".
			NguiButton("GroupButton", root, root.gameObject, "OpenSocialNetworkGroup")._parametr1 = WebBuild ? "ok" : "vk";
			NguiButton("RateUsButton", root, root.gameObject, "OpenRateUS");

			var pack = new GoodsDBItemInfo { itemId = "Gold100", name = "100 gold" };
			// One pack, 100 gold: 60 in the Odnoklassniki store, 99 offline, under code "gold100".
			pack.odkItemInfo.code = "gold100";
			pack.odkItemInfo.price = 60;
			pack.offlineItemInfo.price = 99;
			root.gameObject.AddComponent<GoodsDB>().goods.Add(pack);
			var buy = Ui.Node("GoldPack", root).AddComponent<UIConvertorLabel>();
			buy.GoldConvertor = true;
			buy._convertTo1 = 100;
			// The same item id goes to the convert function and the PHP call.
			buy._convertFunc = buy.ConvertFuncPhp = pack.itemId;
			buy._converFromLabel = NguiLabel("Gold", buy.transform, "");
			buy._converToLabel = NguiLabel("Price", buy.transform, "");
			NguiButton("GoldPackButton", buy.transform, buy.gameObject, "BuyGolds");
			return customizer;
		}

		static UILabel NguiLabel(string name, Transform parent, string text, bool active = true)
		{
			var label = Ui.Node(name, parent, active).AddComponent<UILabel>();
			label.text = text;
			return label;
		}

		static ButtonDriver NguiButton(string name, Transform parent, GameObject sendTo, string message)
		{
			var button = Ui.Node(name, parent).AddComponent<ButtonDriver>();
			button.gameObject.AddComponent<UIButton>();
			button._sendTo = sendTo;
			// A null message is stored as an empty string, never null.
			button._message = message ?? string.Empty;
			return button;
		}

		static void Registration(Transform root)
		{
			var reg = Ui.Node("Registration", root).AddComponent<UIRegistration>();
			reg.RegWin = Ui.Node("RegWin", reg.transform);
			reg.LoadingWin = NguiLabel("LoadingWin", reg.transform, "Checking the name...").gameObject;
			var w = reg.RegWin.transform;
			reg.Input = Ui.Node("NameInput", w).AddComponent<UIInput>();
			reg.Input.label = NguiLabel("Label", reg.Input.transform, "");
			NguiButton("RegisterButton", w, reg.gameObject, "Registration");
			// The failure labels start hidden; the loading label above starts shown.
			reg.FailLen = NguiLabel("FailLen", w, "The name is too short", false).gameObject;
			reg.FailWords = NguiLabel("FailWords", w, "The name holds a forbidden character", false).gameObject;
			reg.FailNoName = NguiLabel("FailNoName", w, "Enter a name", false).gameObject;
			reg.FailIdenty = NguiLabel("FailIdenty", w, "This name is taken", false).gameObject;
		}

		static GameObject ProfileWindow(Transform root)
		{
			var window = Ui.Node("Profile", root, false);
			var ui = window.AddComponent<UIProfile>();
			var w = window.transform;
			ui.Icon = Ui.Node("Icon", w).AddComponent<MeshRenderer>();
			ui.UserName = NguiLabel("UserName", w, "");
			ui.UserRankDesc = NguiLabel("UserRankDesc", w, "");
			ui.Expiriences = NguiLabel("Expiriences", w, "");
			ui.ExpiLeft = NguiLabel("ExpiLeft", w, "");
			ui.ExpiRight = NguiLabel("ExpiRight", w, "");
			ui.UIScrollBar = Ui.Node("ExpiriencesBar", w).AddComponent<UIScrollBar>();
			ui.Money = NguiLabel("Money", w, "");
			ui.Gold = NguiLabel("Gold", w, "");
			ui.Level = NguiLabel("Level", w, "");
			ui.Kills = NguiLabel("Kills", w, "");
			ui.needKills = NguiLabel("NeedKills", w, "");
			ui.Status = NguiLabel("Status", w, "");
			NguiButton("ChangeNameButton", w, window, "ChangeName");
			return window;
		}

		static GameObject Leaderboard(Transform root)
		{
			var window = Ui.Node("Leaderboard", root, false);
			var board = window.AddComponent<UILeaderboard>();
			var row = Engine.Prefab("LeaderRow").AddComponent<UILeaderboardPlayer>();
			foreach (var name in new[] { "Place", "Name", "Fleet", "Level", "Frags" })
			{
				var label = NguiLabel(name, row.transform, "");
				// Each label is named after the public UILeaderboardPlayer field it fills; a name
				// with no such field makes GetField return null and SetValue throw.
				typeof(UILeaderboardPlayer).GetField(name).SetValue(row, label);
			}
			// Hidden at start.
			row.Me = NguiLabel("Me", row.transform, "<< you", false).gameObject;
			row.RankIco = Ui.Node("RankIco", row.transform).AddComponent<MeshRenderer>();
			board.UILeadersPrefab = row.gameObject;
			board.UILeadersGrid = Ui.Node("Grid", window.transform).AddComponent<UIGrid>();
			board.UIPlace = NguiLabel("MyPlace", window.transform, "");
			board.Scroll = Ui.Node("Scroll", window.transform).AddComponent<UIScrollBar>();
			board.LeadersList = new List<GameObject>();
			return window;
		}

		/// <summary>The fleet button switches the fleet system and all its children, so the two panels it chooses between are beside it.</summary>
		static GameObject FleetWindow(Transform root)
		{
			var window = Ui.Node("Fleet", root, false);
			var fleet = window.AddComponent<BB_FleetSystem>();
			// Both panels hang under root, not the fleet window, and start hidden.
			fleet.PanelNoFleet = Ui.Node("NoFleet", root, false);
			NguiLabel("Text", fleet.PanelNoFleet.transform, "You are in no fleet");
			NguiButton("CreateFleetButton", fleet.PanelNoFleet.transform, window, "CreateFleet");
			fleet.PanelFleet = Ui.Node("FleetPanel", root, false);
			var p = fleet.PanelFleet.transform;
			fleet.FleetName = NguiLabel("FleetName", p, "");
			fleet.FleetPlayers = NguiLabel("FleetPlayers", p, "");
			fleet.FleetScore = NguiLabel("FleetScore", p, "");
			fleet.FleetLevel = NguiLabel("FleetLevel", p, "");
			fleet.FleetSize = NguiLabel("FleetSize", p, "");
			return window;
		}
	}
}
