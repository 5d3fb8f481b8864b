using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>
		/// The survival level: a battle level whose GameMode runs the survival round (waves of enemy boats and aircraft
		/// entering at the water and air spawn points), the wave banner, the radio dialogue and the mothership to land on.
		/// </summary>
		static void Survival()
		{
			Transform canvas;
			var mode = Level(out canvas);
			var banner = Ui.Node("Survival", canvas, false).AddComponent<UiGameMode>();
			banner.SurvivalRoot = (RectTransform)banner.transform;
			banner.SurivalWaveText = Ui.Label("WaveText", banner.transform, null);
			banner.SurivalWaveText.gameObject.AddComponent<UiTypewriteEffect>().PlayOnStart = false;
			banner._WaveStartedClip = new AudioClip { name = "WaveStarted", length = 2f };
			banner.gameObject.SetActive(true);
			Dialogue(canvas);

			var points = new GameObject("SpawnPoints").AddComponent<SpawnPointSystem>();
			for (int i = 0; i < 6; i++)
			{
				var point = Ui.Node("SpawnPoint" + i, points.transform).AddComponent<SpawnPoint>();
				point.Type = i < 3 ? SpawnPointType.WATER : SpawnPointType.AIR;
				point.transform.position = new Vector3(i % 3 * 200f - 300f, i < 3 ? 280f : 400f, 300f);
				point.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			}

			mode.DefaulMode = RoundType.BB_SURVIVAL;
			var survival = mode.gameObject.AddComponent<GameModeSurvival>();
			survival.Enemies = new List<SurvivalEnemies>
			{
				new SurvivalEnemies { EnemyGameObject = Target(Engine.Prefab("SurvivalBoat"), Vector3.zero).gameObject, EnemyPower = 1 },
				new SurvivalEnemies { EnemyGameObject = AiAircraft(Engine.Prefab("SurvivalAircraft"), Vector3.zero, AritifitialIntelegenceTeam.ENEMY), EnemyPower = 2 },
			};
			Mothership(new Vector3(-100f, 280f, -380f));
			new GameObject("Mission").AddComponent<MissionSurvival>();
		}

		/// <summary>The radio: the dialogue lines and their speaker, the queues that play them and the panel that shows them.</summary>
		static void Dialogue(Transform canvas)
		{
			var lines = new GameObject("MissionDialogue").AddComponent<UOW_MissionDialogueBase>();
			lines.DialogueHeroes = new List<DialogueHero> { new DialogueHero { ID = "Commander", DisplayNameID = "Commander", Icon = new Sprite { name = "Commander" } } };
			lines.DialogueStack = new[] { "SurvivalDialog1", "MissileLaunch1", "TargetDestroy1" }.Select(id => new DialogueBaseStack
			{
				ID = id, HeroID = "Commander",
				Reference = new DialogueStackItem { SpeechClip = new AudioClip { name = id, length = 3f }, DescriptionID = id, MinimumMessageShowTime = 3f },
			}).ToList();

			var radio = new GameObject("Radio");
			radio.SetActive(false);
			var dialogue = radio.AddComponent<UW_Dialogue>();
			dialogue.SpeechStack = new List<DialogueStackItem>();
			typeof(UW_Dialogue).GetField("CurrentSpeech", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dialogue, new DialogueStackItem());
			var speech = radio.AddComponent<UW_Speech>();
			speech.SpeechStack = new List<SpeechStackItem>();
			typeof(UW_Speech).GetField("CurrentSpeech", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(speech, new SpeechStackItem());
			radio.SetActive(true);

			var panel = Ui.Node("Dialogue", canvas).AddComponent<UiDialogueBehaiour>();
			panel.DialogRootPanel = Ui.Node("DialogPanel", panel.transform, false);
			panel.DialogPanel = new DialogInterface
			{
				DialogLabel = Ui.Label("Line", panel.DialogRootPanel.transform, null),
				AuthorLabel = Ui.Label("Speaker", panel.DialogRootPanel.transform, null),
				Icon = Ui.Node("Icon", panel.DialogRootPanel.transform).AddComponent<Image>(),
				BlackSprite = Ui.Node("Black", panel.DialogRootPanel.transform).AddComponent<Image>(),
			};
		}
	}
}
