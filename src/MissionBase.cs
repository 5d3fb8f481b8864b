/*
 * Base mission component. It waits for the global player, then calls OnPlayerStarted and marks the
 * player ready. It keeps a task list that is shown in a UI panel. MissionCompleted leaves the game
 * at most once. Subclasses override Start, Update and OnPlayerStarted and must call the base
 * versions to keep player search and the F1 shortcut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionBase : MonoBehaviour
{
    [Header("Use fuel for this mission?")] 
    public bool _missionUseFuel = true;

    protected VehShip _playerVehShip;
    protected bool _playerIsReady;
    protected bool _missionCompleted;

    [Header("Task list")] 
    public List<MissionTask> _missionTaskList = new List<MissionTask>(); 

    public UiPlayerTaskList _uiTaskList;

    protected virtual void Awake()
    {
        if (_uiTaskList != null)
        {
            // The task panel is enabled early so that it is active before any tasks are added.
            _uiTaskList.gameObject.SetActive(true);
        }
    }

    protected virtual void Start()
    {
        StartCoroutine(SearchPlayer());
    }

    /// <summary>
    /// Waits for the game mode and its global player to exist before starting mission logic.
    /// </summary>
    IEnumerator SearchPlayer()
    {
        // Polls once per frame until GameMode.instance exists, then until its GlobalPlayer is set.
        GameMode gblInfo = GameMode.instance;

        while (gblInfo == null)
        {
            yield return null;
            gblInfo = GameMode.instance;
        }

        if (gblInfo != null)
        {
            while (gblInfo.GlobalPlayer == null)
            {
                yield return null;
            }
        }

        _playerVehShip = gblInfo.GlobalPlayer.GetComponent<VehShip>();
        // OnPlayerStarted runs before _playerIsReady is set, so code waiting on PlayerIsReady sees
        // its effects already applied.
        OnPlayerStarted(_playerVehShip);
        _playerIsReady = true;
    }

    protected virtual void Update()
    {
        // For test only
        if (Input.GetKeyDown(KeyCode.F1))
        {
            MissionCompleted();
        }
    }

    protected virtual void MissionCompleted()
    {
        // The flag makes completion one-shot; later calls from F1, pause or mission logic return
        // here.
        if (_missionCompleted) return;
        _missionCompleted = true;

        LeaveBattleBehaviour lBehaviour = FindObjectOfType<LeaveBattleBehaviour>();
        if (lBehaviour != null)
        {
            // LeaveGame is looked up by type at call time; if no such component exists, only an
            // error is logged.
            lBehaviour.LeaveGame();
        }
        else
        {
            Debug.LogError("No leave behaviour!");
        }
    }

    // It calls when player was spawned
    protected virtual void OnPlayerStarted(VehShip playerShip)
    {
    }

    #region Base functions

    public bool PlayerIsReady()
    {
        return _playerIsReady;
    }

    public MissionTask AddTask(string taskName, string taskDesc)
    {
        // New tasks start in progress. This dereferences _uiTaskList, so a panel must be assigned
        // before tasks are added.
        var missionTask = new MissionTask(_uiTaskList, taskName, taskDesc, MissionStatusType.INPROGRESS);
        _missionTaskList.Add(missionTask);
        _uiTaskList.UpdateTaskList();
        
        return missionTask;
    }    
    
    public void ChangeTaskStatus(MissionTask task, MissionStatusType type)
    {
        // Only the task's status is set here; no task-list refresh is called.
        task.MissionStatus = type;
    }

    #endregion
}
