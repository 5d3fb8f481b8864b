/*
 * Adds a fixed amount of hard currency for each GetGold call and can start a cooldown counted in
 * whole seconds by a coroutine. IsTimer, GetDelayTime and GetDelayTimeProcent report that
 * cooldown, and Start must run first because OnAdsCompleted uses the CurrencyBehaviour found
 * there.
 */
using UnityEngine;
using System.Collections; 
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class MainMenuUIGetGoldFromAdsPanel : MonoBehaviour {

	MainMenuUiMessageBox _messageBox;
	CurrencyBehaviour _currencyBehaviour;
	public ObscuredInt _goldFromAds = 2;
	
	[Header("Use timer after view")]
	public ObscuredBool _useTimer = true;
	
	public ObscuredInt _timeDelayMaxEditor = 3;
	public ObscuredInt _timeDelayMax = 60;
	
	ObscuredInt _curretTimerTick = 0;
	bool _timerInProgress;
	
	void Start () {
		_messageBox = FindObjectOfType<MainMenuUiMessageBox>();
		_currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
	}
	
	public void GetGoldFreeTest(){
		GetGold();
	}
	
	public void GetGold() {
		
		Debug.Log("====>MainMenuUIGetGoldFromAdsPanel.GetGold==="+gameObject.name);
		// Currency is added before the timer check, so a call during a running cooldown still pays
		// out; the check only keeps a second coroutine from starting.
		OnAdsCompleted();
		
		if(_timerInProgress) return;
		
		if(_useTimer) StartTimer();
	}
	
	void SendAnalytics(){
		if(AnalyticsBehaviour.Instance == null) return;
		
		Dictionary<string, object> param = new Dictionary<string, object>();
					
		param.Add("By Golds", Application.loadedLevelName);
					
		AnalyticsBehaviour.Instance.AddEvent("Show Ads", param);
	}
	
	void StartTimer(){
		_timerInProgress = true;
		StartCoroutine(TickTimer());
	}
	
	ObscuredInt GetTimeDelayMax () {
		if(Application.isEditor) return _timeDelayMaxEditor;
		return _timeDelayMax;
	}
	
	System.Collections.IEnumerator TickTimer() {
		while(_timerInProgress) {
			yield return new WaitForSeconds(1);
			_curretTimerTick++;
			
			// With the default of 60, the counter reaches 60 after sixty one-second waits, then
			// resets to 0 and ends the loop.
			if(_curretTimerTick >= GetTimeDelayMax()) {
				_curretTimerTick = 0;
				_timerInProgress = false;
			}
		}
	}
	
	public bool IsTimer () {
		return _timerInProgress;
	}
	
	public int GetDelayTime () {
		return GetTimeDelayMax() - _curretTimerTick;
	}
	
	public float GetDelayTimeProcent () {
		// Fraction of the cooldown elapsed, from 0 to 1; for example, 15 ticks of 60 gives 0.25.
		return 1f / GetTimeDelayMax() * _curretTimerTick;
	}
	
	public void OnAdsCompleted () {
		_currencyBehaviour.AddCurrency(CurrencyType.HARD, _goldFromAds);
	}
}
