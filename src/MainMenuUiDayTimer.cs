using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections;

/// <summary>
/// A repeating countdown of seconds over one day, kept in prefs across sessions.
/// </summary>
public class MainMenuUiDayTimer : MonoBehaviour
{
    public const string PLAYER_TIMER_DESC = "PlayerDayTimerValue";
    public const string PLAYER_TIMER_SAVED = "PlayerDayTimerSaved";
    private int _time;
    /// <summary>
    /// Every assignment saves both the value and the current UTC ticks, so the countdown is written
    /// once per second.
    /// </summary>
    private int Time
    {
        set { _time = value; Save(); }
        get { return _time; }
    }

	// Use this for initialization
	void Start ()
	{

	    // With no stored value, _time starts at 0, and the first tick resets it to 86400.
	    if (ObscuredPrefs.HasKey(PLAYER_TIMER_DESC))
	    {
	        // The time that passed since the last save, with the game closed, counts down too; it is
	        // read first because setting Time saves the current time.
	        long saved;
	        bool wasSaved = long.TryParse(PlayerPrefs.GetString(PLAYER_TIMER_SAVED), out saved);
	        Time = ObscuredPrefs.GetInt(PLAYER_TIMER_DESC);
	        // Offline seconds are taken modulo one day, so 90000 seconds away counts as 3600.
	        int passed = (int)((System.DateTime.UtcNow.Ticks - saved) / System.TimeSpan.TicksPerSecond % 86400);
	        if (wasSaved && passed > 0)
	        {
	            // A countdown that would pass zero wraps into the next day. For example, Time 100
	            // with 3600 passed becomes 82900.
	            Time = Time > passed ? Time - passed : Time - passed + 86400;
	        }
	    }

        StartCoroutine(Timer());
	}

    void Save()
    {
        ObscuredPrefs.SetInt(PLAYER_TIMER_DESC, Time);
        PlayerPrefs.SetString(PLAYER_TIMER_SAVED, System.DateTime.UtcNow.Ticks.ToString());
    }

    IEnumerator Timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            Time -= 1;

            if (Time <= 0)
            {
                // On reaching zero, the countdown restarts at one full day (86400 seconds).
                Time = 86400;
            }
        }
    }

    public int GetTimer()
    {
        return Time;
    }
}
