using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the rewards of a battle (kills, landings, ...). Each reward is looked up by name in
/// the inspector list, counted, and its earnings times the level are paid into the wallet at once.
/// The tracker outlives the battle scene, so the main menu can show what was received.
/// </summary>
[AddComponentMenu("Black Bird/Systems/RewardTracker")]
public class RewardTracker : MonoBehaviour
{
    private static RewardTracker _instance;

    [Header("Rewards by name (ID)")]
    public List<RewardItem> _rewards = new List<RewardItem>();

    private List<RewardItem> _received = new List<RewardItem>();
    private bool _newRound = true;

    void Awake()
    {
        // A scene's own tracker takes over from the kept one, keeping what was received.
        if (_instance != null && _instance != this)
        {
            _received = _instance._received;
            Destroy(_instance.gameObject);
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Counts one reward of this name at this level and pays it; returns the received entry, whose
    /// GetRewardValue gives what one such reward is worth.
    /// </summary>
    public RewardItem AddReward(string name, int level)
    {
        // The first reward after a scene load starts a new round.
        if (_newRound)
        {
            _received.Clear();
            _newRound = false;
        }

        RewardItem definition = _rewards.Find(r => r != null && r.GetName() == name);
        if (definition == null)
        {
            Debug.LogWarning("RewardTracker: unknown reward " + name);
            definition = new RewardItem(name, 0);
        }

        int multiplayer = Mathf.Max(level, 1);
        RewardItem received = _received.Find(r => r.GetName() == name && (int)r.GetRewardMultiplayer() == multiplayer);
        if (received == null)
        {
            received = new RewardItem(definition);
            if (received._EarningMoney == null)
            {
                received._EarningMoney = new List<CurrencyCost>();
            }
            received.SetRewardMultiplayer(multiplayer);
            _received.Add(received);
        }
        received.IncermentCount(1);

        Pay(received);

        return received;
    }

    void OnLevelWasLoaded(int level)
    {
        _newRound = true;
    }

    private void Pay(RewardItem reward)
    {
        CurrencyBehaviour wallet = FindObjectOfType<CurrencyBehaviour>();
        if (wallet == null)
        {
            return;
        }
        foreach (CurrencyCost earning in reward.GetEarnings())
        {
            ObscuredInt value = reward.GetRewardValue(earning.Type);
            if (value > 0)
            {
                wallet.AddCurrency(earning.Type, value);
            }
        }
    }

    public bool AnyRewardsRecived()
    {
        return _received.Exists(r => r.GetRewardCount() > 0);
    }
}
