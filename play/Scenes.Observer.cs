using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>
		/// The spectator's cameras (two fixed views over the map and the camera that follows a player) with the
		/// ObserverBehaviour that switches them, and the HUD's spectator panel.
		/// </summary>
		static void Observers(Transform canvas, HudSystemController system)
		{
			// Two fixed views over the map; the kill camera below starts at the origin.
			foreach (var view in new[] { new Vector3(-300f, 500f, -800f), new Vector3(100f, 500f, 200f) })
				ObserverView("ObserverCamera", view).AddComponent<ObserverCamera>().ObserverType = ObserverCameraType.STANDART;
			ObserverView("KillCamera", Vector3.zero).AddComponent<ObserverKillCameraBehaviour>().ObserverType = ObserverCameraType.KILLCAMERA;
			var go = new GameObject("Observers");
			// Inactive until its lists and sound are set.
			go.SetActive(false);
			var observers = go.AddComponent<ObserverBehaviour>();
			// All camera lists start empty.
			observers.ObserverCams = new List<ObserverCamera>();
			observers.ObserverAnimationCameraList = new List<ObserverCamera>();
			observers.ObserverKillCamList = new List<ObserverCamera>();
			observers.SwitchSound = new AudioClip { name = "Switch", length = 0.5f };
			go.SetActive(true);

			var ui = Ui.Node("Observer", canvas, false).AddComponent<UiObserver>();
			ui._playerNameText = Ui.Label("PlayerName", ui.transform, null);
			ui._team = Ui.Label("Team", ui.transform, null);
			ui._teamA = Ui.Label("TeamA", ui.transform, null);
			ui._TeamB = Ui.Label("TeamB", ui.transform, null);
			ui._block = Ui.Label("Block", ui.transform, null);
			// The buttons call the UiObserver's methods directly, with no message target.
			Ui.Button("NextPlayerButton", ui.transform, null, ui.NextPlayer);
			Ui.Button("PrevPlayerButton", ui.transform, null, ui.PrevPlayer);
			Ui.Button("ChangeTeamButton", ui.transform, null, ui.ChangeToOtherTeam);
			Ui.Button("BlockButton", ui.transform, null, ui.ChangeBlock);
			// Hands the spectator panel to the HUD system.
			system._observer = ui;
		}

		static GameObject ObserverView(string name, Vector3 position)
		{
			var view = new GameObject(name);
			view.transform.position = position;
			view.AddComponent<Camera>();
			view.AddComponent<AudioListener>();
			return view;
		}

		/// <summary>The in-battle chat on its PhotonView (its messages go by RPC): the NGUI chat box, the uGUI chat and the plain one.</summary>
		static void BattleChat(Transform canvas)
		{
			var go = Ui.Node("BattleChat", canvas, false);
			go.AddComponent<PhotonView>();
			var box = go.AddComponent<UIChatbox>();
			box.ChatInput = Ui.Node("ChatInput", go.transform).AddComponent<UIInput>();
			box.ChatInput.label = Ui.Node("Label", box.ChatInput.transform).AddComponent<UILabel>();
			box.ChatGrid = Ui.Node("Messages", go.transform).AddComponent<UIGrid>();
			box.Slider = Ui.Node("Scroll", go.transform).AddComponent<UIScrollBar>();
			box.ChatEnabling = Ui.Node("PressK", go.transform).AddComponent<UILabel>();
			box.ChatEnabling.text = "K - chat";
			box.MessagePrefab = Engine.Prefab("ChatMessage").AddComponent<UIChatMessage>();
			// The message row's label sits on the same GameObject as the row.
			box.MessagePrefab.ChatMessage = box.MessagePrefab.gameObject.AddComponent<UILabel>();

			var chat = go.AddComponent<ChatBehaviour>();
			var window = (RectTransform)Ui.Node("ChatWindow", go.transform, false).transform;
			chat.ChatParts = new List<RectTransform> { window };
			chat.Hightlight = Ui.Node("NewMessage", go.transform, false);
			chat.scrollRect = window.gameObject.AddComponent<ScrollRect>();
			chat.Content = (RectTransform)Ui.Node("Content", window).transform;
			chat.MessageReference = Ui.Node("Line", window, false).AddComponent<ChatMessage>();
			chat.MessageReference.TextField = chat.MessageReference.gameObject.AddComponent<Text>();
			chat.Input = Ui.Node("ChatField", window).AddComponent<InputField>();
			// The listener drops the text it is given; OnInputCompleted is called without it.
			chat.Input.onEndEdit.AddListener(text => chat.OnInputCompleted());
			chat.ScrollBar = Ui.Node("ScrollBar", window).AddComponent<Scrollbar>();
			Ui.Button("ChatButton", go.transform, null, chat.ToogleChat);
			go.AddComponent<bBChatbox>();
			go.SetActive(true);
		}
	}
}
