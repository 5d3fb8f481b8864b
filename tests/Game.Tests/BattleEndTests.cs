using System;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BattleEndTests : PlayTest
	{

		/// <summary>
		/// The variable is never reset, so LinuxPlayer stays set for later tests in the same
		/// process.
		/// </summary>
		static Host Battle()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			return QuickGame("QuickDMButton");
		}

		[Fact]
		public void LeavingTheBattleShowsTheResultReturnsToTheMenuAndShowsTheRoundsRewards()
		{
			var host = Battle();
			host.Execute("key Mouse0 3");
			host.Execute("wait 1");
			host.Execute("click ExitButton");
			host.Execute("click OkButton");
			host.Execute("wait 1");
			Assert.Equal("Mission Completed", TextOf("WinStatus/Status"));
			host.Execute("wait 4");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.NotNull(Host.Find("RoundStats"));
			Assert.NotEqual("0", TextOf("Credits/Value"));

			// A fresh host is started from the menu instead of reusing the one that returned
			// there.
			host = Host.Start("MainMenu");
			host.Execute("wait 0.5");
			host.Execute("click PlayButton");
			// The hangar picks one of the tutorial levels at random: this seed picks Mission1.
			UnityEngine.Random.InitState(0);
			host.Execute("click TutorialButton");
			host.Execute("wait 1");
			Assert.Equal("Mission1", Application.loadedLevelName);
			host.Execute("click ExitButton");
			host.Execute("click OkButton");
			host.Execute("wait 4");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}

		[Fact]
		public void RunningOutOfFuelEndsTheBattle()
		{
			Environment.SetEnvironmentVariable("GAME_USE_FUEL", "1");
			try
			{
				var host = Battle();
				// With one unit of fuel the ship runs dry well within the six-second wait.
				UnityEngine.Object.FindObjectOfType<GameMode>().GlobalPlayer.Vehicle._ship.Fuel.CurrentFuel = 1;
				host.Execute("wait 6");
				Assert.Equal("Out of fuel", TextOf("WinStatus/OutOfFuel"));
				host.Execute("wait 4");
				Assert.Equal("MainMenu", Application.loadedLevelName);
			}
			finally { Environment.SetEnvironmentVariable("GAME_USE_FUEL", null); }
		}
	}
}
