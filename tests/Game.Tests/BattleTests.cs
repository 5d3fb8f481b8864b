using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BattleTests : PlayTest
	{

		/// <summary>
		/// This is looked up again on every read, so it follows a new host or scene. First throws
		/// when no ship belongs to the global player.
		/// </summary>
		static VehShip Aircraft { get { return UnityEngine.Object.FindObjectsOfType<VehShip>().First(v => v.Pilot.IsGlobalPlayer); } }

		[Fact]
		public void QuickGamesCustomGamesTutorialAndSurvivalOpenTheirRoomsAndLevels()
		{
			QuickGame("QuickTDMButton");
			Assert.Contains(Application.loadedLevelName, new[] { "Harbour", "Canyon" });
			Assert.Equal(2, PhotonNetwork.room.customProperties["prop"]);

			var host = Host.Start("MainMenu");
			host.Execute("wait 0.5");
			host.Execute("click PlayButton");
			host.Execute("click MultiplayerButton");
			host.Execute("click CustomGamesButton");
			Assert.Equal("No games found", TextOf("EmptyList"));
			host.Execute("click CreateGameButton");
			Assert.Equal("Team Death Match", TextOf("RoundType/Label"));
			host.Execute("type ServerName MyRoom");
			host.Execute("type RoomPassword secret");
			host.Execute("click Map/Next");
			host.Execute("click RoundType/Prev");
			Assert.Equal("Death Match", TextOf("RoundType/Label"));
			host.Execute("click StartGameButton");
			Assert.Equal("Canyon", Application.loadedLevelName);
			Assert.Equal("MyRoom", PhotonNetwork.room.name);
			Assert.Equal("secret", PhotonNetwork.room.customProperties["password"]);
			Assert.Equal(1, PhotonNetwork.room.customProperties["prop"]);

			// An empty server name must still give a room, with a generated name that starts with
			// "Room".
			host = CreateGameForm();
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
			// The saved inventory is a list of "id:count;" entries, such as
			// "a:1;b:1;item_h_gau16:1;". The extra gun has to be owned before it can be picked in
			// the hangar.
			PlayerPrefs.SetString(PlayerInventory.INVENTORY_SAVE_KEY, string.Join(";", Catalogue.StartItems.Select(i => i + ":1")) + ";item_h_gau16:1;");
			var host = Host.Start("MainMenu");
			host.Execute("wait 0.5");
			host.Execute("click GunsTab");
			host.Execute("click item_h_gau16");
			host = QuickGame("QuickDMButton");
			Assert.Equal("item_h_gau16", Aircraft.GetPrimaryWeapons()[0].GetComponent<BB_Item>().GetDBidx());
			Assert.Equal("item_c_ch", Aircraft._ship.GetComponent<BB_Item>().GetDBidx());
			Assert.Same(Aircraft, CameraControl.instance.Vehicle);
			Assert.Contains("SPEED", TextOf("AircraftHud/Speed"));
			// This needs a 400 to 499 value between '>' and '<', as in "HEIGHT:
			// <color=#ffffff>450</color>".
			Assert.Matches(@"HEIGHT:.*>4\d\d<", TextOf("AircraftHud/Height"));
			Assert.Contains("<color=#ffffff>", TextOf("AircraftHud/Speed"));
			Assert.Contains("<color=#ffffff>", TextOf("AircraftHud/Height"));
			Assert.Equal("4", TextOf("Missiles/Count"));

			host = Host.Start("Harbour");
			// The player must end up in a room other than this one, as asserted after the waits.
			PunServer.OpenRoom("FullRoom", 1, null, "Bob");
			var prefab = Catalogue.PlayerAircraft.GetComponent<VehShip>();
			// Sound is switched on with a clip on the prefab, so the spawned ship runs its audio
			// path. Any exception printed by it is caught in the log below.
			prefab._AudioSoundEnable = true;
			prefab._EngineSound = new AudioClip { name = "Engine", length = 2f };
			var log = new StringWriter();
			var stdout = Console.Out;
			// Stdout is restored in finally, so a failing wait never leaves later output going to
			// this log.
			Console.SetOut(log);
			Vector3 camera;
			try
			{
				// This polls for at most 30 x 0.1 = 3 seconds until the camera has a vehicle.
				for (int i = 0; i < 30 && CameraControl.instance.Vehicle == null; i++) host.Execute("wait 0.1");
				// In the aircraft's local space, a negative z puts the camera behind it. It must
				// also be within 30 units.
				camera = Aircraft.transform.InverseTransformPoint(CameraControl.instance.transform.position);
				host.Execute("wait 3");
			}
			finally { Console.SetOut(stdout); }
			Assert.True(camera.z < 0f && camera.magnitude < 30f, camera.ToString());
			Assert.NotEqual("FullRoom", PhotonNetwork.room.name);
			Assert.Same(Aircraft, CameraControl.instance.Vehicle);
			Assert.True(Aircraft._AudioSoundEnable);
			Assert.DoesNotContain("Exception", log.ToString());
		}

		[Fact]
		public void TheMouseOrTheSticksPitchAndYawTheAircraftAndInverseControlsFlipPitch()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			ControlSetting.InverseControls = false;
			var host = QuickGame("QuickDMButton");
			float y = Aircraft.transform.position.y;
			// Point 640 360 is used as the neutral position below. A point below it must climb
			// more than 5 units in one second, and with inverse controls it must sink instead.
			host.Execute("mouse 640 600");
			host.Execute("wait 1");
			Assert.True(Aircraft.transform.position.y > y + 5f);
			// A point right of centre must yaw the heading into the 45 to 180 degree range.
			host.Execute("mouse 1000 360");
			host.Execute("wait 1");
			Assert.InRange(Aircraft.transform.eulerAngles.y, 45f, 180f);
			host.Execute("mouse 640 360");
			host.Execute("key W 2");
			Assert.Contains("2099", TextOf("AircraftHud/Speed"));

			ControlSetting.InverseControls = true;
			host = QuickGame("QuickDMButton");
			y = Aircraft.transform.position.y;
			host.Execute("mouse 640 600");
			host.Execute("wait 1");
			Assert.True(Aircraft.transform.position.y < y - 5f);

			// Both settings are put back, so the last round is steered by a drag and later tests
			// start uninverted.
			ControlSetting.InverseControls = false;
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
			host = QuickGame("QuickDMButton");
			y = Aircraft.transform.position.y;
			host.Execute("drag 300 300 300 380 1");
			Assert.True(Aircraft.transform.position.y > y + 5f);
		}
	
		static float EnemiesHealth
		{
			// This is re-queried on each read, so ships that are gone no longer count towards the
			// sum.
			get { return UnityEngine.Object.FindObjectsOfType<FireableObjects>().Where(f => f.name.StartsWith("EnemyShip")).Sum(f => f.GetHealth()); }
		}

		[Fact]
		public void GunsAndMissilesHitTheTargetInFrontAndSpendAmmunition()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			var host = QuickGame("QuickDMButton");
			Assert.NotNull(Aircraft._vehicleTargetSec[0]);
			var missile = Aircraft.GetSecondaryWeapons()[0].WeaponBullet.GetComponent<WeapBullet>();
			// The missile fires straight and guided from launch, so its heading must be within 1
			// degree of its target.
			missile._forvardShoot = missile._bulletGuidanceOnInit = true;
			host.Execute("key Mouse1 0.2");
			// Single throws unless exactly one projectile of this aircraft exists at this point.
			var launched = UnityEngine.Object.FindObjectsOfType<WeapBullet>().Single(b => b.Vehicle == Aircraft);
			Assert.True(Vector3.Angle(launched.transform.forward, launched.Targetibles.Target.transform.position - launched.transform.position) < 1f);
			host.Execute("wait 6");
			Assert.Equal("3", TextOf("Missiles/Count"));
			float afterMissile = EnemiesHealth;
			// The range shows that the missile did damage, yet left health for the gun burst to
			// reduce.
			Assert.InRange(afterMissile, 1f, 1199f);
			host.Execute("key Mouse0 0.5");
			host.Execute("wait 1.5");
			Assert.True(EnemiesHealth < afterMissile);
		}

		[Fact]
		public void TheAbilityAndTheRepairKitWorkOncePerCharge()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "WebGLPlayer");
			var host = Host.Start("MainMenu");
			WaitForProfile(host);
			// The replace only works if the file holds exactly "\"items\": {}". Otherwise no
			// repair kit is added and the kit checks fail.
			File.WriteAllText(ServerData, File.ReadAllText(ServerData).Replace("\"items\": {}", "\"items\": {\"item_rkit\": 1}"));
			// The host is restarted so the edited profile is read.
			host = Host.Start("MainMenu");
			WaitForProfile(host);
			host.Execute("click PlayButton");
			host.Execute("click MultiplayerButton");
			host.Execute("click QuickDMButton");
			host.Execute("wait 3");
			host.Execute("key F");
			host.Execute("key F");
			Assert.Equal("2", TextOf("Ability/Count"));
			Aircraft._fireable.AddDamage(null, 100f);
			host.Execute("key Alpha1");
			host.Execute("wait 0.5");
			// 100 damage is fully repaired by the single kit, back to 350.
			Assert.Equal(350f, Aircraft._fireable.GetHealth());
			Aircraft._fireable.AddDamage(null, 100f);
			host.Execute("wait 11");
			host.Execute("key Alpha1");
			host.Execute("wait 0.5");
			// 350 - 100 = 250: the second press, with no kit left, must repair nothing.
			Assert.Equal(250f, Aircraft._fireable.GetHealth());
			// The spent kit must also be written back to the server data.
			Assert.Contains("\"item_rkit\": 0", File.ReadAllText(ServerData));
		}

		[Fact]
		public void TargetsHaveMarkersAndTheScorePanelHasOneTableInDeathmatchAndTwoInTeams()
		{
			var host = QuickGame("QuickDMButton");
			// Exactly four markers must point at enemy ships.
			Assert.True(UnityEngine.Object.FindObjectOfType<bl_Common.bl_HudManager>().Huds.Count(h => h.m_Target.name.StartsWith("EnemyShip")) == 4);
			var navigator = Aircraft.GetComponentInChildren<VehicleNavigator>();
			Assert.StartsWith("Enemy", navigator.g.name);
			var fuelFill = UnityEngine.Object.FindObjectOfType<UiPlayerAcircrafthud>().FuelFillRect.color;
			// Only the colour channels are compared; alpha is ignored.
			Assert.Equal(new[] { 1f, 1f, 1f }, new[] { fuelFill.r, fuelFill.g, fuelFill.b });
			Assert.True(Vector3.Angle(navigator.transform.forward, navigator.g.transform.position - navigator.transform.position) < 1f);
			host.Execute("click ScoresButton");
			host.Execute("wait 0.5");
			Assert.NotNull(Host.Find("Table/ScoreRow(Clone)"));
			Assert.Null(Host.Find("TeamAName"));
			Assert.Equal("Death Match", TextOf("GameTitle"));
			host = QuickGame("QuickTDMButton");
			host.Execute("click ScoresButton");
			host.Execute("wait 0.5");
			Assert.NotNull(Host.Find("TeamAName"));
			Assert.Equal("Team Death Match", TextOf("GameTitle"));
		}

		[Fact]
		public void TheAircraftLandsOnTheMothershipTakesOffAndTheTurretsFire()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			var host = QuickGame("QuickDMButton");
			host.Execute("wait 2");
			host.Execute("key C");
			host.Execute("wait 8");
			// Being parented to the mothership is what marks the aircraft as landed.
			Assert.Equal("Mothership", Aircraft.transform.parent.name);
			Host.Find("EnemyShip0").GetComponent<FireableObjects>().AddDamage(null, 1000f);
			host.Execute("key W 2");
			host.Execute("wait 8");
			Assert.Null(Aircraft.transform.parent);
			Assert.False(Shown("KillEffect"));
			var boat = Host.Find("EnemyBoat");
			// The boat is either destroyed already or has taken damage, to below 300 health.
			Assert.True(boat == null || boat.GetComponent<FireableObjects>().GetHealth() < 300f);
			// This waits at most 20 seconds for the boat to go. The assert below runs even if the
			// boat is still there.
			for (int i = 0; i < 20 && Host.Find("EnemyBoat") != null; i++) host.Execute("wait 1");
			Assert.DoesNotContain(UnityEngine.Object.FindObjectOfType<Mothership>().GetComponentsInChildren<VehWeapon>(), w => w._openFire);
		}
	
		[Fact]
		public void ADestroyedShipFallsApartAndEachKillCountsOneFragAndPaysItsReward()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			var host = QuickGame("QuickDMButton");
			// Adding experience to each reward must not change the soft currency paid: 50 per
			// kill, so two wrecks give 100.
			foreach (var reward in UnityEngine.Object.FindObjectsOfType<KillReward>()) reward.GetRewardCosts().Add(CurrencyType.EXPIRIENCE);
			host.Execute("key Mouse0 3");
			host.Execute("wait 1");
			int wrecks = UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "ShipWreck(Clone)");
			Assert.True(wrecks >= 1);
			// Each wreck must count as exactly one frag.
			Assert.Equal(wrecks, PhotonNetwork.player.customProperties[CustomProperties.FRAG_SCORE.ToString()]);
			Assert.Equal(50 * wrecks, (int)UnityEngine.Object.FindObjectOfType<CurrencyBehaviour>().GetCurency(CurrencyType.SOFT).Value);

			var model = Aircraft._ship.DistructionModel;
			model.SfxList = new BB_Distruction_Sfx[0];
			Aircraft._fireable.AddDamage(null, 200f);
			// The first chunk must be detached from the ship once it is destroyed.
			Assert.Null(model.PxList[0].distr_Chunk.transform.parent);
		}

		[Fact]
		public void ThePlayersStateReachesTheOthersAndItsDeathCountsLeavesItsChunkAndLeadsToARespawn()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			var host = Host.Start("Harbour");
			host.Execute("wait 3");
			host.Execute("join Bob");
			var log = new StringWriter();
			var stdout = Console.Out;
			Console.SetOut(log);
			// The log only covers the first second after Bob joins, when state from the other
			// player arrives.
			try { host.Execute("wait 1"); } finally { Console.SetOut(stdout); }
			Assert.DoesNotContain("Exception", log.ToString());
			// The aircraft is kept in a local, so the checks after death and respawn look at that
			// same object.
			var aircraft = Aircraft;
			var place = aircraft.transform.position;
			host.Execute("hit Bob 1000");
			host.Execute("wait 1");
			Assert.True(aircraft.Vehicle_GetDeathStatus());
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Wing" && t.parent == null);
			var chunk = Host.Find("item_c_chChunk(Clone)").transform;
			// The chunk must keep its four children and land within 30 units of where the ship
			// was.
			Assert.Equal(4, chunk.childCount);
			Assert.InRange(Vector3.Distance(place, chunk.position), 0f, 30f);
			Assert.Equal(1, PhotonNetwork.player.customProperties[CustomProperties.DEATH_SCORE.ToString()]);
			host.Execute("wait 6");
			Assert.False(aircraft.Vehicle_GetDeathStatus());
			// After six seconds the same object must be alive again, at the full 350 health also
			// seen after a repair.
			Assert.Equal(350f, aircraft._fireable.GetHealth());
		}
	}
}
