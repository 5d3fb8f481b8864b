/*
 * Runs a mission as an ordered list of objectives. The current objective is activated and watched
 * each frame; once it is complete, a delay read from it runs before the next one becomes active.
 * Finishing the last objective or failing starts a brightness fade, and when brightness passes
 * 0.95 the next scene or the same scene is loaded.
 */
using UnityEngine;

public class BB_Mission : MonoBehaviour {
	
	public static BB_Mission instance;
	public BB_Cinematic _bB_Cinematic;

    public int mCurrentObjective = 0;
	
	public BB_MissionObjectiveBase [] BB_MissionObjectives;
	
	public bool isMissionCompleted = false;
	public bool isMissionFailed = false;
	
	public bool WinningIsNotImportant = false;
	
	public string _nextMission;
	
	/// <summary>
	/// 0 means idle, 1 counting down and 2 elapsed; GetTimerCompleted resets it to 0 when it
	/// reports completion.
	/// </summary>
	private int missionDelayTimerStatus  = 0;
	private float missionDelayTime = 0;
	
	private const int BB_MSTATESMAX = 10;

	private bool _beginToExit = false;

	private void Awake()
	{
		instance = this;
	}
	
	void Start () {
		StartMission();
	}
	
	
	void Update () 
	{
        if (BB_MissionObjectives[mCurrentObjective] != null)
        {
            if (!isMissionCompleted && BB_MissionObjectives[mCurrentObjective].IsCompleted())
            {
                TryToNext();
            }
        }
		/// CHEAT BRANCH
		if(Input.GetKey(KeyCode.C))
		{
			TryToNext();
		}
		
		if(Input.GetKey(KeyCode.V))
		{
			isMissionCompleted = true;
			NextMission();
		}

		
		/// END CHEAT BRANCH
		if(_beginToExit)
		{
			if(CameraBright.instance.GetBright() > 0.95f)
			{
				_beginToExit = false;
				NextMission();
			}
		}
	}
	
	/// <summary>
	/// Needs at least two calls: the first starts and ticks the timer, and a later one advances.
	/// With a 3 s timer and 0.02 s frames the countdown reaches zero after about 150 calls, the
	/// next call sets status 2, and the one after that moves on.
	/// </summary>
	void TryToNext()
	{
		if(GetTimerCompleted())
		{
			NextStage();
		}
		else
		{
			StartDelayTimer();
			UpdateDelayTimer();
		}
	}
	void NextStage()
	{
		NextObjective();
		// StartMission activates the new current objective; it is skipped once the last objective
		// has set the mission completed.
		if (!isMissionCompleted) StartMission();
	}
	void DisableLastQuestion()
	{
        BB_MissionObjectives[mCurrentObjective].SetActive(false);
	}
	void StartMission()
	{
		BB_MissionObjectives[mCurrentObjective].SetActive(true);
		Debug.Log("Started Objective: "+BB_MissionObjectives[mCurrentObjective].Name());
	}
	void NextObjective()
	{
        BB_MissionObjectives[mCurrentObjective].SetActive(false);
        // On the last objective the index is not advanced, so it stays valid for
        // GetCurrentObjective.
        if (BB_MissionObjectives.Length - 1 != mCurrentObjective)
        {
            mCurrentObjective++;
            Debug.Log("Next Mission Objective: " + BB_MissionObjectives.Length);
        }
        else
        {
            SetCompleted(true);
        }
	}
	
	public BB_MissionObjectiveBase GetCurrentObjective()
	{
        return BB_MissionObjectives[mCurrentObjective];
	}
	

	
	public void SetCompleted(bool state)
	{
		isMissionCompleted = state;
		if(isMissionCompleted)
		{
			Debug.Log("Mission Completed!");
			ExitMission();
		}
	}
	public void SetFailed(bool state)
	{
		isMissionFailed = state;
		if(isMissionFailed)
		{
			Debug.Log("Mission Failed!");
			ExitMission();
		}
	}
	
	void ExitMission()
	{
		_beginToExit = true;
		CameraBright.instance.BB_SetBright(0.0f,1.0f,60,false);
	}
	
	void NextMission()
	{
		// Any value other than the empty string counts as a next scene. It is loaded only on
		// completion or when WinningIsNotImportant is set; otherwise the current scene reloads.
		if(_nextMission != string.Empty)
		{
			if(isMissionCompleted || WinningIsNotImportant)
			{
				Application.LoadLevel(_nextMission);
			}
			else
			{
				Application.LoadLevel(Application.loadedLevelName);
			} 
		}
		else
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
	public void StartCinematic(string name)
	{
		if(_bB_Cinematic!=null)
		{
			_bB_Cinematic.StartCinematic(name);	
		}
	}
	
	public string GetObjectiveDesc()
	{
		string text = string.Empty;
		
		// Empty once the mission is completed or failed.
		if(!isMissionCompleted && ! isMissionFailed){ text = BB_MissionObjectives[mCurrentObjective].Desc(); }
		
		return text;
	}
	
	float GetTimer()
	{
		float f = 0;										
		// Returns 0 for an empty slot, which makes the delay end on the next tick.
		if(BB_MissionObjectives[mCurrentObjective] != null  )
		{									
			f =  BB_MissionObjectives[mCurrentObjective].GetTimer();		
			Debug.Log("Time is!: "+f);			
		}														
		return f;												
	}
	int GetDelayTimerStatus()
	{
		return missionDelayTimerStatus;	
	}

	void StartDelayTimer()
	{
		if(GetDelayTimerStatus() == 0)
		{
			DisableLastQuestion();
			missionDelayTime = GetTimer();
			missionDelayTimerStatus = 1;
			Debug.Log("Time Started!: "+missionDelayTime);
		}
	}
	void UpdateDelayTimer()
	{
		if(missionDelayTime > 0)
		{
			missionDelayTime -= Time.deltaTime;
		}
		else
		{
			missionDelayTimerStatus = 2;
			Debug.Log("Time Completed!");
		}
	}	
	bool GetTimerCompleted()
	{
		if(missionDelayTimerStatus == 2)
		{
			RevertTimer();
			Debug.Log("Time Completed Send!");
			return true;
		}
		else
		{
			return false;
		}		
	}
	void RevertTimer()
	{
		missionDelayTime = 0;
		missionDelayTimerStatus = 0;
	}

}
