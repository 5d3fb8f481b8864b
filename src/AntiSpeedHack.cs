/*
 * Every five seconds, compares how much time DateTime.Now and Environment.TickCount each report as
 * elapsed, and counts the checks where the tick count ran more than 1.3 times ahead. The count is
 * never reset, so the sixth such check loads the "cheater" scene and stops checking.
 */
using System;
using UnityEngine;

public class AntiSpeedHack : MonoBehaviour
{
	private DateTime _olddt;
	private long _oldTick;
	private int _errorCount;
	
	public void Start()
	{
		_olddt = DateTime.Now;
		_oldTick = Environment.TickCount;
		InvokeRepeating("SpeedHack", 5.0f, 5.0f);
		// Keeps the checks running across scene loads.
		DontDestroyOnLoad(this);
	}
	
	public void SpeedHack()
	{
		TimeSpan dt = DateTime.Now - _olddt;
		_olddt = DateTime.Now;
		long tickCount = Environment.TickCount - _oldTick;
		_oldTick = Environment.TickCount;

		// Example: 5000 ms of wall time allows up to 6500 ticks before the check counts.
		if (dt.TotalMilliseconds * 1.3f < tickCount)
		{
			_errorCount++;
		}
		
		//Tell our player he is a cheater
		if (_errorCount > 5)
		{
			Debug.Log("SH detected");
			Application.LoadLevel("cheater");
			CancelInvoke("SpeedHack");
		}
	}
}
