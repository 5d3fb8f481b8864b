using System;
using System.Linq;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class BattleTests : PlayTest
	{
		static string TextOf(string name) { return Host.Find(name).GetComponent<Text>().text; }

		static Host Battle(string quickGame)
		{
			var host = Host.Start("MainMenu");
			host.Execute("wait 0.5");
			host.Execute("click PlayButton");
			host.Execute("click MultiplayerButton");
			host.Execute("click " + quickGame);
			host.Execute("wait 3");
			return host;
		}

		static VehShip Aircraft { get { return UnityEngine.Object.FindObjectsOfType<VehShip>().First(v => v.Pilot.IsGlobalPlayer); } }

		[Fact]
		public void QuickGamesCustomGamesTutorialAndSurvivalOpenTheirRoomsAndLevels()
		{
			Battle("QuickTDMButton");
			Assert.Contains(Application.loadedLevelName, new[] { "Harbour", "Canyon" });
			Assert.Equal(2, PhotonNetwork.room.customProperties["prop"]);

			var host = Host.Start("MainMenu");
			host.Execute("wait 0.5");
			host.Execute("click PlayButton");
			host.Execute("click MultiplayerButton");
			host.Execute("click CustomGamesButton");
			Assert.Equal("No games found", TextOf("EmptyList"));
			host.Execute("click CreateGameButton");
			host.Execute("type ServerName MyRoom");
			host.Execute("type RoomPassword secret");
			host.Execute("click Map/Next");
			host.Execute("click RoundType/Prev");
			host.Execute("click StartGameButton");
			Assert.Equal("Canyon", Application.loadedLevelName);
			Assert.Equal("MyRoom", PhotonNetwork.room.name);
			Assert.Equal("secret", PhotonNetwork.room.customProperties["password"]);
			Assert.Equal(1, PhotonNetwork.room.customProperties["prop"]);

			host = Host.Start("MainMenu");
			host.Execute("wait 0.5");
			host.Execute("click PlayButton");
			host.Execute("click MultiplayerButton");
			host.Execute("click CustomGamesButton");
			host.Execute("click CreateGameButton");
			host.Execute("type ServerName ");
			host.Execute("click StartGameButton");
			Assert.StartsWith("Room", PhotonNetwork.room.name);

			host = Host.Start("MainMenu");
			host.Execute("wait 0.5");
			host.Execute("click PlayButton");
			host.Execute("click SurvivalButton");
			Assert.Equal("Survival", Application.loadedLevelName);
			Assert.Equal(5, PhotonNetwork.room.customProperties["prop"]);
		}

		[Fact]
		public void ThePlayerSpawnsWithTheHangarLoadoutAndTheHudShowsSpeedHeightAndAmmunition()
		{
			PlayerPrefs.SetString(PlayerInventory.INVENTORY_SAVE_KEY, string.Join(";", Catalogue.StartItems.Select(i => i + ":1")) + ";item_h_gau16:1;");
			var host = Host.Start("MainMenu");
			host.Execute("wait 0.5");
			host.Execute("click GunsTab");
			host.Execute("click item_h_gau16");
			host = Battle("QuickDMButton");
			Assert.Equal("item_h_gau16", Aircraft.GetPrimaryWeapons()[0].GetComponent<BB_Item>().GetDBidx());
			Assert.Equal("item_c_ch", Aircraft._ship.GetComponent<BB_Item>().GetDBidx());
			Assert.Same(Aircraft, CameraControl.instance.Vehicle);
			Assert.Contains("SPEED", TextOf("AircraftHud/Speed"));
			Assert.Contains("420", TextOf("AircraftHud/Height"));
			Assert.Equal("4", TextOf("Missiles/Count"));
		}

		[Fact]
		public void TheMouseOrTheSticksPitchAndYawTheAircraftAndInverseControlsFlipPitch()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			ControlSetting.InverseControls = false;
			var host = Battle("QuickDMButton");
			float y = Aircraft.transform.position.y;
			host.Execute("mouse 640 600");
			host.Execute("wait 1");
			Assert.True(Aircraft.transform.position.y > y + 5f);
			host.Execute("mouse 1000 360");
			host.Execute("wait 1");
			Assert.InRange(Aircraft.transform.eulerAngles.y, 45f, 180f);
			host.Execute("mouse 640 360");
			host.Execute("key W 2");
			Assert.Contains("2099", TextOf("AircraftHud/Speed"));

			ControlSetting.InverseControls = true;
			host = Battle("QuickDMButton");
			y = Aircraft.transform.position.y;
			host.Execute("mouse 640 600");
			host.Execute("wait 1");
			Assert.True(Aircraft.transform.position.y < y - 5f);

			ControlSetting.InverseControls = false;
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
			host = Battle("QuickDMButton");
			y = Aircraft.transform.position.y;
			host.Execute("drag 300 300 300 380 1");
			Assert.True(Aircraft.transform.position.y > y + 5f);
		}
	}
}
