using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Play
{
	/// <summary>The game's prefabs and resources that the scenes and Resources.Load reach: a small catalogue.</summary>
	public static class Catalogue
	{
		/// <summary>
		/// Skills, rank icons, items, the repair kit and the player's aircraft are all built here,
		/// and the scenes and Resources.Load look them up by name afterwards.
		/// </summary>
		public static void Register()
		{
			// Each skill is stored under SkillSystem.SKILL_PATH plus its id, and its cost is the
			// third argument: Experience 1, Armor 2, Gunnery 3.
			Skill<SkillTowerExpirienceGenerator>("Experience", 1);
			Skill<SkillBase>("Armor", 2);
			Skill<SkillBase>("Gunnery", 3);
			// There is one icon per rank name, "RankIco/Rank0" through "RankIco/Rank20", so this
			// loop and Ranks() stay in step with RankNames.
			for (int i = 0; i < RankNames.Length; i++)
				Resources.Add("RankIco/Rank" + i, new Sprite { name = "Rank" + i });
			// Every first item of a class costs nothing, needs level 0 and has no offer, and those
			// are the ids listed in StartItems.
			Items = new List<GameObject>
			{
				Aircraft("item_c_ch", "Hornet", 2100, 350, 40, 0, 0, 0),
				Aircraft("item_c_xa", "Raptor", 2400, 400, 45, 3000, 0, 1, Cost(CurrencyType.HARD, 4), Cost(CurrencyType.LEVEL, 0)),
				Aircraft("item_c_su27", "Flanker", 2500, 450, 50, 0, 50, 3, Cost(CurrencyType.HARD, 6), Cost(CurrencyType.LEVEL, 3)),
				Aircraft("item_c_x1", "Phantom X", 2600, 500, 55, 0, 0, 2, Cost(CurrencyType.HARD, 8), Cost(CurrencyType.REAL, 1)),
				Aircraft("item_c_pakfa", "Felon", 2700, 550, 60, 0, 0, 4, Cost(CurrencyType.HARD, 10), Cost(CurrencyType.REAL, 1)),
				Weapon("item_h_m201", "M201 cannon", ItemClass.PRIMARYWEAPON, 10, 0, 0, 1),
				Weapon("item_h_gau16", "GAU-16 cannon", ItemClass.PRIMARYWEAPON, 20, 800, 0, 0, Cost(CurrencyType.HARD, 2)),
				Weapon("item_h_atw", "ATW missiles", ItemClass.SECONDARYWEAPON, 5, 0, 0, 1),
				Weapon("item_h_at1", "AT-1 missiles", ItemClass.SECONDARYWEAPON, 15, 0, 20, 0, Cost(CurrencyType.HARD, 3)),
				Ability("item_a_sr", "Shield", 0, 0),
				Ability("item_a_ik2", "Overdrive", 600, 1, Cost(CurrencyType.HARD, 2)),
				Camo("item_h_clr_r", "Red", 0, 0, 1),
				Camo("item_h_clr_b", "Blue", 300, 0, 0, Cost(CurrencyType.HARD, 1)),
				Camo("item_h_clr_camo1", "Woodland", 0, 10, 2, Cost(CurrencyType.HARD, 2), Cost(CurrencyType.LEVEL, 2)),
			};
			var kit = Engine.Prefab("item_rkit").AddComponent<Cons_Repair>();
			kit._abTimer = 10f;
			RepairKit = kit.gameObject;
			PlayerAircraft = Aircraft();
			// The aircraft is stored under its own name because Host.Join spawns the other
			// clients' aircraft by Catalogue.PlayerAircraft.name.
			Resources.Add(PlayerAircraft.name, PlayerAircraft);
		}

		/// <summary>The carrier of the player's aircraft in battle (bBPhotonGame's playerPrefab); the loadout's ship and weapons go under its Aero.</summary>
		public static GameObject PlayerAircraft { get; private set; }

		/// <summary>
		/// This builds the one aircraft carrier that every player spawns. The ship, weapons and
		/// camo chosen in the loadout are fitted under its Aero later.
		/// </summary>
		static GameObject Aircraft()
		{
			var go = Engine.Prefab("PlayerAircraft");
			var t = go.transform;
			go.AddComponent<BoxCollider>().size = new Vector3(10f, 4f, 12f);
			go.AddComponent<Rigidbody>().isKinematic = true;
			var view = go.AddComponent<PhotonView>();
			var vehicle = go.AddComponent<VehShip>();
			var pilot = go.AddComponent<Player>();
			pilot.Vehicle = vehicle;
			pilot._Team = 1;
			// The network player component is what the PhotonView syncs for this aircraft.
			view.observed = go.AddComponent<bBPhotonNetworkPlayer>();
			go.AddComponent<FireableObjects>().Vehicle = vehicle;
			var mark = go.AddComponent<Targetable>();
			mark._targetibleType = TargetibleType.ENEMY;
			mark._hudInfo.m_Target = t;
			var voice = go.AddComponent<AircraftVoiceComputer>();
			// Four voice clips, Voice0 to Voice3, each one second long.
			voice.VoicesReference = Enumerable.Range(0, 4).Select(i => new AircraftVoice { _voice = new AudioClip { name = "Voice" + i, length = 1f } }).ToList();
			vehicle._voiceComputer = voice;
			vehicle._alertDetector = go.AddComponent<AircraftAlertDetector>();

			vehicle.Aero = Aero(t);
			// There are four camera views, but only the first one is placed, 4 up and 20 behind.
			// The other three stay at the aircraft's origin.
			vehicle._cameraViewObject = Enumerable.Range(0, 4).Select(i => Ui.Node("CameraView" + i, t).transform).ToArray();
			vehicle._cameraViewObject[0].localPosition = new Vector3(0f, 4f, -20f);
			vehicle.Frontal = Ui.Node("Frontal", t);
			vehicle.Frontal.transform.localPosition = new Vector3(0f, 0f, 100f);
			vehicle.SpecFrontal = Ui.Node("SpecFrontal", t).transform;
			vehicle.KillRoot = Ui.Node("KillRoot", t);
			vehicle.CameraAnimarionRoot = Ui.Node("CameraAnimation", t).AddComponent<Animator>();
			var navigator = Ui.Node("Navigator", t).AddComponent<VehicleNavigator>();
			navigator.target = mark;
			Ui.Node("Arrow", navigator.transform).AddComponent<MeshRenderer>();
			// One slot each for the primary and the secondary weapon.
			vehicle.PrimaryWeapons = new GameObject[1];
			vehicle.SecondaryWeapons = new GameObject[1];
			vehicle._OverPowerSound = new[] { new AudioClip { name = "Engine", length = 2f }, new AudioClip { name = "Afterburner", length = 2f } };
			return go;
		}

		/// <summary>The body of an aircraft that its ship and weapons go under, with its roll animations.</summary>
		public static GameObject Aero(Transform aircraft)
		{
			var aero = Ui.Node("Aero", aircraft);
			aero.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
			var rolls = aero.AddComponent<Animation>();
			// Each roll clip is one second long and is added under the name the aircraft plays it
			// by.
			foreach (var roll in new[] { "RollLeft", "RollRight", "BackSide" }) rolls.AddClip(new AnimationClip { length = 1f }, roll);
			return aero;
		}

		/// <summary>
		/// Distance detonation follows guidance, so missiles get it and cannon shells never do.
		/// </summary>
		static GameObject Bullet(string name, float speed, float lifetime, bool guided)
		{
			var bullet = Engine.Prefab(name).AddComponent<WeapBullet>();
			bullet._bulletSpeed = speed;
			bullet._timeToLive = lifetime;
			bullet._bulletGuidance = guided;
			bullet._bulletDistanceDetonate = guided;
			// An unguided bullet keeps whatever guidance speed the component starts with.
			if (guided) bullet._bulletGuidanceSpeed = 3f;
			return bullet.gameObject;
		}

		/// <summary>Every item the hangar knows (BB_LodoutData.Items): aircraft, guns, missiles, abilities, camouflages.</summary>
		public static List<GameObject> Items { get; private set; }
		public static GameObject RepairKit { get; private set; }

		/// <summary>The items a new player owns.</summary>
		public static readonly string[] StartItems = { "item_c_ch", "item_h_m201", "item_h_atw", "item_a_sr", "item_h_clr_r" };

		static CurrencyCost Cost(CurrencyType type, int cost) { return new CurrencyCost { Type = type, Cost = cost }; }

		/// <summary>
		/// Item looks up every class here, so an ItemClass missing from this table throws
		/// KeyNotFoundException while Register runs.
		/// </summary>
		static readonly Dictionary<ItemClass, string> ClassNames = new Dictionary<ItemClass, string>
		{
			{ ItemClass.SHIP, "Ship" }, { ItemClass.PRIMARYWEAPON, "PrimaryWeapon" }, { ItemClass.SECONDARYWEAPON, "SecondaryWeapon" },
			{ ItemClass.ABILITY, "Ability" }, { ItemClass.COLOR, "Color" },
		};

		/// <summary>An item prefab: its BB_Item (database ids, prices in money and gold, level) and the hangar shop's offer.</summary>
		static BB_Item Item(string id, string name, ItemClass itemClass, int price, int priceGold, int level, CurrencyCost[] costs)
		{
			var item = Engine.Prefab(id).AddComponent<BB_Item>();
			item._itemClass = itemClass;
			item._class = ClassNames[itemClass];
			// The name and both database indices are all the id, so the database and the hangar
			// find an item by the same string. The description repeats the display name.
			item._name = id;
			item._displayName = name;
			item._description = name;
			item._icon = new Sprite { name = id };
			item._dBidx = item._dBsmx = id;
			item._price = price;
			item._priceGold = priceGold;
			item._reqLevel = level;
			// With no costs given the offer stays empty, as it does for the start items.
			item.gameObject.AddComponent<CurrencyOffer>()._costsList.AddRange(costs);
			return item;
		}

		/// <summary>
		/// The arguments run id, display name, top speed, hit points, firepower, price, gold price,
		/// required level, then any shop costs.
		/// </summary>
		static GameObject Aircraft(string id, string name, float speed, float hp, float firepower, int price, int priceGold, int level, params CurrencyCost[] costs)
		{
			var item = Item(id, name, ItemClass.SHIP, price, priceGold, level, costs);
			var go = item.gameObject;
			var body = Ui.Node("Body", go.transform);
			body.AddComponent<MeshRenderer>().material = new Material(Shader.Find(ShipCamo.WEAPON_SHADER_NAME)) { name = id + "Skin" };
			var pilon = Ui.Node("Pilon", go.transform);
			var ship = go.AddComponent<Ship>();
			ship._shipDisplayName = name;
			ship._shipIcon = item._icon;
			ship._shipMetricsSpeedMax = speed;
			ship.prop_hpMax = hp;
			ship.prop_firepower = firepower;
			ship.ShipRoot = body;
			// A single pilon point, taken from the Pilon node built above.
			ship.PilonsPoints = new List<ShipPilos> { new ShipPilos { Pilon = pilon.transform } };
			ship.Fuel = go.AddComponent<AircraftFuelBehaviour>();
			ship.Chassing = go.AddComponent<ShipChassing>();
			Wreckage(ship);
			go.AddComponent<ShipCamo>();
			go.AddComponent<AircraftFoldingWings>();
			var mods = go.AddComponent<BB_Modifications>();
			// Every params_ array below holds five entries, as many as the five prices the loop
			// builds.
			mods.params_names = new[] { "Armor", "Regeneration", "Afterburner", "Agility" };
			// Armor steps by 50 from the ship's own hp. For the Hornet at 350 that gives 350, 400,
			// 450, 500 and 550.
			mods.params_hp_dmg = new[] { hp, hp + 50, hp + 100, hp + 150, hp + 200 };
			mods.params_regen_dmg = new[] { 1f, 2f, 3f, 4f, 5f };
			mods.params_spd_ammo = new[] { 40f, 45f, 50f, 55f, 60f };
			mods.params_orient_ops = new[] { 20f, 22f, 24f, 26f, 28f };
			mods.params_prices = new BB_Modifications.PriceClass[5];
			// The prices are 50, 100, 150, 200 and 250 in the first element, with 0 in the second.
			for (int i = 0; i < 5; i++) mods.params_prices[i] = new BB_Modifications.PriceClass { elements = new[] { 50 * (i + 1), 0 } };
			return go;
		}

		/// <summary>The ship's damage model (smoke, sparks and a wing that breaks off) and the chunk it leaves where it dies.</summary>
		static void Wreckage(Ship ship)
		{
			var model = Ui.Node("DistructionModel", ship.transform).AddComponent<Distruction_Aircraft>();
			model.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			var wing = Ui.Node("Wing", model.transform);
			wing.AddComponent<Rigidbody>().isKinematic = true;
			model.SfxList = new[] { new BB_Distruction_Sfx { distr_Sfx = Engine.Prefab("Smoke"), distr_SfxBroke = Engine.Prefab("Sparks"), distr_Position = model.transform } };
			model.PxList = new[] { new BB_Distruction_Physical { distr_Chunk = wing, distr_SfxBroke = Engine.Prefab("Debris") } };
			ship.DistructionModel = model;
			// The chunk gets a mass of 100 and four named parts.
			var chunk = Engine.Prefab(ship.name + "Chunk").AddComponent<Chunk>();
			chunk.gameObject.AddComponent<Rigidbody>().mass = 100f;
			foreach (var part in new[] { "Fuselage", "LeftWing", "RightWing", "Tail" }) Ui.Node(part, chunk.transform);
			ship.Chunk = chunk.gameObject;
		}

		static GameObject Weapon(string id, string name, ItemClass itemClass, int firepower, int price, int priceGold, int level, params CurrencyCost[] costs)
		{
			var go = Item(id, name, itemClass, price, priceGold, level, costs).gameObject;
			var weapon = go.AddComponent<VehWeapon>();
			var muzzle = Ui.Node("Muzzle", go.transform).transform;
			muzzle.localPosition = new Vector3(0f, 0f, 12f);
			weapon.FirePoints = new[] { muzzle };
			if (itemClass == ItemClass.PRIMARYWEAPON)
			{
				// Cannon shells fly at 300 for 3 seconds, about 900 units. They reload in 0.1 s
				// and run on overheat instead of ammo.
				weapon.WeaponBullet = Bullet(id + "Bullet", 300f, 3f, false);
				weapon._reloadTimeMax = 0.1f;
				weapon._overheatUse = true;
			}
			if (itemClass == ItemClass.SECONDARYWEAPON)
			{
				// Missiles fly guided at 120 for 8 seconds, about 960 units. They hold 4 rounds
				// with a one-second reload, and each missile weapon gets its own pilon prefab
				// carrying one missile mesh.
				weapon.WeaponBullet = Bullet(id + "Missile", 120f, 8f, true);
				weapon._ammoUse = true;
				weapon._ammoMax = 4;
				weapon._reloadTimeMax = 1f;
				var pilon = Engine.Prefab(id + "Pilon").AddComponent<WeaponPilon>();
				pilon.WeapoonPilonProjectile.Add(new WeapoonPilonProjectile { Mesh = Ui.Node("Missile", pilon.transform).transform });
				weapon.Pilon = pilon.gameObject;
			}
			// Classes other than primary and secondary weapons reach this line with no bullet, but
			// they still get a Firepower field.
			go.AddComponent<CharactiristicsHolder>().Fields.Add(new CharactiristicsHolder.CharactiristicField { Id = "Firepower", Value = firepower });
			return go;
		}

		static GameObject Ability(string id, string name, int price, int level, params CurrencyCost[] costs)
		{
			// Abilities never have a gold price.
			var go = Item(id, name, ItemClass.ABILITY, price, 0, level, costs).gameObject;
			go.AddComponent<BB_Ability_Base>()._abName = name;
			return go;
		}

		static GameObject Camo(string id, string name, int price, int priceGold, int level, params CurrencyCost[] costs)
		{
			var go = Item(id, name, ItemClass.COLOR, price, priceGold, level, costs).gameObject;
			// The texture is named after the display name plus "Camo", for example "RedCamo", and
			// that is the name Host.Tree prints for a renderer's camo.
			go.AddComponent<ItemShipCamouflage>().Camouflage.Texture = new Texture2D(64, 64) { name = name + "Camo" };
			return go;
		}

		static readonly string[] RankNames =
		{
			"Recruit", "Cadet", "Pilot", "Pilot first class", "Sergeant", "Staff sergeant", "Master sergeant", "Warrant officer",
			"Ensign", "Second lieutenant", "Lieutenant", "Senior lieutenant", "Captain", "Major", "Lieutenant colonel", "Colonel",
			"Brigadier", "Major general", "Lieutenant general", "General", "Marshal",
		};

		/// <summary>BB_PlayerInfo's ranks: the kills each needs, rising.</summary>
		public static List<BB_Rank> Ranks()
		{
			var ranks = new List<BB_Rank>();
			for (int i = 0; i < RankNames.Length; i++)
				ranks.Add(new BB_Rank { rank = i, rank_desc = RankNames[i], rank_expiriences = i * i * 10 });
			return ranks;
		}

		static void Skill<T>(string id, int cost) where T : SkillBase
		{
			// For the id "Armor" the prefab is "SkillArmor" and the terms are "Skill/Armor" and
			// "Skill/Armor/Description".
			var skill = Engine.Prefab("Skill" + id).AddComponent<T>();
			skill._id = id;
			skill._cost = cost;
			skill._icon = new Sprite { name = id };
			skill._nameTerm = "Skill/" + id;
			skill._descriptionTerm = "Skill/" + id + "/Description";
			Resources.Add(SkillSystem.SKILL_PATH + id, skill.gameObject);
		}
	}
}
