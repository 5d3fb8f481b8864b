/*
 * Describes one kind of reward: an ID name, an icon, how many times it was earned, and
 * per-currency earnings scaled by a multiplier. GetRewardValue gives one currency's earning per
 * reward after the multiplier. GetEarningsWithMultiplayer does the same for every listed currency
 * and then multiplies by the count.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RewardItem : IRewardItem
{
    [Header("Name (ID)")]
    public string _name;
    [Header("Icon")]
    public Sprite _icon;

    private int _rewardCount; // How much reward the player earns count * earnings

    [Header("Earning reward")]
    public List<CurrencyCost> _EarningMoney; // How much the player earns currency for each reward
    
    [Header("Display multiplayer as level")]
    public bool _displayMultiplayer;
    /// <summary>
    /// Starts at 1, so an unscaled reward keeps its listed earnings.
    /// </summary>
    private ObscuredInt _rewardMultiplayer = 1; // Mainly level, for multiply the rewards, use by the equipment boost

    public RewardItem(string name, int rewardCount)
    {
        _name = name;
        _rewardCount = rewardCount;
    }

    /// <summary>
    /// The copy shares the source's earnings list object rather than getting a new list. Its
    /// multiplier is not copied, so it stays 1.
    /// </summary>
    public RewardItem(RewardItem clone)
    {
        _name = clone.GetName();
        _rewardCount = clone.GetRewardCount();
        _EarningMoney = clone.GetEarnings();
        _icon = clone.GetIcon();
        _displayMultiplayer = clone.DisplayMultiplayer();
    }

    public string GetName()
    {
        return _name;
    }

    public string GetDisplayName()
    {
        return I2.Loc.ScriptLocalization.Get(GetName());
    }
    public Sprite GetIcon()
    {
        return _icon;
    }
    public int GetRewardCount()
    {
        return _rewardCount;
    }
    public ObscuredInt GetRewardMultiplayer()
    {
        return _rewardMultiplayer;
    }
    public void SetRewardMultiplayer(int multiplayer = 1)
    {
        _rewardMultiplayer = multiplayer;
    }

    /// <summary>
    /// Only the first entry with the requested type counts, and an unlisted type gives 0. Example:
    /// Cost 10 with multiplier 3 returns 30.
    /// </summary>
    public ObscuredInt GetRewardValue(CurrencyType rewardType)
    {
        ObscuredInt value = 0;

        // Search for the specific reward and multiply its earning with the multiplayer
        foreach (CurrencyCost earning in _EarningMoney)
        {
            if(earning.Type == rewardType)
            {
                value = earning.Cost;
                break;
            }
        }

        return value * _rewardMultiplayer;
    }

    public void IncermentCount(int countIncrement)
    {
        _rewardCount += countIncrement;
    }
    public List<CurrencyCost> GetEarnings()
    {
        return _EarningMoney;
    }
    /// <summary>
    /// Each entry becomes value times count: Cost 10, multiplier 3 and count 2 give 60. Entries
    /// that share a type all take the first such entry's cost.
    /// </summary>
    public List<CurrencyCost> GetEarningsWithMultiplayer()
    {
        List<CurrencyCost> copyMoney = new List<CurrencyCost>();

        foreach (CurrencyCost earning in GetEarnings())
        {
            CurrencyCost Money = new CurrencyCost();
            Money.Cost = GetRewardValue(earning.Type) * GetRewardCount();
            Money.Type = earning.Type;
            copyMoney.Add(Money);
        }

        return copyMoney;
    }

    public bool DisplayMultiplayer()
    {
        return _displayMultiplayer;
    }
}
