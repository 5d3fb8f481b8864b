using UnityEngine;

/// <summary>
/// The player's lifetime statistics (kills, deaths, launched missiles, kills by weapon class,
/// survival kills), each kept in PlayerPrefs under "Statistic." plus its name.
/// </summary>
[AddComponentMenu("Black Bird/Systems/StatisticTracker")]
public class StatisticTracker : MonoBehaviour
{
    public const string STATISTIC_SAVE_PREFIX = "Statistic.";

    public void AddStatisticValue(string name, int value)
    {
        string key = STATISTIC_SAVE_PREFIX + name;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + value);
        PlayerPrefs.Save();
    }
}
