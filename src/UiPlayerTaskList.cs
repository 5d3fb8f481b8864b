/*
 * Builds the mission task list from the scene's MissionBase. It rebuilds at Start and whenever a
 * task's status changes. Each rebuild destroys the old items and creates a fresh UiTaskItem for
 * each task that is not completed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiPlayerTaskList : MonoBehaviour
{
    public RectTransform _rootOfTasks;

    private MissionBase _missionBase;

    public List<UiTaskItem> _taskList = new List<UiTaskItem>();

    public UiTaskItem _taskItam;

    public RectTransform _ItemRectTransform;

    private void Awake()
    {
        _missionBase = FindObjectOfType<MissionBase>();
    }

    private void Start()
    {
        UpdateTaskList();
    }
    

    public void OnMissionTaskStatusChanged(MissionTask task)
    {
        UpdateTaskList();
    }

    private void RemoveAlLTaskList()
    {
        foreach (UiTaskItem task in _taskList)
        {
            if (task == null)
            {
                continue;
            }

            Destroy(task.gameObject);
        }

        // Slots already destroyed elsewhere are skipped above, and clearing afterwards drops every
        // reference, so the list holds only this rebuild's items.
        _taskList.Clear();
    }

    public void UpdateTaskList()
    {
        if (_missionBase == null)
        {
            return;
        }

        RemoveAlLTaskList();

        foreach (MissionTask missionTask in _missionBase._missionTaskList)
        {
            if (missionTask.MissionStatus == MissionStatusType.COMPLETED)
            {
                continue;
            }

            // _taskItam serves as a template; each copy is placed under _ItemRectTransform and
            // activated, since the template may itself be inactive.
            GameObject task = Instantiate(_taskItam.gameObject, _ItemRectTransform.position, _ItemRectTransform.rotation) as GameObject;
            UiTaskItem taskItem = task.GetComponent<UiTaskItem>();
            taskItem.MissionTask = missionTask;
            task.transform.SetParent(_ItemRectTransform.transform, false);
            task.gameObject.SetActive(true);
            _taskList.Add(taskItem);
        }

        // The root's visibility depends on the total task count, completed tasks included, so it
        // can stay visible with no items listed.
        _rootOfTasks.gameObject.SetActive(_missionBase._missionTaskList.Count > 0);
    }
}
