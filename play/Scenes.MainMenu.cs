using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UiState = MainMenuUiState.UserInterfaceState;

namespace Play
{
	public static partial class Scenes
	{
		static void MainMenu()
		{
			var camera = MainCamera();
			camera.AddComponent<AntialiasingAsPostEffect>();
			camera.AddComponent<SunShafts>();
			camera.AddComponent<ContrastStretchEffect>();
			camera.AddComponent<Vignetting>();
			camera.AddComponent<Tonemapping>();
			camera.AddComponent<BloomAndLensFlares>();
			camera.AddComponent<DepthOfFieldScatter>().enabled = false;
			camera.AddComponent<Easyflow>();

			var settings = new GameObject("Settings");
			settings.AddComponent<BB_Settings>().GraphicsPresetsLabel = new[] { "High", "Medium", "Low" };
			var audio = settings.AddComponent<BB_AudioSys>();
			audio._soundTrackEnable = true;
			audio._soundTrack = new[] { new AudioClip { name = "MenuTheme", length = 90f } };
			settings.AddComponent<MainMenuSettingsApplyer>().Settings = settings.AddComponent<bl_AllOptions>();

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

			var main = Ui.Node("MainMenu", c);
			Ui.Button("PlayButton", main.transform, "PLAY", () => state.ChangeState(UiState.PlayGame, true));
			Ui.Button("SettingsButton", main.transform, "SETTINGS", () => state.ChangeState(UiState.Settings, true));

			var play = Ui.Node("PlayGame", c);
			Ui.Label("Title", play.transform, "PLAY");
			Ui.Button("BackButton", play.transform, "BACK", () => state.ChangeState(UiState.MainMenu, true));

			var settingsPanel = SettingsPanel(c, state);
			var premium = PremiumPanel(c);

			menu.PanelsList = new List<MainMenuUiPanel>
			{
				new MainMenuUiPanel { PanelId = "MainMenu", Panel = main, MainPanel = true, AdditionPanels = new List<GameObject> { topBar } },
				new MainMenuUiPanel { PanelId = "TopBar", Panel = topBar, AdditionPanels = new List<GameObject>() },
				new MainMenuUiPanel { PanelId = "PlayGame", Panel = play, AdditionPanels = new List<GameObject>() },
				new MainMenuUiPanel { PanelId = "Settings", Panel = settingsPanel, AdditionPanels = new List<GameObject> { topBar } },
				new MainMenuUiPanel { PanelId = "PremiumMenu", Panel = premium, AdditionPanels = new List<GameObject>() },
			};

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
			ui.Save.gameObject.AddComponent<ButtonDriver>()._message = "SaveOptrions";
			Ui.Label("Label", ui.Save.transform, "SAVE");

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
				var toggle = Ui.Toggle(name + "Tab", group.transform, group, name == "Gold");
				var tab = toggle.gameObject.AddComponent<CustomTab>();
				tab._background = toggle.gameObject.AddComponent<Image>();
				tab._text = Ui.Label("Text", toggle.transform, null);
				tab._text.text = name;
				tabs._customTabs.Add(tab);
				Ui.Label(name + "Page", pages.transform, null).text = name + " packs";
			}
			return panel;
		}

		static void MessageBox(GameObject canvas)
		{
			var box = canvas.AddComponent<MainMenuUiMessageBox>();
			box._window = Ui.Node("MessageBox", canvas.transform);
			box._title = Ui.Label("Title", box._window.transform, null);
			box._text = Ui.Label("Text", box._window.transform, null);
			box._okButton = Ui.Button("OkButton", box._window.transform, "OK", null);
			box._cancelButton = Ui.Button("CancelButton", box._window.transform, "CANCEL", null);
		}
	}
}
