using System.Linq;
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>Sets each named UILabel field of the component to a new label of that name under it.</summary>
		static void NguiLabels(Component component, params string[] fields)
		{
			foreach (var field in fields)
				component.GetType().GetField(field).SetValue(component, NguiLabel(field, component.transform, ""));
		}

		static UILabel[] NguiLabelRow(string name, Transform parent, int count)
		{
			// Names count from 1: "Value" with 5 gives Value1 to Value5.
			return Enumerable.Range(1, count).Select(i => NguiLabel(name + i, parent, "")).ToArray();
		}

		static GameObject[] NguiMarks(string name, Transform parent, int count, string text)
		{
			return Enumerable.Range(1, count).Select(i => NguiLabel(name + i, parent, text).gameObject).ToArray();
		}

		/// <summary>
		/// The NGUI hangar windows that go through the game server: the store with its upgrades, the buy messages, the
		/// exchange of gold for money, the premium account and the loadout list.
		/// </summary>
		static void StoreSide(Transform root, BB_RequestOperator waiting)
		{
			// Only slots 1 to 3 are filled; slot 0 stays null.
			waiting.Messges = new BB_UIMessage[4];
			// No confirm button: this message can only be closed.
			waiting.Messges[1] = BuyMessage("NoMoneyMessage", root, false, "Not enough money", null);
			waiting.Messges[2] = BuyMessage("BuyMoneyMessage", root, false, "Buy for money?", "ConfirmMoneyBuy");
			waiting.Messges[3] = BuyMessage("BuyGoldMessage", root, true, "Buy for gold?", "ConfirmGoldBuy");

			var upgrades = Ui.Node("Upgrades", root).AddComponent<UIUpgrades>();
			var u = upgrades.transform;
			upgrades.Icon = Ui.Node("Icon", u).AddComponent<UITexture>();
			upgrades.UpgradeButton = NguiButton("UpgradeButton", u, upgrades.gameObject, "Upgrade").gameObject;
			upgrades.DonateButton = NguiLabel("DonateButton", u, "Get more money").gameObject;
			// Five level marks and two no-money icons, all labels.
			upgrades.CurentUpgradeSlider = NguiMarks("UpgradeLevel", u, 5, "*");
			upgrades.NoMoneyIco = NguiMarks("NoMoneyIcon", u, 2, "!");
			NguiLabels(upgrades, "UICurretItemName", "UICurretModifyLevel", "NoMoney", "NoMoneyCount", "CanUpgrade");
			upgrades.LevelNames = NguiLabelRow("LevelName", u, 5);
			// The labels read "Level 1" to "Level 5".
			for (int i = 0; i < 5; i++) upgrades.LevelNames[i].text = "Level " + (i + 1);
			// Four stat rows, each with one value label per level, five in all.
			upgrades.StatParametrs = Enumerable.Range(1, 4).Select(i =>
			{
				var stat = Ui.Node("Stat" + i, u).AddComponent<UIStatParametrs>();
				stat.StatName = NguiLabel("Name", stat.transform, "");
				stat.StatParametsLabel = NguiLabelRow("Value", stat.transform, 5);
				return stat;
			}).ToArray();
			var price = Ui.Node("Prices", u).AddComponent<UIStatPrice>();
			price.Stat = price.gameObject;
			price.StatMoney = NguiMarks("MoneyIcon", price.transform, 5, "$");
			price.StatGold = NguiMarks("GoldIcon", price.transform, 5, "G");
			price.StatPriceMoney = NguiLabelRow("Money", price.transform, 5);
			price.StatPriceGold = NguiLabelRow("Gold", price.transform, 5);
			price.StatPriceOk = NguiLabelRow("Bought", price.transform, 5);
			upgrades.StatPrice = price;

			var store = Ui.Node("Store", root).AddComponent<BB_UIStore>();
			var s = store.transform;
			NguiLabels(store, "ItemType", "ItemTypeInt", "ItemLevelError");
			store.ItemLevelError.text = "Your level is too low";
			var table = Ui.Node("StoreTable", s);
			store.UIPanel = table.AddComponent<UIPanel>();
			table.AddComponent<UITable>();
			store.Scroll = Ui.Node("Scroll", s).AddComponent<UIScrollBar>();
			store.UIStoreItem = StoreRow();
			// Both buttons send SetUpgradeTo to the upgrades window.
			store.Preferences = NguiButton("StoreParams", s, upgrades.gameObject, "SetUpgradeTo").GetComponent<UIButton>();
			store.Upgrade = NguiButton("StoreUpgrade", s, upgrades.gameObject, "SetUpgradeTo").GetComponent<UIButton>();
			store.Preview = NguiButton("StorePreview", s, store.gameObject, "PreviewProcess").GetComponent<UIButton>();
			store.Buy = NguiButton("StoreBuy", s, store.gameObject, "ProcessBuy").GetComponent<UIButton>();
			// Sends nothing: no target and an empty message.
			store.Donate = NguiButton("StoreDonate", s, null, null).GetComponent<UIButton>();
			foreach (var tab in new[] { "Ship", "PrimaryWeapon", "SecondaryWeapon", "Ability", "Color" })
				NguiButton("Store" + tab + "Tab", s, store.gameObject, "CreateItemTableSimple")._parametr1 = tab;

			var exchange = Ui.Node("Exchange", root).AddComponent<BB_PriceMangerControl>();
			exchange.GoldInput = Ui.Node("GoldInput", exchange.transform).AddComponent<UIInput>();
			exchange.GoldInput.label = NguiLabel("Label", exchange.GoldInput.transform, "");
			exchange.Money = NguiLabel("Money", exchange.transform, "");
			exchange.TransferButton = NguiButton("TransferButton", exchange.transform, exchange.gameObject, "TransferProcess").gameObject.GetComponent<UIButton>();
			var toMoney = Ui.Node("ToMoney", exchange.transform).AddComponent<UIConvertorLabel>();
			toMoney._convertFunc = "toMoney";
			// Converts at BB_PlayerInfo.moneyTransfer money per gold.
			toMoney._convertTo1 = BB_PlayerInfo.moneyTransfer;
			toMoney.ConvertFuncPhp = "Gold100";
			toMoney._converFromLabel = NguiLabel("Gold", toMoney.transform, "");
			toMoney._converToLabel = NguiLabel("Money", toMoney.transform, "");
			NguiButton("ConvertButton", toMoney.transform, toMoney.gameObject, "BuyGolds");

			var premium = Ui.Node("PremiumAccount", root, false).AddComponent<UI_PremiumAccountMng>();
			premium.PremiumButton = NguiButton("GetPremiumButton", premium.transform, premium.gameObject, "GetPremiumAccount").GetComponent<UIButton>();
			premium.PremiumAccountLabel = NguiLabel("PremiumAccountLabel", premium.transform, "You have the premium account");
			premium.PremiumNoMoney = NguiLabel("PremiumNoMoney", premium.transform, "Not enough gold for the premium account");
			// 100 gold.
			premium.premiumPrice = 100;
			// Each press flips the window between shown and hidden.
			Ui.Button("PremiumAccountButton", root, null, () => premium.gameObject.SetActive(!premium.gameObject.activeSelf));

			var loadout = Ui.Node("LoadoutSelect", root, false).AddComponent<BB_UILoadoutSelect>();
			var loadoutTable = Ui.Node("LoadoutTable", loadout.transform);
			loadout.UIPanel = loadoutTable.AddComponent<UIPanel>();
			loadoutTable.AddComponent<UITable>();
			loadout.Scroll = Ui.Node("Scroll", loadout.transform).AddComponent<UIScrollBar>();
			var loadoutRow = Engine.Prefab("LoadoutRow").AddComponent<BB_UILoadoutSelectItem>();
			loadoutRow.ItemName = NguiLabel("ItemName", loadoutRow.transform, "");
			loadoutRow.Selecteds = Ui.Node("Selected", loadoutRow.transform).AddComponent<UISlicedSprite>();
			NguiButton("Button", loadoutRow.transform, loadoutRow.gameObject, "Select");
			loadout.UISelectedItem = loadoutRow.gameObject;
			Ui.Button("LoadoutButton", root, null, () => loadout.gameObject.SetActive(!loadout.gameObject.activeSelf));

			var message = Ui.Node("MessageLoadout", root).AddComponent<BB_MessageLoadout>();
			message._messageGO = Ui.Node("Window", message.transform, false);
			message._messageTitle = NguiLabel("Title", message._messageGO.transform, "");
			message._messageMsg = NguiLabel("Message", message._messageGO.transform, "");
			NguiButton("CloseButton", message._messageGO.transform, message.gameObject, "CloseWindow");
		}

		static BB_UIMessage BuyMessage(string name, Transform root, bool gold, string title, string confirm)
		{
			var message = Ui.Node(name, root, false).AddComponent<BB_UIMessage>();
			message.goldBuy = gold;
			message.Title = NguiLabel("Title", message.transform, title);
			message.Price = NguiLabel("Price", message.transform, "");
			// The confirm button is named by its confirm text but always sends ProcessBuy.
			if (confirm != null) NguiButton(confirm, message.transform, message.gameObject, "ProcessBuy");
			NguiButton(name + "Close", message.transform, message.gameObject, "MessageStop");
			return message;
		}

		static GameObject StoreRow()
		{
			var row = Engine.Prefab("StoreRow").AddComponent<BB_UIStoreItem>();
			row.Background = Ui.Node("Background", row.transform).AddComponent<UISprite>();
			NguiLabels(row, "ItemName", "ItemDesc", "ItemPriceM", "ItemPriceG", "ItemReqLevel", "ItemCount", "Allright", "UpgradeRight");
			row.Itemlock = Ui.Node("Lock", row.transform).AddComponent<UITexture>();
			row.ItemIcon = Ui.Node("Icon", row.transform).AddComponent<UITexture>();
			row.ItemRankIcon = Ui.Node("RankIcon", row.transform).AddComponent<UITexture>();
			row.ItemMoneyIco = Ui.Node("MoneyIcon", row.transform).AddComponent<UISprite>();
			row.ItemGoldIco = Ui.Node("GoldIcon", row.transform).AddComponent<UISprite>();
			// The whole row is a button that sends Select to itself.
			var select = row.gameObject.AddComponent<ButtonDriver>();
			select._sendTo = row.gameObject;
			select._message = "Select";
			return row.gameObject;
		}
	}
}
