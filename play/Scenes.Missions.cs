using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>
		/// The tutorial level: a battle level with the mothership to land on, the way points ahead of it, the warships
		/// beyond them, the tutorial panels and the task list.
		/// </summary>
		static void Training()
		{
			Transform canvas;
			Level(out canvas);
			var go = new GameObject("Mission");
			// Kept inactive while it is filled: Unity runs Awake and OnEnable only when the object
			// turns active, so the components see every field set.
			go.SetActive(false);
			var mission = go.AddComponent<MissionTraining>();
			mission._skat = Mothership(new Vector3(-100f, 280f, -380f));
			// The last point of the mothership's landing way is where the player lands; the return
			// way leads to its first point.
			mission._skatLandingPoint = mission._skat.LandingWay.Last();
			mission._way1 = Way("NavPoint", new Vector3(-100f, 290f, -100f), new Vector3(-100f, 290f, 150f));
			mission._returnWay = Way("ReturnPoint", mission._skat.LandingWay[0].position);
			// Two warships in a row on the flight line, at z 600 and 660.
			for (int i = 0; i < 2; i++)
				mission._trainingWarship.Add(Target(new GameObject("Warship" + i), new Vector3(-100f, 290f, 600f + i * 60f)));
			mission._tutrorial = Ui.Node("Tutorial", canvas, false).AddComponent<UiTurotial>();
			mission._tutrorial._tutorialPanel = new[] { "TutorialTakeOff", "TutorialNavPoints", "TutorialWarships" }
				.Select(term => (RectTransform)Ui.Label(term, mission._tutrorial.transform, term).transform).ToList();
			// All tutorial panels start hidden; their list order follows the term array.
			mission._tutrorial._tutorialPanel.ForEach(panel => panel.gameObject.SetActive(false));
			mission._uiTaskList = TaskList(canvas);
			// Turned on last, so the mission wakes with the task list already set.
			go.SetActive(true);
		}

		/// <summary>
		/// The army battle: the player starts on the mothership; an enemy and an allied army of each kind of AI (aircraft,
		/// boats, ground units with their turrets, a patrol vehicle with its turret) fight ahead of it.
		/// </summary>
		static void ArmyBattle()
		{
			Transform canvas;
			var scene = Level(out canvas).GetComponent<SceneBehaviour>();
			scene.SceneSizes = new Vector3(600f, 10f, 600f);
			scene.SceneHeightError = 285f;
			var go = new GameObject("Mission");
			// Inactive until the task list is set, as in Training.
			go.SetActive(false);
			var mission = go.AddComponent<MissionArmyBattle>();
			mission._skat = Mothership(new Vector3(-100f, 280f, -380f));
			mission._skatLandingPoint = mission._skat.LandingWay.Last();
			mission._way1 = Way("NavPoint", new Vector3(-100f, 290f, -100f));
			mission._returnWay = Way("ReturnPoint", mission._skat.LandingWay[0].position);
			foreach (var team in new[] { AritifitialIntelegenceTeam.ENEMY, AritifitialIntelegenceTeam.ALLY })
			{
				// The enemy side stands 300 ahead of the allied side: the enemy boat ends at z
				// 400, the allied boat at z 100.
				float z = team == AritifitialIntelegenceTeam.ENEMY ? 300f : 0f;
				AiAircraft(new GameObject(team + "Aircraft"), new Vector3(100f, 320f, z), team);
				var boat = Target(new GameObject(team + "Boat"), new Vector3(-100f, 290f, z + 100f));
				boat.gameObject.AddComponent<Player>();
				// The team holder Army returns is not kept for the boat; the boat's turret list
				// gets the new turret.
				Army(boat, team, boat._turretList);
				var ground = Unit(team + "GroundUnit", new Vector3(-250f, 280f, z)).AddComponent<GroundUnitArtifitialIntelegence>();
				ground._movementType = AritifitialInteligenceMovementType.NAVMESH;
				ground._teamHolder = Army(ground, team, ground._turretList);
				ground._rewardFromKill = Reward(ground.gameObject);
				ground._deathEffect = Wreck;
			}
			// One patrol only, always on the enemy side, apart from the loop.
			var patrol = Unit("EnemyPatrol", new Vector3(50f, 260f, -200f)).AddComponent<VehicleAI>();
			patrol._forwardSpeed = 20f;
			patrol.MothershipWeapons = new List<VehicleAI.MothershipTurret> { new VehicleAI.MothershipTurret { Weapon = CatalogueItem("item_h_m201"), WeaponClass = MothershipTurretClass.Standart } };
			patrol.MothershipWeapons[0].TurretPlace = Ui.Node("Turret", patrol.transform).transform;
			// The gun hangs under the turret place, so it moves with it.
			patrol.MothershipWeapons[0].TurretGun = Ui.Node("Gun", patrol.MothershipWeapons[0].TurretPlace).transform;
			patrol.gameObject.AddComponent<PhotonView>();
			patrol.gameObject.AddComponent<ArtifitialIntelegenceTeam>()._currentTeam = AritifitialIntelegenceTeam.ENEMY;
			mission._uiTaskList = TaskList(canvas);
			go.SetActive(true);
		}

		/// <summary>
		/// A scripted mission level: the player's aircraft placed in it, the intro cinematic (the camera's animation, a
		/// sequencer, a hidden helper), a mission timer, and the BB_Mission objectives: fly to the way point, then (after
		/// a cinematic) destroy the ships. The level named next loads when they are done.
		/// </summary>
		static void ScriptedMission(string next, int ships)
		{
			Transform canvas;
			Level(out canvas, false);
			// The intro clip lasts 5 seconds, the same as the cinematic's _cinemaTime, and is
			// named like its bb_CinematicName.
			Camera.main.gameObject.AddComponent<Animation>().AddClip(new AnimationClip { length = 5f }, "Intro");
			var player = Object.Instantiate(Catalogue.PlayerAircraft, new Vector3(-100f, 300f, -500f), Quaternion.identity);
			player.name = "PlayerAircraft";

			var go = new GameObject("Mission");
			// Inactive until every objective and helper is set.
			go.SetActive(false);
			var mission = go.AddComponent<BB_Mission>();
			mission._nextMission = next;
			mission._bB_Cinematic = go.AddComponent<BB_Cinematic>();
			mission._bB_Cinematic.bb_CinematicName = "Intro";
			mission._bB_Cinematic._cinemaTime = 5f;
			mission._bB_Cinematic._drawAuthors = false;
			// Needs a Hud already in the scene: FindObjectOfType returns null otherwise and
			// .gameObject throws.
			mission._bB_Cinematic._hudObject = Object.FindObjectOfType<Hud>().gameObject;
			// The player's aircraft must hold a VehicleNavigator on itself or below, else the next
			// line throws.
			var navigator = player.GetComponentInChildren<VehicleNavigator>();
			navigator.Mission = mission;
			var point = new GameObject("WayPoint").AddComponent<BB_Mission_MoveToPoint>();
			// 300 ahead of the player's start at z -500.
			point.transform.position = new Vector3(-100f, 300f, -200f);
			var targets = new GameObject("Ships").AddComponent<BB_Mission_DestroyObjects>();
			// Ships stand 30 apart from x -100: for 3 ships at -100, -70 and -40; 0 ships gives an
			// empty array.
			targets.killActors = Enumerable.Range(0, ships).Select(i => Target(new GameObject("Ship" + i), new Vector3(i * 30f - 100f, 300f, 200f)).gameObject).ToArray();
			// The array order is the objective order: first the way point, then the ships.
			mission.BB_MissionObjectives = new BB_MissionObjectiveBase[] { point, targets };
			foreach (var objective in mission.BB_MissionObjectives)
			{
				// Name and description are the GameObject's name, "WayPoint" or "Ships".
				objective.ObjectiveName = objective.name;
				objective.ObjectiveDesc = objective.name;
				// Only the ship objective plays the intro cinematic; the way point gets an empty
				// name.
				objective.CinematicName = objective == targets ? "Intro" : "";
				objective.Actor = player;
				objective.ActivateActors = new[] { navigator.gameObject };
				objective.DebugDrawTexture = new Texture2D(16, 16) { name = "Objective" };
				objective.delayTimer = 1f;
			}
			var helper = Ui.Node("CinematicHelper", go.transform);
			helper.AddComponent<Animation>().AddClip(new AnimationClip { length = 5f }, "Fly");
			Ui.Node("Body", helper.transform).AddComponent<MeshRenderer>();
			helper.AddComponent<BB_CinematicHelper>();
			go.AddComponent<BB_CinematicController>().ActorsHelpers = new[] { helper };
			go.AddComponent<CinematicBehaviour>()._sequencer = go.AddComponent<WellFired.USSequencer>();
			var timer = go.AddComponent<TimeController>();
			timer.StartOnPlay = true;
			// 300 seconds, five minutes for the mission.
			timer.DurationTime = 300f;
			timer.TickCallback = new List<GameObject>();
			timer.OnTimeExpired = new List<GameObject>();
			go.SetActive(true);
		}

		/// <summary>A unit with health, a collider and a marker.</summary>
		static GameObject Unit(string name, Vector3 position)
		{
			var unit = new GameObject(name);
			unit.transform.position = position;
			unit.AddComponent<BoxCollider>().size = new Vector3(12f, 6f, 16f);
			var health = unit.AddComponent<FireableObjects>();
			// The property and the field both start at 200 hit points.
			health.Health = health._health = 200f;
			var mark = unit.AddComponent<Targetable>();
			mark._targetibleType = TargetibleType.ENEMY;
			mark._hudInfo.m_Target = unit.transform;
			unit.AddComponent<NavMeshAgent>().speed = 10f;
			return unit;
		}

		/// <summary>Puts an AI unit in its army and gives it a gun turret.</summary>
		static ArtifitialIntelegenceTeam Army(AritifitialInteligence unit, AritifitialIntelegenceTeam team, List<TurretAritifitialInteligence> turrets)
		{
			var holder = unit.gameObject.AddComponent<ArtifitialIntelegenceTeam>();
			holder._currentTeam = team;
			var turret = Ui.Node("Turret", unit.transform).AddComponent<TurretAritifitialInteligence>();
			// The turret stands 5 above the unit and its fire point 12 ahead of the gun.
			turret.transform.localPosition = Vector3.up * 5f;
			turret._weapon = CatalogueItem("item_h_m201").GetComponent<VehWeapon>();
			turret._turretGun = Ui.Node("Gun", turret.transform).transform;
			turret._firePoint = new List<Transform> { Ui.Node("FirePoint", turret._turretGun).transform };
			turret._firePoint[0].localPosition = Vector3.forward * 12f;
			// The caller's list gets the turret; the team holder is returned.
			turrets.Add(turret);
			return holder;
		}

		/// <summary>The kill reward of an AI unit: credits for its killer.</summary>
		static KillReward Reward(GameObject unit)
		{
			var reward = unit.AddComponent<KillReward>();
			// _rewards is private, so it is set by reflection; if it is renamed, GetField returns
			// null and SetValue throws.
			typeof(KillReward).GetField("_rewards", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.SetValue(reward, new List<CurrencyType> { CurrencyType.SOFT });
			return reward;
		}

		/// <summary>An AI aircraft: the battle aircraft's carrier flown by AircraftAritifitialInteligence, with a gun and missiles.</summary>
		static GameObject AiAircraft(GameObject go, Vector3 position, AritifitialIntelegenceTeam team)
		{
			// Inactive while built, so the AI and vehicle components wake with every field set.
			go.SetActive(false);
			go.transform.position = position;
			go.AddComponent<BoxCollider>().size = new Vector3(10f, 4f, 12f);
			// Kinematic: physics does not move or push it; its position comes from code.
			go.AddComponent<Rigidbody>().isKinematic = true;
			go.AddComponent<PhotonView>();
			var vehicle = go.AddComponent<VehShip>();
			go.AddComponent<Player>().Vehicle = vehicle;
			go.AddComponent<FireableObjects>().Vehicle = vehicle;
			var mark = go.AddComponent<Targetable>();
			mark._hudInfo.m_Target = go.transform;
			vehicle.Aero = Catalogue.Aero(go.transform);
			// Both weapons are copies placed under the aero model, so they move with it.
			vehicle.PrimaryWeapons = new[] { (GameObject)Object.Instantiate(CatalogueItem("item_h_m201"), vehicle.Aero.transform) };
			vehicle.SecondaryWeapons = new[] { (GameObject)Object.Instantiate(CatalogueItem("item_h_atw"), vehicle.Aero.transform) };
			go.AddComponent<ArtifitialIntelegenceTeam>()._currentTeam = team;
			var ai = go.AddComponent<AircraftAritifitialInteligence>();
			ai._shipPrefab = CatalogueItem("item_c_ch");
			ai._rewardFromKill = Reward(go);
			ai._deathEffect = Wreck;
			go.SetActive(true);
			return go;
		}

		/// <summary>Way points to fly through in order, each with its HUD marker.</summary>
		static NavigationPointWay Way(string name, params Vector3[] points)
		{
			var way = new NavigationPointWay { _navigationPoints = points.Select((position, i) =>
			{
				// Points are named by index, as "NavPoint0", "NavPoint1"; the list keeps the order
				// given.
				var point = new GameObject(name + i);
				point.transform.position = position;
				var mark = point.AddComponent<Targetable>();
				mark._targetibleType = TargetibleType.BONUS;
				mark._hudInfo.m_Target = point.transform;
				mark._hudInfo.m_Text = "NAV";
				return point.AddComponent<NavigationPoint>();
			}).ToList() };
			return way;
		}

		/// <summary>The HUD's task list with its row prefab; shown by the mission.</summary>
		static UiPlayerTaskList TaskList(Transform canvas)
		{
			var list = Ui.Node("TaskList", canvas, false).AddComponent<UiPlayerTaskList>();
			list._rootOfTasks = (RectTransform)list.transform;
			list._ItemRectTransform = (RectTransform)Ui.Node("Tasks", list.transform).transform;
			// The task row is built inactive under the list.
			list._taskItam = Ui.Node("Task", list.transform, false).AddComponent<UiTaskItem>();
			list._taskItam._missionTaskText = Ui.Label("Text", list._taskItam.transform, null);
			list._taskItam._missionTaskIcon = Ui.Node("Icon", list._taskItam.transform).AddComponent<UnityEngine.UI.Image>();
			return list;
		}
	}
}
