using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UiState = MainMenuUiState.UserInterfaceState;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>
		/// The main menu scene is built in this order: settings, camera, profile, hangar, language,
		/// then the canvas and its panels. Hangar runs before the canvas exists, and its vehicle is
		/// handed to HangarUi later.
		/// </summary>
		static void MainMenu()
		{
			var settings = new GameObject("Settings");
			// The preset order High, Medium, Low matches the popup options in SettingsPanel.
			settings.AddComponent<BB_Settings>().GraphicsPresetsLabel = new[] { "High", "Medium", "Low" };
			var audio = settings.AddComponent<BB_AudioSys>();
			audio._soundTrackEnable = true;
			audio._soundTrack = new[] { new AudioClip { name = "MenuTheme", length = 90f } };
			// The options component is on the same GameObject as the applier that receives it.
			settings.AddComponent<MainMenuSettingsApplyer>().Settings = settings.AddComponent<bl_AllOptions>();

			var camera = MainCamera();
			camera.AddComponent<AntialiasingAsPostEffect>();
			camera.AddComponent<SunShafts>();
			camera.AddComponent<ContrastStretchEffect>();
			camera.AddComponent<Vignetting>();
			camera.AddComponent<Tonemapping>();
			camera.AddComponent<BloomAndLensFlares>();
			// Depth of field is added but starts disabled.
			camera.AddComponent<DepthOfFieldScatter>().enabled = false;
			camera.AddComponent<Easyflow>();
			camera.AddComponent<BB_GraphicsSettingsCamera>();
			camera.AddComponent<CameraControl>().CameraObject = new GameObject("CameraObject").transform;

			var profile = new GameObject("Profile");
			var wallet = profile.AddComponent<CurrencyBehaviour>();
			foreach (var type in new[] { CurrencyType.SOFT, CurrencyType.HARD, CurrencyType.EXPIRIENCE })
				wallet.Currencies.Add(new Currency { Type = type, Icon = new Sprite { name = type.ToString() } });
			profile.AddComponent<PlayerName>()._instructions = PlayerNameInstructions.GENERATE;
			profile.AddComponent<AnalyticsBehaviour>();
			profile.AddComponent<AdsBehaviour>();
			profile.AddComponent<MainMenuUiDayTimer>();
			profile.AddComponent<MainMenuUIGetGoldFromAdsPanel>();
			profile.AddComponent<ChatTest>();
			new GameObject("SkillSystem").AddComponent<SkillSystem>();
			new GameObject("SkillPoints").AddComponent<SkillSystemPointsCollector>();
			var vehicle = Hangar(camera.GetComponent<Camera>(), ProfileSide());

			var language = new GameObject("Language");
			language.AddComponent<i2SetLangugage>();
			language.AddComponent<I2.Loc.LanguageSource>();

			var canvas = Ui.Node("Canvas", null);
			var state = canvas.AddComponent<MainMenuUiState>();
			var menu = canvas.AddComponent<MainMenuUiBehaviour>();
			var transfer = canvas.AddComponent<MainMenuUiTransfer>();
			var c = canvas.transform;

			var topBar = Ui.Node("TopBar", c);
			Ui.Button("PremiumButton", topBar.transform, "PREMIUM", transfer.OpenGCPacks);
			Ui.Button("CreditsButton", topBar.transform, null, transfer.OpenCCPacks);
			foreach (var type in new[] { CurrencyType.SOFT, CurrencyType.HARD })
			{
				// The top bar shows only SOFT and HARD, and experience has no view.
				var view = Ui.Node(type == CurrencyType.SOFT ? "Credits" : "Gold", topBar.transform).AddComponent<CurrencyUiView>();
				view.Type = type;
				view.Icon = Ui.Node("Icon", view.transform).AddComponent<Image>();
				view.Value = Ui.Label("Value", view.transform, null);
			}
			var getGold = Ui.Node("GetGold", topBar.transform).AddComponent<MainMenuUiGetGoldButton>();
			getGold.Button = Ui.Button("GetGoldButton", getGold.transform, null, getGold.TryPlay);
			getGold.Text = Ui.Label("Text", getGold.Button.transform, null);
			getGold.CurrencyIcon = Ui.Node("Icon", getGold.Button.transform).AddComponent<Image>();
			getGold.CurrencyIcon.gameObject.AddComponent<CurrencyIcon>()._currencyType = CurrencyType.HARD;
			getGold._effectAnimator = getGold.gameObject.AddComponent<Animator>();

			var main = Ui.Node("MainMenu", c);
			Ui.Button("PlayButton", main.transform, "PLAY", main.AddComponent<MainMenuUiPlayerPanelBehaviour>().PlayGame);
			Ui.Button("SettingsButton", main.transform, "SETTINGS", () => state.ChangeState(UiState.Settings, true));
			Ui.Button("DailyRewardButton", main.transform, "DAILY REWARD", () => state.ChangeState(UiState.DailyReward, true));
			Ui.Button("SkillsButton", main.transform, "SKILLS", () => state.ChangeState(UiState.PlayerInfo, true));

			var play = Ui.Node("PlayGame", c);
			Ui.Label("Title", play.transform, "PLAY");
			Ui.Button("BackButton", play.transform, "BACK", () => state.ChangeState(UiState.MainMenu, true));

			// HangarUi needs the canvas, the state and the vehicle, so it runs after all three
			// exist. Its result is the WeaponCustomization panel.
			var customization = HangarUi(c, main.transform, state, vehicle);
			var settingsPanel = SettingsPanel(c, state);
			var premium = PremiumPanel(c);
			// PremiumPanel must run first. The path "Pages/GoldPage" depends on the node names
			// "Pages" and "Gold" + "Page" there, and Transform.Find returns null on a mismatch.
			var packages = Packages(c, state, premium.transform.Find("Pages/GoldPage"));
			var daily = Ui.Node("DailyReward", c);
			Ui.Label("Title", daily.transform, "DAILY REWARD");
			var reward = daily.AddComponent<MainMenuUiDialyRewardBehaviour>();
			// The reset button gets no click handler here.
			reward.ResetButton = Ui.Button("ResetButton", daily.transform, null, null);
			var skills = SkillsPanel(c);

			// Only MainMenu is the main panel. TopBar, PlayGame and PremiumMenu show no additional
			// panels.
			menu.PanelsList = new List<MainMenuUiPanel>
			{
				new MainMenuUiPanel { PanelId = "MainMenu", Panel = main, MainPanel = true, AdditionPanels = new List<GameObject> { topBar } },
				new MainMenuUiPanel { PanelId = "TopBar", Panel = topBar, AdditionPanels = new List<GameObject>() },
				new MainMenuUiPanel { PanelId = "PlayGame", Panel = play, AdditionPanels = new List<GameObject>() },
				new MainMenuUiPanel { PanelId = "Settings", Panel = settingsPanel, AdditionPanels = new List<GameObject> { topBar } },
				new MainMenuUiPanel { PanelId = "PremiumMenu", Panel = premium, AdditionPanels = new List<GameObject>() },
				new MainMenuUiPanel { PanelId = "DailyReward", Panel = daily, AdditionPanels = new List<GameObject> { topBar } },
				new MainMenuUiPanel { PanelId = "PlayerInfo", Panel = skills, AdditionPanels = new List<GameObject> { topBar } },
				new MainMenuUiPanel { PanelId = "Packages", Panel = packages, AdditionPanels = new List<GameObject> { topBar } },
				new MainMenuUiPanel { PanelId = "WeaponCustomization", Panel = customization, AdditionPanels = new List<GameObject> { topBar } },
			};

			// The lobby panels are appended after the fixed ones.
			menu.PanelsList.AddRange(Lobby(c, state, play, topBar));
			var results = canvas.AddComponent<MainMenuUiRewardsChecker>();
			results._roundStatsRectTransform = (RectTransform)Ui.Node("RoundStats", c, false).transform;
			Ui.Label("Title", results._roundStatsRectTransform, "ROUND RESULTS");
			Chat(c);
			// The message box component is added before MainMenuUiExitFromMessageBox, so it
			// already exists when that component's Awake runs.
			MessageBox(canvas);
			canvas.AddComponent<MainMenuUiExitFromMessageBox>();
			var loading = canvas.AddComponent<MainMenuUiLoadingBoxBehaviour>();
			loading._loadingBox = Ui.Node("LoadingBox", c, false);
		}

		static GameObject SettingsPanel(Transform canvas, MainMenuUiState state)
		{
			var panel = Ui.Node("Settings", canvas);
			var p = panel.transform;
			var ui = panel.AddComponent<UIGameSettings>();
			// The handler names are strings, so renaming the receiving methods is not checked by
			// the compiler.
			ui.RenderSettings = Ui.Popup("RenderSettings", p, "OnGraphicsPresetChange", "High", "Medium", "Low");
			ui.PosetProcessSettings = Ui.Popup("PostProcessSettings", p, "OnPostFxPresetChange", "High", "Medium", "Low");
			ui.FxCheckBox = Ui.Checkbox("FxCheckBox", p, "ChangeFxState");
			ui.SoundCheckBox = Ui.Checkbox("SoundCheckBox", p, "ChangeSoundState");
			ui.MusicCheckBox = Ui.Checkbox("MusicCheckBox", p, "ChangeMusicState");
			ui.VoicesCheckBox = Ui.Checkbox("VoicesCheckBox", p, "ChangeVoiceState");
			ui.GunControlCheckBox = Ui.Checkbox("GunControlCheckBox", p, "ChangeGunControlState");
			ui.ShakeCheckBox = Ui.Checkbox("ShakeCheckBox", p, "ChangeShakeControlState");
			ui.IntroCheckBox = Ui.Checkbox("IntroCheckBox", p, "ChangeIntroState");
			ui.Save = Ui.Node("Save", p).AddComponent<UIButton>();
			// The message must match the receiving method's name exactly, spelling included.
			ui.Save.gameObject.AddComponent<ButtonDriver>()._message = "SaveOptrions";
			Ui.Label("Label", ui.Save.transform, "SAVE");

			// The toggle starts from the stored setting, and the listener writes every later
			// change back.
			var inverse = Ui.Toggle("InverseControls", p, null, ControlSetting.InverseControls);
			inverse.onValueChanged.AddListener(on => ControlSetting.InverseControls = on);

			var page = Ui.Node("Languages", p).AddComponent<InterfacePage>();
			Ui.Label("Title", page.transform, "LANGUAGE");
			page._gridTransform = (RectTransform)Ui.Node("Grid", page.transform).transform;
			foreach (var name in new[] { "Russian", "English", "German", "Spanish", "French" })
			{
				var item = Ui.Node(name, page._gridTransform).AddComponent<UiLanguageItem>();
				item._language = name;
				item._selectionMark = Ui.Node("Selected", item.transform);
				Ui.Label("Text", item.transform, null).text = name;
			}
			Ui.Button("BackButton", p, "BACK", () => state.ChangeState(UiState.MainMenu, true));
			return panel;
		}

		static GameObject PremiumPanel(Transform canvas)
		{
			var panel = Ui.Node("PremiumMenu", canvas);
			panel.AddComponent<MainMenuUiPremiumMenuBehaviour>();
			var tabPanel = panel.AddComponent<CaltaTix.Legion.UI.TabPanel>();
			var group = Ui.Node("Tabs", panel.transform).AddComponent<ToggleGroup>();
			var tabs = group.gameObject.AddComponent<CustomTabs>();
			var pages = Ui.Node("Pages", panel.transform);
			tabPanel._toggleGroup = group;
			tabPanel._pagesContainer = pages;
			foreach (var name in new[] { "Gold", "Credits" })
			{
				// The tabs share one ToggleGroup, and only Gold starts on.
				var toggle = Ui.Toggle(name + "Tab", group.transform, group, name == "Gold");
				var tab = toggle.gameObject.AddComponent<CustomTab>();
				tab._background = toggle.gameObject.AddComponent<Image>();
				tab._text = Ui.Label("Text", toggle.transform, null);
				tab._text.text = name;
				tabs._customTabs.Add(tab);
				// This produces "GoldPage" and "CreditsPage" under "Pages", and MainMenu finds the
				// gold page by that path.
				Ui.Label(name + "Page", pages.transform, null).text = name + " packs";
			}
			return panel;
		}

		static GameObject SkillsPanel(Transform canvas)
		{
			var panel = Ui.Node("PlayerInfo", canvas);
			var ui = panel.AddComponent<SkillUIBehaviour>();
			ui.SkillIcon = Ui.Node("SkillIcon", panel.transform).AddComponent<Image>();
			ui.SkillName = Ui.Label("SkillName", panel.transform, null);
			ui.SkillRank = Ui.Label("SkillRank", panel.transform, null);
			ui.SkillDescription = Ui.Label("SkillDescription", panel.transform, null);
			ui.IncreseButton = Ui.Button("IncreseButton", panel.transform, "UPGRADE", ui.IncreseSelectedSkill);
			var points = panel.AddComponent<SkillPointsUI>();
			points.SkillPointCountText = Ui.Label("SkillPoints", panel.transform, null);
			var list = Ui.Node("SkillList", panel.transform).AddComponent<SkillScrollRectUI>();
			ui.ScrollRects.Add(list);
			foreach (var id in new[] { "Experience", "Armor", "Gunnery" })
			{
				var item = Ui.Node(id, list.transform).AddComponent<SkillItemUI>();
				item.Id = id;
				item.SkillIcon = item.gameObject.AddComponent<Image>();
				item.Selected = Ui.Node("Selected", item.transform, false).AddComponent<Image>();
				item.gameObject.AddComponent<Button>().onClick.AddListener(item.Select);
				item.SkillLevelConroller = Ui.Node("Level", item.transform).AddComponent<SkillLevelUI>();
				// Levels run from 1 to MaxLevel inclusive. With MaxLevel 5 this makes Level1
				// through Level5, and with 0 it makes none.
				for (int i = 1; i <= SkillBase.MaxLevel; i++)
				{
					var rect = Ui.Node("Level" + i, item.SkillLevelConroller.transform);
					rect.AddComponent<Image>();
					item.SkillLevelConroller.Rects.Add((RectTransform)rect.transform);
				}
			}
			var dialog = Ui.Node("GetSkillPoints", panel.transform, false).AddComponent<BE.UISkillPointsGet>();
			dialog.Dialog = dialog.gameObject.AddComponent<Image>();
			Ui.Button("WatchAdButton", dialog.transform, null, dialog.ShowAds);
			Ui.Button("CancelButton", dialog.transform, "CANCEL", dialog.OnButtonCancel);
			// This button on the panel opens the points dialog. The dialog's own buttons handle
			// the ad and cancel.
			Ui.Button("GetPointsButton", panel.transform, null, dialog._Show);
			return panel;
		}

		static void Chat(Transform canvas)
		{
			var chat = Ui.Node("Chat", canvas).AddComponent<MainMenuUIChatWindow>();
			chat._animator = chat.gameObject.AddComponent<Animator>();
			chat._scrollView = (RectTransform)Ui.Node("Messages", chat.transform).transform;
			// The message template carries its Text component on the same GameObject.
			chat._messageReference = Ui.Node("MessageTemplate", chat.transform, false).AddComponent<MainMenuUiChatMessage>();
			chat._messageReference._messageText = chat._messageReference.gameObject.AddComponent<Text>();
			chat._InputField = Ui.Node("ChatInput", chat.transform).AddComponent<InputField>();
			chat._sendButtpn = Ui.Button("SendButton", chat.transform, "SEND", chat.OnSendChat);
			chat._scrollBar = Ui.Node("Scrollbar", chat.transform).AddComponent<Scrollbar>();
			chat._newMessageHighlight = Ui.Node("NewMessage", chat.transform, false).AddComponent<Image>();
		}

		static void MessageBox(GameObject canvas)
		{
			// The message box component is added to the canvas itself, while its window is a child
			// node.
			var box = canvas.AddComponent<MainMenuUiMessageBox>();
			box._window = Ui.Node("MessageBox", canvas.transform);
			box._title = Ui.Label("Title", box._window.transform, null);
			box._text = Ui.Label("Text", box._window.transform, null);
			box._okButton = Ui.Button("OkButton", box._window.transform, "OK", null);
			box._cancelButton = Ui.Button("CancelButton", box._window.transform, "CANCEL", null);
		}
	}
}
