/*
 * Keeps one state object alive across scene loads, along with a list of pending messages tagged
 * with the state they belong to. The state is recomputed at start and after each level load from
 * whether the main menu is active. Callers queue messages with AddStateMessage, look them up for
 * the current state, and remove them with DestroyMessage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LegionStateMachine : MonoBehaviour
{

	//Текущее состояние машины автомата
	[SerializeField]
	private LegionState _currentState;
	private LegionState CurrentState
	{

		get
		{
			return _currentState;
		}
		set
		{
			_currentState = value;
			OnStateChanged(_currentState);
		}
	}

	private List<LegionStateMessage> _stateMessages = new List<LegionStateMessage>();

	private void Awake()
	{
		// When a scene brings a second copy, that newcomer destroys itself, so the first one and
		// its queued messages survive.
		LegionStateMachine[] managers = FindObjectsOfType(typeof(LegionStateMachine)) as LegionStateMachine[];
		
		if(managers.Length > 1)
		{
			Destroy(gameObject);
		}else
		{
			DontDestroyOnLoad(gameObject);
		}
	}
	
	private void OnStateChanged(LegionState newState)
	{

	}

	//Установка состояния для уровня(сцены)
	private void Start()
	{
		SetupCurrentState();
	}

	void OnLevelWasLoaded(int level) 
	{
		//Setup the settings for the respective sceen
		SetupCurrentState();
	}

	//Состояние зависит только от того в ангаре ты или нет. 
	private void SetupCurrentState()
	{
		// The main menu maps to MISSION_SELECT_WINDOW and any other scene to IN_BATTLE.
		CurrentState = Utilities.IsMainMenu ()? LegionState.MISSION_SELECT_WINDOW : LegionState.IN_BATTLE;
	}

	public LegionStateMessage HasMessageOnCurrentState(LegionStateMessageType message)
	{
		// Returns the first match in insertion order; messages for other states stay queued until
		// that state returns.
		foreach(LegionStateMessage stateMessage in _stateMessages)
		{
			if(stateMessage._messageType != message) continue;
			if(stateMessage._requaredState != GetCurrentState()) continue;

			return stateMessage;
		}

		return null;
	}

	public LegionState GetCurrentState()
	{
		return CurrentState;
	}

	public void AddStateMessage(LegionStateMessageType messageType, LegionState state = LegionState.NONE)
	{
		// NONE means "current state", so a message added with the default matches only while that
		// state holds.
		if(state == LegionState.NONE) state = GetCurrentState();

		_stateMessages.Add(new LegionStateMessage(messageType, state));
	}

	public void DestroyMessage(LegionStateMessage message)
	{
		if(message == null) throw new NullReferenceException("Message for destroying is null");

		// LegionStateMessage has no equality override, so this removes that exact object.
		_stateMessages.Remove(message);
	}
}

public class LegionStateMessage
{
	public LegionStateMessageType _messageType;
	public LegionState _requaredState;

	public LegionStateMessage(LegionStateMessageType type, LegionState state)
	{
		_messageType = type;
		_requaredState = state;
	}
}
