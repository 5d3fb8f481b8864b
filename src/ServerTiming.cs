/*
 * Keeps one persistent instance that asks a server script for the current time as Unix seconds
 * when it starts. Check clears isinitilized and requests phpController with action=getservertime.
 * On success it stores the time as a UTC DateTime and in _timer, then sets isinitilized. On a
 * transfer error it sets isError instead.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using UnityEngine;

public class ServerTiming : MonoBehaviour {
	
	public ObscuredString phpController = string.Empty;
	
	public static ServerTiming instance;
	
	public bool isinitilized;

	public bool isError;
	
	public ObscuredInt _timer;

	public DateTime dateTime;

    void Awake() {

		// Any later copy destroys its own object, so the first instance is the one that survives
		// scene loads.
		if (instance != null){
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (this.gameObject);
	}
	
	// Use this for initialization
	void Start () {
		CheckTime ();

	}

	void CheckTime(){
		StartCoroutine (Check ());
	}
	
	public static DateTime FromUnixTime(long unixTime)
	{
		var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		return epoch.AddSeconds(unixTime);
	}

	public static long ToUnixTime(DateTime date)
	{
		var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Convert.ToInt64 rounds fractional seconds to the nearest whole second instead of cutting
		// them off.
		return Convert.ToInt64((date - epoch).TotalSeconds);
	}


	IEnumerator Check()
	{
		isinitilized = false;
		string url = (string)phpController + "?action=getservertime";
		WWW www = new WWW(url);

		// Yielding the WWW pauses the coroutine until the request finishes.
		yield return www;
		
		if (!string.IsNullOrEmpty (www.error)) {
			print ("There was an error saving the level: " + www.error);
			isError = true;
		} else {
			// The response body must be a plain integer. int.Parse throws otherwise, which ends
			// the coroutine with neither flag set.
			dateTime = FromUnixTime(int.Parse(www.text));
			this._timer = int.Parse(www.text);
			
			isinitilized = true;
		}
		
	}

}
