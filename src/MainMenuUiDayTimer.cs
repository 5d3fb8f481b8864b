using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections;

public class MainMenuUiDayTimer : MonoBehaviour
{
    public const string PLAYER_TIMER_DESC = "PlayerDayTimerValue";
    private int _time;
    private int Time
    {
        set { _time = value; Save(); }
        get { return _time; }
    }

	// Use this for initialization
	void Start ()
	{

	    if (ObscuredPrefs.HasKey(PLAYER_TIMER_DESC))
	    {
	        Time = ObscuredPrefs.GetInt(PLAYER_TIMER_DESC);
	    }

        StartCoroutine(Timer());
	}

    void Save()
    {
        ObscuredPrefs.SetInt(PLAYER_TIMER_DESC, Time);
    }

    IEnumerator Timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            Time -= 1;

            if (Time <= 0)
            {
                Time = 86400;
            }
        }
    }

    public int GetTimer()
    {
        return Time;
    }
}
