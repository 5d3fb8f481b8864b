using System;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The online room of a battle map started directly, which other clients join through the server stand-in.</summary>
	public class SpectatorTests : PlayTest
	{
		[Fact]
		public void AfterADeathTheKillCameraNamesTheKillerUntilTheRespawnAndATournamentGameShowsItsScores()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			var host = Host.Start("Harbour");
			host.Execute("wait 3");
			host.Execute("join Rival");
			host.Execute("hit Rival 1000");
			host.Execute("wait 1");
			Assert.Equal("Rival", TextOf("KillCamera/KillerName"));
			Assert.NotEmpty(TextOf("KillLine(Clone)/Victim"));
			// Waits past the respawn, after which the kill camera must be hidden.
			host.Execute("wait 8");
			Assert.False(Shown("HudCanvas/KillCamera"));
			Assert.False(Shown("Tournament"));

			host = CreateGameForm();
			host.Execute("toggle CreateGame/Tournament on");
			host.Execute("click StartGameButton");
			host.Execute("wait 1");
			Assert.Equal("TEAM ALPHA - <color=white>0 </color>", TextOf("Tournament/TeamA"));
		}

		[Fact]
		public void ASpectatorCyclesThePlayersBothWaysMovesOneToTheOtherTeamCannotFireAndCountsTheTeamsScores()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			PlayerPrefs.SetString(PlayerName.PLAYER_NAME_PREFIX, "DemoSpectator");
			var host = Host.Start("Harbour");
			host.Execute("wait 3");
			host.Execute("join Rival 1");
			host.Execute("join Ghost 0");
			host.Execute("join Hawk 1");
			host.Execute("hit Rival 1000");
			host.Execute("wait 8");
			host.Execute("click ScoresButton");
			host.Execute("wait 0.5");
			host.Execute("click SpectatorButton");
			host.Execute("wait 0.5");
			var first = TextOf("Observer/PlayerName");
			host.Execute("click NextPlayerButton");
			var second = TextOf("Observer/PlayerName");
			host.Execute("click NextPlayerButton");
			// Rival, Ghost and Hawk joined, so two Next clicks must show three different players.
			Assert.Equal(3, new[] { first, second, TextOf("Observer/PlayerName") }.Distinct().Count());
			host.Execute("click PrevPlayerButton");
			// Prev has to step back to the player shown before the last Next.
			Assert.Equal(second, TextOf("Observer/PlayerName"));
			Assert.EndsWith("Team Bravo</color> 1", TextOf("Observer/TeamB"));
			// The room property has to agree with the Team Bravo count on screen.
			Assert.Equal(1, PhotonNetwork.room.customProperties["teamB"]);

			var team = TextOf("Observer/Team");
			host.Execute("click ChangeTeamButton");
			host.Execute("click OkButton");
			host.Execute("wait 0.5");
			Assert.NotEqual(team, TextOf("Observer/Team"));

			Assert.Contains("ВКЛЮЧЕН", TextOf("Observer/Block"));
			host.Execute("key Mouse0 1");
			// Mouse0 was pressed, yet no bullet may belong to the spectator's vehicle.
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<WeapBullet>(), b => b.Vehicle == GameMode.instance.GlobalPlayer.Vehicle);

			// Cleared before the second host starts, so that host runs without the LinuxPlayer
			// setting used above.
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
			host = Host.Start("Harbour");
			host.Execute("wait 3");
			host.Execute("join Rival 1");
			host.Execute("click ScoresButton");
			host.Execute("click SpectatorButton");
			host.Execute("wait 0.5");
			host.Execute("pinch 640 360 100 120");
			Assert.True(UnityEngine.Object.FindObjectOfType<ObserverKillCameraBehaviour>().distance < 10f);
			var log = new System.IO.StringWriter();
			var stdout = Console.Out;
			Console.SetOut(log);
			// Console.Out is restored in finally, so a throwing command cannot leave later output
			// going into this writer.
			try { host.Execute("leave Rival"); host.Execute("wait 0.5"); } finally { Console.SetOut(stdout); }
			Assert.DoesNotContain("Exception", log.ToString());
		}
	}
}
