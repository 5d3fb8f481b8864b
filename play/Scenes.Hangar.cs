using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UiState = MainMenuUiState.UserInterfaceState;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>
		/// First throws InvalidOperationException when no catalogue item has this exact name, so
		/// every id passed here must exist in Catalogue.Items.
		/// </summary>
		static GameObject CatalogueItem(string id) { return Catalogue.Items.First(i => i.name == id); }

		/// <summary>The hangar: the loadout and inventory, the hangar aircraft, and the customizer that equips it.</summary>
		static VehShip Hangar(Camera camera, BB_Customizer customizer)
		{
			// The loadout data is created before the inventory, game mode and hangar components.
			// Unity runs Awake inside AddComponent, so any of those that looks up the loadout in
			// Awake finds it already in place.
			Lodout();
			// Start items are added after AddComponent has already run Awake, so the inventory
			// sees them from Start onward, not in Awake.
			new GameObject("Inventory").AddComponent<BlackBirdPlayerInventory>()._startItems.AddRange(Catalogue.StartItems);
			new GameObject("GameMode").AddComponent<GameMode>();

			var look = camera.gameObject.AddComponent<BB_LodoutCamera>();
			look.SwitchSound = new AudioClip { name = "Switch", length = 0.3f };
			// Each name must match a public field of BB_LodoutCamera exactly. GetField returns
			// null for a missing name, and SetValue then throws. Each field gets its own new root
			// GameObject's transform.
			foreach (var field in new[] { "LDCenterTf", "LDCameraStdTf", "LDCameraMssTf", "LDCameraMssLook", "LDCameraGunsTf", "LDCameraGunsLook", "LDCameraDecalsTf", "LDCameraDecalsLook" })
				typeof(BB_LodoutCamera).GetField(field).SetValue(look, new GameObject(field).transform);

			var aircraft = new GameObject("HangarAircraft");
			// The collider is added before VehShip, so it already exists when VehShip's Awake
			// runs.
			aircraft.AddComponent<BoxCollider>();
			var vehicle = aircraft.AddComponent<VehShip>();
			// This and the other fields below are set after AddComponent, so they hold their
			// assigned values from Start onward but not during Awake or OnEnable.
			vehicle.isHangar = true;
			vehicle.Aero = new GameObject("Aero");
			// With worldPositionStays false, Aero keeps a zero local pose under the aircraft
			// rather than its world pose.
			vehicle.Aero.transform.SetParent(aircraft.transform, false);
			vehicle.Aero.AddComponent<Animation>();
			// Each weapon array has one slot that stays null here.
			vehicle.PrimaryWeapons = new GameObject[1];
			vehicle.SecondaryWeapons = new GameObject[1];
			// The pilot lives on the same GameObject as the vehicle. Control is off because this
			// is the hangar copy.
			var pilot = aircraft.AddComponent<Player>();
			pilot.IsGlobalPlayer = true;
			pilot._enableControl = false;
			pilot.Vehicle = vehicle;
			aircraft.AddComponent<FireableObjects>().Vehicle = vehicle;

			customizer.isHangar = true;
			customizer.Vehicle = vehicle;
			var lastEquip = customizer.gameObject.AddComponent<BB_LastEquipBehaviour>();
			// One LastEquipItem per type, in this order: ship, primary gun, secondary gun,
			// ability, colour.
			lastEquip._lastEquip = new[] { ItemType.SHIP, ItemType.PRIMARYGUN, ItemType.SECONDARYGUN, ItemType.ABILITY, ItemType.COLOR }
				.Select(t => new LastEquipItem { Type = t }).ToList();
			// This vehicle is passed on to HangarUi.
			return vehicle;
		}

		/// <summary>The loadout data with the catalogue's start items equipped; the menu's copy is kept across scenes.</summary>
		static void Lodout()
		{
			var lodout = new GameObject("BB_LodoutData").AddComponent<BB_LodoutData>();
			// ToArray takes a snapshot, so catalogue items added later are not in lodout.Items.
			lodout.Items = Catalogue.Items.ToArray();
			// Each default below is looked up by name, and a missing id throws.
			lodout.Ship = CatalogueItem("item_c_ch");
			lodout.PrimaryWeapon = CatalogueItem("item_h_m201");
			lodout.SecondaryWeapon = CatalogueItem("item_h_atw");
			lodout.Ability = CatalogueItem("item_a_sr");
			lodout.ShipMaterial = CatalogueItem("item_h_clr_r");
			// The default camouflage is a 64×64 texture.
			lodout.DefaultCamouflage = new Camouflage { Texture = new Texture2D(64, 64) { name = "GreyCamo" } };
			// The repair kit is the only starting consumable.
			lodout.Consumables = new List<GameObject> { Catalogue.RepairKit };
		}

		/// <summary>The hangar's uGUI side on the main panel: the item list, characteristics, fuel, the shop and the camouflages.</summary>
		static GameObject HangarUi(Transform canvas, Transform main, MainMenuUiState state, VehShip vehicle)
		{
			// The touch controls are built here as well, and the returned handler is not kept.
			Controls(canvas);
			// The selector sits on the canvas, not on the main panel, so it is not a child of the
			// main menu panel.
			var selector = Ui.Node("Hangar", canvas).AddComponent<MainMenuUiItemSelector>();
			selector._itemName = Ui.Label("SelectedName", selector.transform, null);
			selector._shopPanel = Shop(selector.transform);

			var list = Ui.Node("AircraftList", main).AddComponent<MainMenuUiAircraftSliderMenu>();
			list._content = Ui.Node("Content", list.transform).transform;
			list._itemTemplate = Ui.Node("ItemTemplate", list.transform, false);
			list._itemTemplate.AddComponent<Button>();
			Ui.Label("Label", list._itemTemplate.transform, null);
			Ui.Node("Icon", list._itemTemplate.transform).AddComponent<Image>();
			Ui.Label("Lock", list._itemTemplate.transform, null).text = "locked";
			Ui.Label("Selected", list._itemTemplate.transform, null).text = "equipped";

			var stats = Ui.Node("Characteristics", main).AddComponent<MainMenuUiAircraftCharacteristics>();
			stats._shipNameText = Ui.Label("ShipName", stats.transform, null);
			stats._shipIcon = Ui.Node("ShipIcon", stats.transform).AddComponent<Image>();
			// Unity's Slider clamps to [minValue, maxValue], with minValue 0 by default. A speed
			// of 3500 shows a full bar, and 1500 shows half.
			stats.SpeedSlider = StatSlider("Speed", stats.transform, 3000);
			stats.ArmorSlider = StatSlider("Armor", stats.transform, 1000);
			stats.FirepowerSlider = StatSlider("Firepower", stats.transform, 100);

			var fuel = Ui.Node("Fuel", main).AddComponent<MainMenuUiAircraftFuel>();
			fuel._fuelBar = Ui.Node("FuelBar", fuel.transform).AddComponent<Image>();
			fuel._fuelText = Ui.Label("FuelText", fuel.transform, null);
			fuel._refuelButton = Ui.Button("RefuelButton", fuel.transform, "REFUEL", fuel.OnCallRefuelNow).gameObject;

			var customization = Ui.Node("WeaponCustomization", canvas);
			var c = customization.transform;
			var tabs = new[] { "Aircraft", "Guns", "Missiles", "Abilities" };
			for (int i = 0; i < tabs.Length; i++)
			{
				// The copy is needed because a C# for loop shares one i across iterations. Without
				// it every tab would call ChangeCategory(4). The categories are 0 to 3 in tab
				// order.
				int category = i;
				Ui.Button(tabs[i] + "Tab", list.transform, null, () => list.ChangeCategory(category));
			}
			var camos = Ui.Node("CamoList", c).AddComponent<MainMenuUIAircraftCamoCustomization>();
			// Only COLOR-class items get a camouflage entry, in catalogue order.
			foreach (var item in Catalogue.Items.Select(i => i.GetComponent<BB_Item>()).Where(i => i._itemClass == ItemClass.COLOR))
			{
				// Entry names come from the DB index, so two items with the same index would get
				// the same name.
				var camo = Ui.Node("Camo_" + item.GetDBidx(), camos.transform).AddComponent<MainMenuUiCamouflageItem>();
				camo._item = item;
				camo._icon = camo.gameObject.AddComponent<Image>();
				camo._name = Ui.Label("Name", camo.transform, null);
				camo.gameObject.AddComponent<Button>().onClick.AddListener(camo.Select);
			}
			Ui.Button("BackButton", c, "BACK", () => state.ChangeState(UiState.MainMenu, true));
			Ui.Button("CustomizeButton", main, "CUSTOMIZE", () => state.ChangeState(UiState.WeaponCustomization, true));
			Ui.Button("PackagesButton", main, null, () => state.ChangeState(UiState.Packages, true));
			// The returned object is registered as the WeaponCustomization panel.
			return customization;
		}

		/// <summary>The premium shop's goods, the packages panel, the special offer and the billing manager.</summary>
		static GameObject Packages(Transform canvas, MainMenuUiState state, Transform premiumGoldPage)
		{
			var premiumShop = new GameObject("PremiumShop").AddComponent<UOW_PremiumShop>();
			premiumShop._allItemList.Add(new PremiumShopItem { Name = "item_c_x1", RewardCategory = PremiumRewardCategory.Ships, RewardPrice = PremiumRewardPrice.ByAds });
			// The Name matches the "coins_pack_1" SKU registered with billing below.
			premiumShop._allItemList.Add(new PremiumShopItem { Name = "coins_pack_1", RewardCategory = PremiumRewardCategory.Currency, CurrencyType = CurrencyType.HARD, Count = 100, RewardPrice = PremiumRewardPrice.ByReal });
			premiumShop._packagesList.Add(new PremiumPackagesItem
			{
				Name = "StarterPack", Description = "The Felon and 200 gold", Currencies = new List<CurrencyCost> { new CurrencyCost { Type = CurrencyType.HARD, Cost = 200 } },
				Items = new List<BB_Item>(), Ships = new List<BB_Item> { CatalogueItem("item_c_pakfa").GetComponent<BB_Item>() },
			});
			var billing = new GameObject("BillingManager").AddComponent<BillingManager>();
			// Only missing SKUs are added, so building this scene again does not duplicate
			// products. Every entry gets a fixed "$1.99" price and uses its SKU as its title.
			foreach (var sku in new[] { "coins_pack_1", "product_1", "item_c_pakfa" })
				if (!AndroidInAppPurchaseManager.Client.Inventory.Products.Any(p => p.SKU == sku))
					AndroidInAppPurchaseManager.Client.Inventory.Products.Add(new GoogleProductTemplate { SKU = sku, Title = sku, LocalizedPrice = "$1.99" });
			// premiumGoldPage comes from a path lookup, so it is null if the premium panel's page
			// names change.
			Ui.Button("CoinsPackButton", premiumGoldPage, null, billing.OnPurchaseCoinsPack1ButtonTriggered);

			var panel = Ui.Node("Packages", canvas);
			var packages = panel.AddComponent<MainMenuUiPackagesBehaviour>();
			packages._packagesContainer = Ui.Node("List", panel.transform).transform;
			// "StarterPack" must equal the package Name above and the special offer's
			// _packageName. All three are plain strings the compiler does not check.
			Ui.Button("StarterPack", packages._packagesContainer, null, () => packages.BuyPackage("StarterPack"));
			Ui.Button("BackButton", panel.transform, "BACK", packages.ReturnBack);

			var offer = Ui.Node("SpecialOffer", canvas).AddComponent<MainMenuUiSpecialOfferBehaviour>();
			offer._packageName = "StarterPack";
			offer._window = Ui.Node("Window", offer.transform);
			offer._nameText = Ui.Label("Name", offer._window.transform, null);
			offer._descriptionText = Ui.Label("Description", offer._window.transform, null);
			offer._discountText = Ui.Label("Discount", offer._window.transform, null);
			Ui.Button("OfferBuyButton", offer._window.transform, null, offer.Buy);
			Ui.Button("OfferCloseButton", offer._window.transform, null, offer.CloseWindow);
			return panel;
		}

		/// <summary>The touch controls: the movement and aiming sticks and the afterburner and landing buttons.</summary>
		static InputHandler Controls(Transform canvas)
		{
			var input = Ui.Node("Controls", canvas).AddComponent<InputHandler>();
			// "_left" and "_right" are also the names of InputHandler's private fields set by
			// reflection below. A rename makes GetField return null, and SetValue then throws.
			foreach (var side in new[] { "_left", "_right" })
			{
				var stick = Ui.Node(side == "_left" ? "MoveStick" : "AimStick", input.transform).AddComponent<StickControl>();
				stick._stick = Ui.Node("Stick", stick.transform);
				stick._socle = Ui.Node("Socle", stick.transform);
				stick._sensivity = Vector2.one;
				// Travel is relative to screen height: on a 1080-pixel screen the stick moves
				// about 130 pixels (1080 × 0.12).
				stick._screenHeightRelativeMaxTravel = 0.12f;
				// An explicit cast, which throws if the node has no RectTransform.
				var area = (RectTransform)stick.transform;
				// The move stick takes the left half of the screen and the aim stick the right
				// half, both at full height.
				area.anchorMin = new Vector2(side == "_left" ? 0f : 0.5f, 0f);
				area.anchorMax = new Vector2(side == "_left" ? 0.5f : 1f, 1f);
				typeof(InputHandler).GetField(side, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(input, stick);
			}
			// Index 0 and index 1 select the two afterburner states.
			input.ForsageStateButton1 = Ui.Button("ForsageButton1", input.transform, null, () => input.OnChangeForsageSpeed(0));
			input.ForsageStateButton2 = Ui.Button("ForsageButton2", input.transform, null, () => input.OnChangeForsageSpeed(1));
			Ui.Button("MissilesButton", input.transform, null, input.OnMissilesFire);
			Ui.Button("FlaresButton", input.transform, null, input.OnFlaresFire);
			Ui.Button("BackupButton", input.transform, null, input.OnBackupFire);
			input.PressTolandingButton = Ui.Button("LandingButton", input.transform, null, input.OnLandingPressed);
			input.Sensivity = 1f;
			return input;
		}

		static UiSlider StatSlider(string name, Transform parent, float max)
		{
			var slider = Ui.Node(name, parent).AddComponent<UiSlider>();
			// The Slider shares the GameObject with UiSlider.
			slider._slider = slider.gameObject.AddComponent<Slider>();
			slider._slider.maxValue = max;
			slider._valueText = Ui.Label("Value", slider.transform, null);
			return slider;
		}

		/// <summary>The hangar shop, shown while the selected item is not owned.</summary>
		static GameObject Shop(Transform parent)
		{
			// The returned object becomes the selector's shop panel.
			var shop = Ui.Node("Shop", parent, false).AddComponent<MainMenuUiShopBehaviour>();
			var level = Ui.Node("RequiredLevel", shop.transform).AddComponent<MainMenuUiShopRequiredLevel>();
			level._levelText = Ui.Label("Level", level.transform, null);
			level._lockMark = Ui.Node("LockMark", level.transform);
			shop._requairedLevel = level;
			// There is one price button per currency, HARD first and then REAL.
			shop._PriceButtons = new List<MainMenuUiShopPriceButton>
			{
				PriceButton("BuyGoldButton", shop.transform, CurrencyType.HARD, shop.BuyOnGold),
				PriceButton("BuyRealButton", shop.transform, CurrencyType.REAL, shop.BuyOnReal),
			};
			// The buy effect is a sibling of the shop, not a child, so deactivating the shop does
			// not deactivate the effect.
			var effect = Ui.Node("BuyEffect", parent, false).AddComponent<MainMenuUiBuyEffect>();
			effect._animator = effect.gameObject.AddComponent<Animator>();
			effect._itemName = Ui.Label("Name", effect.transform, null);
			effect._icon = Ui.Node("Icon", effect.transform).AddComponent<Image>();
			shop._buyEffect = effect;
			return shop.gameObject;
		}

		static MainMenuUiShopPriceButton PriceButton(string name, Transform parent, CurrencyType type, UnityEngine.Events.UnityAction onClick)
		{
			var button = Ui.Button(name, parent, null, onClick);
			// The Button and its price component share one GameObject. The click handler is the
			// one given to Ui.Button.
			var price = button.gameObject.AddComponent<MainMenuUiShopPriceButton>();
			price._curencyType = type;
			price._buyButton = button;
			price._costText = Ui.Label("Cost", button.transform, null);
			return price;
		}
	}
}
