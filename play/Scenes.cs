using UnityEngine;

namespace Play
{
	/// <summary>
	/// The scene set-ups that the engine's scene files would hold, in their plainest working form:
	/// the objects each scene needs, with the game's components and their inspector values.
	/// </summary>
	public static partial class Scenes
	{
		public const string First = "Preloader";

		public static void Register()
		{
			Catalogue.Register();
			Engine.RegisterScene("Preloader", Preloader);
			Engine.RegisterScene("MainMenu", MainMenu);
			Engine.RegisterScene("Training", Training);
			Engine.RegisterScene("ArmyBattle", ArmyBattle);
			Engine.RegisterScene("Mission1", () => ScriptedMission("Mission2", 1));
			Engine.RegisterScene("Mission2", () => ScriptedMission("MainMenu", 2));
			Engine.RegisterScene("BB_Preloader", BlackBirdPreloader);
			Engine.RegisterScene("cheater", () => MainCamera());
			Engine.RegisterScene("Login", LoginScreen);
			Engine.RegisterScene("Harbour", Battle);
			Engine.RegisterScene("Canyon", Battle);
			Engine.RegisterScene("Survival", Survival);
		}

		static GameObject MainCamera()
		{
			var go = new GameObject("Main Camera");
			go.tag = "MainCamera";
			go.AddComponent<Camera>();
			go.AddComponent<AudioListener>();
			return go;
		}

		static void Preloader()
		{
			MainCamera().AddComponent<CameraAspect>();
			var splash = new GameObject("Preloader").AddComponent<global::Preloader>();
			splash.newScene = "MainMenu";
			splash.trainingScene = "Training";
			new GameObject("AntiSpeedHack").AddComponent<AntiSpeedHack>();
		}

		static void BlackBirdPreloader()
		{
			MainCamera();
			new GameObject("BB_Preloader").AddComponent<BB_Preloader>();
		}
	}
}
