using System;
using System.IO;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class HangarTests : PlayTest
	{
		/// <summary>
		/// Reads the server file on every access, so each assert sees what the game saved last.
		/// </summary>
		string Server { get { return File.ReadAllText(ServerData); } }

		static Host Menu()
		{
			var host = Host.Start("MainMenu");
			host.Execute("wait 0.5");
			return host;
		}

		[Fact]
		public void ChosenWeaponsAreEquippedAndComeBackAndBattleNeedsOwnedItemsAndAFullTank()
		{
			var host = Menu();
			host.Execute("click GunsTab");
			host.Execute("click item_h_gau16");
			// Picking the weapon saves it and shows its firepower, yet battle refuses it because
			// it is not owned.
			Assert.Equal("65", TextOf("Firepower/Value"));
			Assert.Contains("item_h_gau16", Server);
			host.Execute("click PlayButton");
			Assert.Equal("该装备暂未解锁，请选择已拥有的战机", TextOf("MessageBox/Text"));

			// A fresh menu shows the same firepower, so the choice is restored from saved data.
			host = Menu();
			Assert.Equal("65", TextOf("Firepower/Value"));
			host.Execute("click GunsTab");
			host.Execute("click item_h_m201");

			// Fuel checks apply only while GAME_USE_FUEL is set. The finally clears it so later
			// tests start without it.
			PlayerPrefs.SetInt("FUELitem_c_ch", 40);
			Environment.SetEnvironmentVariable("GAME_USE_FUEL", "1");
			try
			{
				host = Menu();
				Assert.Equal("40%", TextOf("FuelText"));
				host.Execute("click PlayButton");
				Assert.Equal("燃料不足", TextOf("MessageBox/Text"));
				// The mission runs with fuel use off, so the tank must read a full 100 in flight.
				// The hangar must still show the saved 40%.
				host = Host.Start("Training");
				UnityEngine.Object.FindObjectOfType<MissionBase>()._missionUseFuel = false;
				host.Execute("wait 2");
				Assert.Equal(100, (int)GameMode.instance.GlobalPlayer.Vehicle._ship.Fuel.CurrentFuel);
				host.Execute("scene MainMenu");
				host.Execute("wait 0.5");
				Assert.Equal("40%", TextOf("FuelText"));
				host.Execute("click RefuelButton");
				// After RefuelButton and a switch to item_c_xa and back, item_c_ch must read full.
				host.Execute("click item_c_xa");
				host.Execute("click item_c_ch");
				Assert.Equal("100%", TextOf("FuelText"));
			}
			finally { Environment.SetEnvironmentVariable("GAME_USE_FUEL", null); }
		}

		[Fact]
		public void APickedCamouflagePaintsTheHangarAircraft()
		{
			var host = Menu();
			host.Execute("click CustomizeButton");
			host.Execute("click Camo_item_h_clr_b");
			var body = BB_Customizer.instance.Vehicle._ship.ShipRoot.GetComponent<MeshRenderer>();
			Assert.Equal("BlueCamo", body.material.GetTexture("_CamoTex").name);
			Assert.Equal("item_h_clr_b", BB_LodoutData.instance.GetMaterial().name);
			host.Execute("click Camo_item_h_clr_camo1");
			Assert.Equal("WoodlandCamo", body.material.GetTexture("_CamoTex").name);
		}

		[Fact]
		public void TheShopSellsForGoldAndRefusesTooLittleGoldATooLowLevelAndAMissingVideo()
		{
			// With 5 gold, item_c_su27 is refused for level 3. item_c_xa leaves 1 gold, so it
			// costs 4, and item_h_gau16 costs more than that 1.
			PlayerPrefs.SetInt("Currency.HARD", 5);
			var host = Menu();
			host.Execute("click item_c_su27");
			Assert.False(Host.Find("BuyGoldButton").GetComponent<Button>().interactable);
			Assert.Equal("3", TextOf("RequiredLevel/Level"));

			host.Execute("click item_c_xa");
			host.Execute("click BuyGoldButton");
			host.Execute("click OkButton");
			Assert.Equal("1", TextOf("Gold/Value"));
			Assert.True(UnityEngine.Object.FindObjectOfType<PlayerInventory>().HaveItem("item_c_xa"));

			host.Execute("click GunsTab");
			host.Execute("click item_h_gau16");
			host.Execute("click BuyGoldButton");
			// Too little gold opens the premium menu, and a real-money purchase there must not
			// grant the item.
			Assert.True(Shown("Canvas/PremiumMenu"));
			host.Execute("click BuyRealButton");
			Assert.False(UnityEngine.Object.FindObjectOfType<PlayerInventory>().HaveItem("item_h_gau16"));

			host = Menu();
			// The aircraft bought for gold stays selected after the menu reloads.
			Assert.True(Shown("item_c_xa/Selected"));
			host.Execute("click item_c_x1");
			Assert.Equal("8", TextOf("BuyGoldButton/Cost"));
			// Without a video the video counter stays 0 and the aircraft is not granted.
			host.Execute("click BuyRealButton");
			host.Execute("wait 0.1");
			Assert.Equal(0, PlayerPrefs.GetInt("zjzvideotimesplane", 0));
			Assert.False(UnityEngine.Object.FindObjectOfType<PlayerInventory>().HaveItem("item_c_x1"));

			// The gold label must not show the saved 1000 half a second after the reload, but must
			// show it three seconds later.
			PlayerPrefs.SetInt("Currency.HARD", 1000);
			host = Menu();
			host.Execute("wait 10");
			host.Execute("scene MainMenu");
			host.Execute("wait 0.5");
			Assert.NotEqual("1000", TextOf("Gold/Value"));
			host.Execute("wait 3");
			Assert.Equal("1000", TextOf("Gold/Value"));
		}

		[Fact]
		public void TheStoreBuysThroughTheServerPreviewsWithoutSavingAndUpgrades()
		{
			var host = Menu();
			host.Execute("click StorePrimaryWeaponTab");
			host.Execute("click StoreTable/StoreRow(Clone)0");
			host.Execute("click StoreBuy");
			host.Execute("click ConfirmMoneyBuy");
			Assert.False(Shown("StoreBuy"));
			Assert.Contains("\"money\": 200", Server);
			Assert.Equal(1, BB_PlayerInfo.instance.FindBuyedItem("item_h_gau16"));

			host.Execute("click StoreShipTab");
			host.Execute("click StoreTable/StoreRow(Clone)3");
			host.Execute("click StorePreview");
			Assert.Equal("Flanker", TextOf("Characteristics/ShipName"));
			// Previewing a ship must not save it, so the saved smx list still holds item_c_ch.
			Assert.Contains("\"smx\": \",item_c_ch,", Server);
			host.Execute("click StoreTable/StoreRow(Clone)1");
			host.Execute("click StoreParams");
			// An unowned ship shows no modify level and no upgrade level.
			Assert.Equal("", Host.Find("UICurretModifyLevel").GetComponent<UILabel>().text);
			Assert.False(Shown("UpgradeLevel1"));

			host = Menu();
			host.Execute("click StoreShipTab");
			host.Execute("click StoreTable/StoreRow(Clone)0");
			host.Execute("click StoreBuy");
			host.Execute("click ConfirmMoneyBuy");
			host.Execute("click StoreShipTab");
			host.Execute("click StoreTable/StoreRow(Clone)0");
			host.Execute("click StoreUpgrade");
			host.Execute("click UpgradeButton");
			host.Execute("wait 0.2");
			// Upgrading the bought ship gives Level 2, hides the upgrade button, sets armour to
			// 400 and leaves 100 money.
			Assert.Equal("Level 2", Host.Find("UICurretModifyLevel").GetComponent<UILabel>().text);
			Assert.False(Shown("UpgradeButton"));
			Assert.Equal("400", TextOf("Armor/Value"));
			Assert.Contains("\"money\": 100", Server);
		}

		[Fact]
		public void GoldIsExchangedForMoneyAndANonNumberOrAGoldPackChangesNothing()
		{
			var host = Menu();
			// A non-number hides TransferButton. From 1000 money and 100 gold, 2 gold give 1300
			// and 98, so one gold buys 150 money.
			host.Execute("type GoldInput abc");
			Assert.False(Shown("TransferButton"));
			host.Execute("type GoldInput 2");
			host.Execute("click TransferButton");
			host.Execute("wait 0.2");
			Assert.False(Shown("Waiting"));
			Assert.Equal(1300, BB_PlayerInfo.instance.GetMoney(BB_PlayerInfo.BB_STANDARTMONEYTYPE));
			Assert.Equal(98, BB_PlayerInfo.instance.GetMoney(BB_PlayerInfo.BB_GOLDMONEYTYPE));
			// A value beyond the int range also hides the button.
			host.Execute("type GoldInput 99999999999");
			Assert.False(Shown("TransferButton"));

			host.Execute("click GoldPackButton");
			host.Execute("wait 0.2");
			// The saved gold stays 98, so the gold pack pays nothing.
			Assert.Contains("\"gold\": 98", Server);
		}

		[Fact]
		public void PremiumCostsAHundredGoldAndRealMoneyPurchasesAreUnpaid()
		{
			var host = Menu();
			host.Execute("click PremiumAccountButton");
			host.Execute("click GetPremiumButton");
			host.Execute("wait 0.2");
			Assert.True(BB_PlayerInfo.instance.GetVIPStatus());
			// Premium takes the whole 100 gold and leaves 0.
			Assert.Contains("\"gold\": 0", Server);
			host.Execute("click PremiumAccountButton");
			// Closing and reopening the panel must show the premium label instead of the offer.
			host.Execute("click PremiumAccountButton");
			Assert.True(Shown("PremiumAccountLabel"));

			// A record for device-2 with only 50 gold is put first in the list, and it cannot
			// afford premium.
			Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", "device-2");
			File.WriteAllText(ServerData, Server.Replace("\"players\": [", "\"players\": [{\"uid\":\"offline_device-2\",\"gold\":50},"));
			host = Menu();
			host.Execute("click PremiumAccountButton");
			Assert.True(Shown("PremiumNoMoney") && !Shown("GetPremiumButton"));

			host.Execute("click OfferBuyButton");
			host.Execute("click PremiumButton");
			host.Execute("click CoinsPackButton");
			host.Execute("wait 0.2");
			// The real-money offers leave hard currency at 0 and do not grant item_c_pakfa.
			Assert.Equal("0", UnityEngine.Object.FindObjectOfType<CurrencyBehaviour>().GetCurency(CurrencyType.HARD).Value.ToString());
			Assert.False(UnityEngine.Object.FindObjectOfType<PlayerInventory>().HaveItem("item_c_pakfa"));
		}
	}
}
