/*
 * Holds one mission task's localization keys and status, and tells the owning task-list UI on
 * every status assignment, even when the value is unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionTask
{
    public string _missionName;
    public string _missionTaskName;
    private MissionStatusType _missionStatus;

    private UiPlayerTaskList _taskUi;

    public MissionTask (UiPlayerTaskList taskUi, string missionName, string missionTaskName, MissionStatusType defaultStatus = MissionStatusType.INPROGRESS)
    {
        // The UI is stored before the status is set, so the constructor's initial status also
        // reaches it.
        _taskUi = taskUi;
        _missionName = missionName;
        _missionTaskName = missionTaskName;
        MissionStatus = defaultStatus;
    }
    public MissionStatusType MissionStatus
    {
        get
        {
            return _missionStatus;
        }
        set
        {
            _missionStatus = value;
            OnMissionStatusChanged(_missionStatus);
        }
    }

    private void OnMissionStatusChanged(MissionStatusType newStatus)
    {
        if (_taskUi != null)
        {
            _taskUi.OnMissionTaskStatusChanged(this);
        }
    }
    /// <summary>
    /// Both names are localization keys, looked up through I2 Localization.
    /// </summary>
    public string GetLocalizedName()
    {
        return I2.Loc.ScriptLocalization.Get(_missionName);
    }
    public string GetLocalizedDescription()
    {
        return I2.Loc.ScriptLocalization.Get(_missionTaskName);
    }
}
