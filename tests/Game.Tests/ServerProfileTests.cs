using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ServerProfileTests : PlayTest
	{
		static string Label(string name) { return Host.Find(name).GetComponent<UILabel>().text; }

		static Host Menu(string device)
		{
			// The uid in the server file is offline_ followed by this device id.
			Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", device);
			var host = Host.Start("MainMenu");
			host.Execute("wait 0.2");
			return host;
		}

		void Players(params string[] players)
		{
			File.WriteAllText(ServerData, "{\"players\":[" + string.Join(",", players) + "],\"fleets\":[]}");
		}

		[Fact]
		public void TheProfileLoadsFromTheServerAndAFreeNicknameIsRegistered()
		{
			var host = Menu("device-1");
			Assert.True(ServerTiming.instance.isinitilized);
			// Server time is set on load, within a minute of now.
			Assert.True((DateTime.UtcNow - ServerTiming.instance.dateTime).TotalMinutes < 1);
			host.Execute("type NameInput Alice");
			host.Execute("click RegisterButton");
			// Registering a free name reloads Preloader.
			Assert.Equal("Preloader", Application.loadedLevelName);

			host = Menu("device-1");
			host.Execute("click ProfileButton");
			Assert.Equal("Alice", Label("Profile/UserName"));
			Assert.Equal("1000", Label("Profile/Money"));
			Assert.Equal("100", Label("Profile/Gold"));
			Assert.Equal("Recruit", Label("Profile/UserRankDesc"));

			host.Execute("click ChangeNameButton");
			host = Menu("device-1");
			host.Execute("click ProfileButton");
			// After ChangeNameButton, the next load shows an empty name.
			Assert.Equal("", Label("Profile/UserName"));
		}

		[Fact]
		public void ATakenOrEmptyNicknameIsRefused()
		{
			Players("{\"uid\":\"offline_device-2\",\"nick\":\"Alice\"}");
			var host = Menu("device-1");
			host.Execute("click RegisterButton");
			Assert.True(Shown("FailNoName"));
			// The taken check ignores case, so alice clashes with Alice.
			host.Execute("type NameInput alice");
			host.Execute("click RegisterButton");
			Assert.True(Shown("FailIdenty"));
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Equal("", Kostyl.profile_from_json.nick);
		}

		[Fact]
		public void TheLeaderboardListsEveryPlayerByFragsAndTheFleetPanelShowsTheNewFleet()
		{
			Players("{\"uid\":\"offline_device-2\",\"nick\":\"Bob\",\"frags\":50}", "{\"uid\":\"offline_device-3\",\"nick\":\"Eve\",\"frags\":5}",
				"{\"uid\":\"offline_device-1\",\"nick\":\"Me\",\"frags\":20}");
			var host = Menu("device-1");
			// A second pass after a restart checks that the list is rebuilt, not appended to.
			for (int run = 0; run < 2; run++)
			{
				host.Execute("click ProfileButton");
				host.Execute("click LeadersButton");
				var rows = UnityEngine.Object.FindObjectsOfType<UILeaderboardPlayer>().OrderBy(r => r.transform.GetSiblingIndex()).ToList();
				// Ordered by frags 50, 20 and 5, with the local player's row marked and placed
				// second.
				Assert.Equal(new[] { "Bob", "Me", "Eve" }, rows.Select(r => r.Name.text));
				Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => r.Place.text));
				Assert.True(rows[1].Me.activeSelf);
				Assert.Equal("2", Label("MyPlace"));
				if (run == 0) host = Menu("device-1");
			}

			host.Execute("click FleetButton");
			Assert.True(Shown("NoFleet") && !Shown("FleetPanel"));
			host.Execute("click CreateFleetButton");
			Assert.Equal("Test", Label("FleetPanel/FleetName"));

			host = Menu("device-1");
			// An unreachable base URL makes the leaderboard request fail. Exactly one failure line
			// shows it is not retried.
			PhpVersionTest.baseUrl = "127.0.0.1:1/";
			var log = new StringWriter();
			var stdout = Console.Out;
			Console.SetOut(log);
			// Output is restored in finally, so a failing click does not leave the console
			// captured.
			try { host.Execute("click ProfileButton"); host.Execute("wait 1"); } finally { Console.SetOut(stdout); }
			Assert.Single(log.ToString().Split('\n'), l => l.Trim() == "Failed: leads50.php");
		}

		[Fact]
		public void MoneyAtTheCapBansTheProfileAndTheClocksInStepNeverLoadTheCheaterScene()
		{
			// 999999 money is at the cap and must ban the profile on load.
			Players("{\"uid\":\"offline_device-1\",\"nick\":\"Rich\",\"money\":999999}");
			var host = Menu("device-1");
			Assert.True(PhpVersionTest.I.profile_banned);
			Assert.Contains("\"status_ban\": 1", File.ReadAllText(ServerData));
			host.Execute("wait 1");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			// The ban keeps MainMenu loaded, and more than 0.5 s since load shows no reload
			// happened.
			Assert.True(Time.timeSinceLevelLoad > 0.5f);

			host = Host.Start("Preloader");
			// With the clocks in step, 35 s from Preloader must never reach the cheater scene.
			host.Execute("wait 35");
			Assert.NotEqual("cheater", Application.loadedLevelName);
		}

		[Fact]
		public void OnTheWebTheSocialNetworkLoadsTheUserAndFriendsAndAGoldPackPaymentIsCancelled()
		{
			// WebGLPlayer loads the user through the social network. Its uid is odk_ followed by
			// the user id.
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "WebGLPlayer");
			var host = Menu("device-1");
			WaitForProfile(host);
			var user = SocialNetwork.Instance.CurrentUser;
			Assert.Equal("Anna", user.FirstName);
			Assert.Equal("odk_" + user.UserId, PhpVersionTest.I.uid);
			Assert.Equal(2, SocialNetwork.Friends.Count);

			host.Execute("click GoldPackButton");
			host.Execute("wait 0.2");
			// The cancelled payment leaves gold at 100 both in memory and in the server file.
			Assert.Equal(100, BB_PlayerInfo.instance.GetMoney(BB_PlayerInfo.BB_GOLDMONEYTYPE));
			Assert.Contains("\"gold\": 100", File.ReadAllText(ServerData));
		}
	}
}
