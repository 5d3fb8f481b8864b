/*
 * Holds the premium shop's configuration: reward items, daily rewards and packages, with lookups
 * by name. Flags are kept through PlayerPrefsExtended. A package counts as claimed once a key
 * built from PACKAGE_CLAIMED_MARK and its Name exists, unless it is unlimited. The first-payment
 * bonus stays available until the "PBONUS" key is written.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class PremiumPackagesItem {
    public const string PACKAGE_CLAIMED_MARK = "PACKAGE_CLAIM_";

    [Header("Name of item")]
    public string Name;
    public string Description;
    public bool IsUnlimited;

    [Header("Required level")]
    public ObscuredInt RequiredLevel;

    [Header("Currencies")]
    public List<CurrencyCost> Currencies;

    [Header("Items inside this pack")]
    public List<BB_Item> Items;

    [Header("Items inside this pack")]
    public List<BB_Item> Ships;

    public float DiscountValue = 4;

    [Header("reward type")]
    public PremiumRewardPrice RewardPrice = PremiumRewardPrice.ByReal;

    public bool PackageClaimed {
        get {
            if(IsUnlimited) {
                // Unlimited packages always read as unclaimed, whatever is stored.
                return false;
            }

            // Only the key's presence decides the result; its stored value is not read.
            return PlayerPrefsExtended.HasKey(PACKAGE_CLAIMED_MARK + Name);
        }
        set {
            // The key is built from Name, so packages that share a name share their claimed state.
            PlayerPrefsExtended.SetBool(PACKAGE_CLAIMED_MARK + Name, value);
        }
    }
}
[Serializable]
public class PremiumShopItem {

    [Header("Name of item")]
    public string Name;

    [Header("reward type and category")]
    public PremiumRewardCategory RewardCategory;

    [Header("if currency is you reward")]
    public CurrencyType CurrencyType;
    public PremiumRewardType RewardType = PremiumRewardType.RandomItem;

    [Header("reward type")]
    public PremiumRewardPrice RewardPrice = PremiumRewardPrice.ByAds;

    [Header("Count of items")]
    public ObscuredInt Count = 1;
}
public class UOW_PremiumShop : MonoBehaviour {

    public const int FIRST_PAYMENT_BONUS = 3;

    [Header("Premium items")]
    public List<PremiumShopItem> _allItemList;

    [Header("Dialy reward items")]
    public List<PremiumShopItem> _dialyRewards;

    [Header("Begginer Packages and etc")]
    public List<PremiumPackagesItem> _packagesList;

    public static bool HastPaymentBonus {
        get {
            bool result = PlayerPrefsExtended.HasKey("PBONUS");
            // Negated: true while no PBONUS key exists, and false once MarkPaymentReward has
            // stored it.
            return !result;
        }
    }

    public static void MarkPaymentReward() {
        PlayerPrefsExtended.SetBool("PBONUS", true);
    }

    /// <summary>
    /// Searches _allItemList first and then _dialyRewards, returning the first exact name match or
    /// null. A name present in both lists resolves to the premium item.
    /// </summary>
    public PremiumShopItem GetRewardByName(string name) {
        foreach(PremiumShopItem item in _allItemList) {
            if(item.Name == name) {
                return item;
            }
        }
        foreach(PremiumShopItem item in _dialyRewards) {
            if(item.Name == name) {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first package whose Name matches exactly, or null when none does.
    /// </summary>
    public PremiumPackagesItem GetPackageByName(string rewardName) {
        foreach(PremiumPackagesItem item in _packagesList) {
            if(item.Name == rewardName) {
                return item;
            }
        }

        return null;
    }
}
