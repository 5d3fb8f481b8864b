using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test starts with a fresh PlayerPrefs file and fresh game-server data, as a first run of the game on a new
	/// machine (an Android device, the default platform).
	/// </summary>
	public abstract class PlayTest : IDisposable
	{
		readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");
		protected readonly string ServerData = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N") + ".json");

		protected PlayTest()
		{
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
			Environment.SetEnvironmentVariable("GAMESERVER_DATA", ServerData);
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
			Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", "device-1");
		}

		public void Dispose() { File.Delete(prefs); File.Delete(ServerData); }

		protected static string TextOf(string name) { return Play.Host.Find(name).GetComponent<UnityEngine.UI.Text>().text; }
		protected static bool Shown(string name) { return Play.Host.Find(name) != null; }

		/// <summary>From the main menu, a quick game of the Multiplayer panel (QuickDMButton, QuickTDMButton) until its aircraft flies.</summary>
		protected static Play.Host QuickGame(string button)
		{
			var host = Play.Host.Start("MainMenu");
			host.Execute("wait 0.5");
			host.Execute("click PlayButton");
			host.Execute("click MultiplayerButton");
			host.Execute("click " + button);
			host.Execute("wait 3");
			return host;
		}

		/// <summary>From the main menu, the create-game form of the custom games.</summary>
		protected static Play.Host CreateGameForm()
		{
			var host = Play.Host.Start("MainMenu");
			host.Execute("wait 0.5");
			host.Execute("click PlayButton");
			host.Execute("click MultiplayerButton");
			host.Execute("click CustomGamesButton");
			host.Execute("click CreateGameButton");
			return host;
		}

		/// <summary>Runs the game until the profile has come from the server; the web's social network may take several seconds.</summary>
		protected static void WaitForProfile(Play.Host host)
		{
			for (int i = 0; i < 120 && !(PhpVersionTest.I != null && PhpVersionTest.I.profile_loaded); i++) host.Execute("wait 0.5");
		}
	}
}
