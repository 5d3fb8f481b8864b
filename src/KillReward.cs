/*
 * Marks an object as worth a reward when it is killed, holding a level, a reward name and a list
 * of currency types. AddReward reports the kill once to the global player's vehicle through
 * OfflineKill, and later calls do nothing.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class KillReward : MonoBehaviour
{
    /// <summary>
    /// Set at the start of AddReward, before the GameMode checks, so a call made with no GameMode
    /// or no global player still ends all later rewards.
    /// </summary>
    bool _rewardGeted = false;
    [Header("Vehicle level")]
    public ObscuredInt _level = 1;
    [Header("Reward name")]
    public string _rewardName = "Kill";

    [SerializeField]
    [Header("Input reward here types of reward")]
    private List<CurrencyType> _rewards = new List<CurrencyType>();

    public void AddReward()
    {
        if (_rewardGeted)
        {
            return;
        }
        // Guards against more than one kill being reported for the same object.
        _rewardGeted = true;
        if (GameMode.instance == null)
        {
            return;
        }
        if (GameMode.instance.GlobalPlayer != null)
        {
            GameMode.instance.GlobalPlayer.Vehicle.OfflineKill(this, string.Empty);
        }
    }

    public List<CurrencyType> GetRewardCosts()
    {
        return _rewards;
    }
}
