using System;
using System.Collections.Generic;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MissionTests : PlayTest
	{
		/// <summary>
		/// Valid only while a GameMode with a player vehicle is running.
		/// </summary>
		static VehShip Aircraft { get { return GameMode.instance.GlobalPlayer.Vehicle; } }

		/// <summary>Puts the mouse where it turns the aircraft toward a point (pitching the other way with inverse controls).</summary>
		static void Steer(Host host, Vector3 point)
		{
			// The direction to the point in the aircraft's own axes: x right, y up, z forward.
			var local = Aircraft.transform.InverseTransformDirection((point - Aircraft.transform.position).normalized);
			// A point behind gets full deflection to its side, and Mathf.Sign gives 1 for 0, so
			// dead behind turns right. Otherwise the side is scaled by 1500 and clamped: local.x
			// 0.1 gives 150.
			float x = local.z < 0f ? Mathf.Sign(local.x) * 300f : Mathf.Clamp(local.x * 1500f, -300f, 300f);
			float y = Mathf.Clamp(local.y * (ControlSetting.InverseControls ? -1500f : 1500f), -300f, 300f);
			// 640,360 is the neutral spot used elsewhere. The clamps keep the mouse within 340 to
			// 940 across and 60 to 660 down.
			host.Execute("mouse " + (int)(640 + x) + " " + (int)(360 + y));
		}

		/// <summary>Turns the aircraft with the mouse toward a point until it is within the given distance.</summary>
		static void FlyTo(Host host, Vector3 point, float distance)
		{
			// At most 800 steps of 0.1 s, about 80 s, so an unreachable point ends the loop.
			// Callers assert the outcome.
			for (int i = 0; i < 800 && Vector3.Distance(Aircraft.transform.position, point) > distance; i++)
			{
				Steer(host, point);
				host.Execute("wait 0.1");
			}
			// Back to neutral so the aircraft stops turning.
			host.Execute("mouse 640 360");
		}

		/// <summary>
		/// Flies at the nearest enemy AI unit, firing the guns while the sight holds a target within 200, and turns away
		/// when closer than 50 until 150 away, until every enemy AI unit is dead.
		/// </summary>
		static void Hunt(Host host)
		{
			bool away = false;
			// 1200 steps of 0.1 s cap the hunt at about two minutes. Callers assert what follows.
			for (int i = 0; i < 1200; i++)
			{
				// Only ENEMY team objects that also carry an AritifitialInteligence count.
				var target = UnityEngine.Object.FindObjectsOfType<ArtifitialIntelegenceTeam>()
					.Where(t => t._currentTeam == AritifitialIntelegenceTeam.ENEMY && t.GetComponent<AritifitialInteligence>() != null)
					.OrderBy(t => Vector3.Distance(t.transform.position, Aircraft.transform.position)).FirstOrDefault();
				if (target == null) return;
				float distance = Vector3.Distance(target.transform.position, Aircraft.transform.position);
				// Turning away starts under 50 and lasts until 150. For example, at 120 it keeps
				// turning away, but only if it was already doing so.
				away = distance < 50f || away && distance < 150f;
				if (away) host.Execute("mouse 640 360");
				else Steer(host, target.transform.position);
				var sight = Aircraft.GetProximalToSightTarget();
				// Fires only while the sight holds a target and the enemy is under 200. Either
				// branch advances 0.1 s.
				host.Execute(sight != null && sight.Target != null && distance < 200f ? "key Mouse0 0.1" : "wait 0.1");
			}
		}

		static ArtifitialIntelegenceTeam TargetTeam(AritifitialInteligence ai)
		{
			// Null when there is no current target or its target object is gone.
			return ai.CurrentTarget == null || ai.CurrentTarget.Target == null ? null : ai.CurrentTarget.Target.GetComponent<ArtifitialIntelegenceTeam>();
		}

		static bool Hostile(AritifitialInteligence ai)
		{
			// Hostile only if the target has a team different from the AI's own.
			return TargetTeam(ai) != null && TargetTeam(ai)._currentTeam != ai.GetComponent<ArtifitialIntelegenceTeam>()._currentTeam;
		}

		[Fact]
		public void EachKindOfAiFindsAHostileTargetFiresTakesDamageDiesAndPaysItsReward()
		{
			var host = Host.Start("ArmyBattle");
			host.Execute("wait 1");
			// The Hull children are added before the kill, to check that dying also disables
			// colliders and renderers added later.
			var patrol = UnityEngine.Object.FindObjectOfType<VehicleAI>();
			var hull = new GameObject("Hull");
			hull.transform.parent = patrol.transform;
			hull.AddComponent<BoxCollider>();
			var hullMesh = new GameObject("HullMesh").AddComponent<MeshRenderer>();
			hullMesh.transform.parent = hull.transform;
			patrol.GetComponent<FireableObjects>().AddDamage(null, 1000f);
			host.Execute("wait 0.1");
			Assert.False(hull.GetComponent<BoxCollider>().enabled || hullMesh.enabled);
			bool groundAttacks = false, aircraftAttacks = false, turretFires = false, aircraftFires = false, patrolFires = false, groundChases = false, aircraftDies = false;
			var wallet = UnityEngine.Object.FindObjectOfType<CurrencyBehaviour>();
			// Heights of the NavMesh units are recorded so every step can check they never change.
			var heights = UnityEngine.Object.FindObjectsOfType<AritifitialInteligence>().Where(ai => ai.GetComponent<NavMeshAgent>() != null).ToDictionary(ai => ai, ai => ai.transform.position.y);
			var attacks = new HashSet<AritifitialInteligenceAssigment>();
			// Up to 300 steps of 0.2 s, ending early once every behaviour has been seen and some
			// reward has been paid.
			for (int i = 0; i < 300 && !(groundAttacks && aircraftAttacks && turretFires && aircraftFires && patrolFires && groundChases && aircraftDies && wallet.GetCurency(CurrencyType.SOFT).Value > 0); i++)
			{
				host.Execute("wait 0.2");
				// No AI may target a unit of its own team.
				Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AritifitialInteligence>(), ai => TargetTeam(ai) != null && !Hostile(ai));
				Assert.All(heights.Where(unit => unit.Key != null), unit => Assert.Equal(unit.Value, unit.Key.transform.position.y));
				// No target may appear twice in an AI's targetable list.
				Assert.All(UnityEngine.Object.FindObjectsOfType<AritifitialInteligence>(), ai => Assert.Equal(ai._targetiblesList.Count, ai._targetiblesList.Select(t => t.Target).Distinct().Count()));
				// Add returns false for an assignment already seen, so a chase counts only when
				// one attack assignment lasts across two steps.
				groundChases |= UnityEngine.Object.FindObjectsOfType<GroundUnitArtifitialIntelegence>().Any(g => g._currentAssigment is AritifitialInteligenceAssigmentAttackTarget && !attacks.Add(g._currentAssigment));
				groundAttacks |= UnityEngine.Object.FindObjectsOfType<GroundUnitArtifitialIntelegence>().Any(Hostile);
				// Fewer than two aircraft AIs means one has died.
				aircraftDies |= UnityEngine.Object.FindObjectsOfType<AircraftAritifitialInteligence>().Length < 2;
				aircraftAttacks |= UnityEngine.Object.FindObjectsOfType<AircraftAritifitialInteligence>().Any(Hostile);
				turretFires |= UnityEngine.Object.FindObjectsOfType<TurretAritifitialInteligence>().Any(t => t._weapon._openFire);
				aircraftFires |= UnityEngine.Object.FindObjectsOfType<AircraftAritifitialInteligence>().Any(a => a.GetComponent<VehShip>()._controlFirePrimary);
				patrolFires |= UnityEngine.Object.FindObjectOfType<VehicleAI>().GetComponentInChildren<VehWeapon>()._openFire;
			}
			Assert.True(groundAttacks && aircraftAttacks && turretFires && aircraftFires && patrolFires && groundChases && aircraftDies);
			// The count assumes six AI units at the start. Each death pays 50, so 3 dead give 150.
			int dead = 6 - UnityEngine.Object.FindObjectsOfType<AritifitialInteligence>().Length;
			Assert.InRange(dead, 1, 6);
			Assert.Equal(50 * dead, (int)wallet.GetCurency(CurrencyType.SOFT).Value);
		}

		[Fact]
		public void TheFirstRunsTutorialShowsItsStepsTicksTheTasksAndCompletes()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			var host = Host.Start(Scenes.First);
			// On a first run, Scenes.First must lead to Training with the take-off tutorial shown.
			host.Execute("wait 10");
			Assert.Equal("Training", Application.loadedLevelName);
			Assert.True(Shown("TutorialTakeOff"));
			host.Execute("click Tutorial");
			host.Execute("key W 1");
			host.Execute("wait 13");
			Assert.Equal("Move to NAV-POINTS", TextOf("Task(Clone)/Text"));
			host.Execute("click Tutorial");
			host.Execute("wait 15");
			Assert.Equal("Destroy all enemy ships", TextOf("Task(Clone)/Text"));
			host.Execute("click Tutorial");
			host.Execute("key Mouse0 10");
			Assert.Equal("Land your aircraft on flying fortress", TextOf("Task(Clone)/Text"));
			// Within 90 of the first landing point, C lands and the tutorial ends in MainMenu.
			FlyTo(host, UnityEngine.Object.FindObjectOfType<Mothership>().LandingWay[0].position, 90f);
			host.Execute("key C");
			Assert.False(Shown("Task(Clone)"));
			host.Execute("wait 8");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
	
		[Fact]
		public void TheArmyBattleCompletesOnlyByLandingAfterEveryEnemyIsDead()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			var host = Host.Start("ArmyBattle");
			host.Execute("wait 4");
			// The aircraft starts parented to the Mothership.
			Assert.Equal("Mothership", Aircraft.transform.parent.name);
			host.Execute("key W 1");
			host.Execute("wait 14");
			Assert.Equal("Help your ally army", TextOf("Task(Clone)/Text"));
			var landing = UnityEngine.Object.FindObjectOfType<Mothership>().LandingWay[0];
			FlyTo(host, landing.position, 90f);
			// Landing must be refused while enemies live.
			host.Execute("key C");
			Assert.False(Aircraft.GetLandingProcess());
			Hunt(host);
			host.Execute("wait 3");
			Assert.Equal("Land your aircraft on flying fortress", TextOf("Task(Clone)/Text"));
			FlyTo(host, landing.position, 90f);
			host.Execute("key C");
			Assert.True(Aircraft.GetLandingProcess());
			host.Execute("wait 8");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
	
		[Fact]
		public void SurvivalCountsDownThenSpawnsGrowingWavesAtAlternatingPointsAndCountsTheKills()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			var host = Host.Start("MainMenu");
			host.Execute("wait 0.5");
			host.Execute("click PlayButton");
			host.Execute("click SurvivalButton");
			host.Execute("wait 1");
			var radio = Host.Find("Radio");
			// The radio is toggled and a clip is voiced during the countdown, yet the speech stack
			// must be empty before the first wave.
			radio.SetActive(false);
			host.Execute("wait 0.5");
			radio.SetActive(true);
			UW_Speech.Voice(new AudioClip { name = "RadioCheck", length = 1f }, null);
			host.Execute("wait 1.5");
			Assert.StartsWith("下波攻击即将开始", TextOf("Survival/WaveText"));
			host.Execute("wait 3");
			Assert.Equal("Hold them off, pilot. Waves are coming in from the sea and the air.", TextOf("DialogPanel/Line"));
			Assert.Empty(UW_Speech.instance.SpeechStack);
			host.Execute("wait 2");
			Assert.Equal("第1波攻击已开始!", TextOf("Survival/WaveText"));
			var wave = UnityEngine.Object.FindObjectsOfType<AritifitialInteligence>();
			Assert.Equal("SurvivalBoat(Clone)", Assert.Single(wave).name);
			// Killing the single boat of wave 1 must start wave 2 within 4.5 s.
			wave[0].GetComponent<FireableObjects>().AddDamage(null, 1000f);
			host.Execute("wait 4.5");
			Assert.Equal("第2波攻击已开始!", TextOf("Survival/WaveText"));
			wave = UnityEngine.Object.FindObjectsOfType<AritifitialInteligence>();
			Assert.Equal(2, wave.Count(ai => ai.name == "SurvivalAircraft(Clone)"));
			// The two aircraft of wave 2 spawn more than 100 apart.
			Assert.True(Vector3.Distance(wave[0].transform.position, wave[1].transform.position) > 100f);
			// Statistic.Survival holds the one kill so far.
			Assert.Equal(1, PlayerPrefs.GetInt("Statistic.Survival"));
			Func<AritifitialInteligence, bool> onPlayer = ai => ai.CurrentTarget != null && ai.CurrentTarget.Target != null && ai.CurrentTarget.Target.gameObject == Aircraft.gameObject;
			// Waits up to 5 s for an attacker to target the player before hunting.
			for (int i = 0; i < 50 && !wave.Any(onPlayer); i++) host.Execute("wait 0.1");
			Assert.Contains(wave, ai => onPlayer(ai));
			Hunt(host);
			// Waits up to 8 s for wave 3.
			for (int i = 0; i < 80 && !(Shown("Survival/WaveText") && TextOf("Survival/WaveText") == "第3波攻击已开始!"); i++) host.Execute("wait 0.1");
			Assert.Equal("第3波攻击已开始!", TextOf("Survival/WaveText"));
		}
	
		[Fact]
		public void ScriptedMissionObjectivesRunInOrderWithTheirCinematicsThenTheNextMissionLoadsAndAFailureRestarts()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			Host host = null;
			// Restarts the menu up to 20 times until TutorialButton has loaded Mission1.
			for (int i = 0; i < 20 && Application.loadedLevelName != "Mission1"; i++)
			{
				host = Host.Start("MainMenu");
				host.Execute("wait 0.5");
				host.Execute("click PlayButton");
				host.Execute("click TutorialButton");
			}
			host.Execute("wait 1");
			Assert.True(BB_Cinematic.instance.InCinematic());
			Assert.False(Aircraft._enableControl);
			var navigator = Aircraft.GetComponentInChildren<VehicleNavigator>();
			Assert.True(navigator.isActivated);
			Assert.Equal("WayPoint", navigator.g.name);
			host.Execute("wait 5");
			Assert.False(BB_Cinematic.instance.InCinematic());
			Assert.True(Aircraft._enableControl);
			// Waits up to 60 s for the waypoint objective to pass. The next objective opens with
			// its own cinematic.
			for (int i = 0; i < 60 && BB_Mission.instance.GetCurrentObjective().name == "WayPoint"; i++) host.Execute("wait 1");
			Assert.Equal("Ship0", navigator.g.name);
			Assert.True(BB_Cinematic.instance.InCinematic());
			host.Execute("wait 6");
			host.Execute("key Mouse0 8");
			Assert.True(BB_Mission.instance.isMissionCompleted);
			Assert.False(BB_Cinematic.instance.InCinematic());
			host.Execute("wait 5");
			Assert.Equal("Mission2", Application.loadedLevelName);
			var mission = BB_Mission.instance;
			// A failure reloads Mission2 with a new BB_Mission instead of moving on.
			mission.SetFailed(true);
			host.Execute("wait 5");
			Assert.Equal("Mission2", Application.loadedLevelName);
			Assert.NotSame(mission, BB_Mission.instance);
		}
	}
}
