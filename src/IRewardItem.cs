using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A reward the player earns in battle: its name, icon, how many times it was earned and what it
/// pays in each currency.
/// </summary>
public interface IRewardItem
{
    string GetName();
    string GetDisplayName();
    Sprite GetIcon();
    int GetRewardCount();
    ObscuredInt GetRewardValue(CurrencyType rewardType);
    List<CurrencyCost> GetEarningsWithMultiplayer();
}
