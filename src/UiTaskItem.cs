/*
 * Displays one mission task: assigning MissionTask immediately writes that task's localized
 * description into the text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTaskItem : MonoBehaviour
{
    public Image _missionTaskIcon;
    public Text _missionTaskText;

    private MissionTask _missionTask;

    public MissionTask MissionTask
    {
        get
        {
            return _missionTask;
        }
        set
        {
            _missionTask = value;
            OnMissionTaskRecived(_missionTask);
        }
    }

    void OnMissionTaskRecived(MissionTask task)
    {
        // Assigning null throws here, since the description is read from the task.
        _missionTaskText.text = task.GetLocalizedDescription();
    }
}
