/*
 * Switches between the scene's observer cameras so that one at a time is active. Awake sorts every
 * ObserverCamera into the standard, animation or kill-camera list by type and disables them all.
 * The first StartObserver call after Start uses the configured start mode, and later calls pick a
 * random standard camera. Every switch goes through SetObserverCamera, which disables all cameras,
 * starts the chosen one, fires its animator trigger, may play a sound and records the index Next
 * and Prev cycle from.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ObserverBehaviour : MonoBehaviour
{
	public enum StartObserverModeEnum
	{
		Random = 0, ByIndex
	}

    public StartObserverModeEnum StartObserverMode;
    public int                  StartObserverIndex;
    /// <summary>
    /// Standard cameras, cleared and refilled in Awake; the animation and kill lists are appended
    /// to without clearing, so entries set in the inspector stay.
    /// </summary>
    public List<ObserverCamera> ObserverCams;
    public List<ObserverCamera> ObserverAnimationCameraList;
    public List<ObserverCamera> ObserverKillCamList;

    //current observer camera
    private ObserverCamera _currentCamera;

    //observe
    private int  CurrentObserveIndex;
    private bool _isObserved;
    /// <summary>
    /// True from Start until the first StartObserver call; a call made before Start already goes
    /// random.
    /// </summary>
    private bool _firstInitialized;
    public  AudioClip SwitchSound;

    //audio
    private BB_AudioSys _audioSystem;

    void Awake()
    {
        LoadSceneObjects();
    }

    void Start()
    {
        _audioSystem      = FindObjectOfType<BB_AudioSys>();
        _firstInitialized = true;
    }

    private void LoadSceneObjects()
    {
        ObserverCams.Clear();

        var cameras = FindObjectsOfType<ObserverCamera>().ToList();
        foreach (var observer in cameras)
        {
            switch (observer.ObserverType)
            {
                case ObserverCameraType.STANDART:
                    ObserverCams.Add(observer);
                    break;
                case ObserverCameraType.ANIMATION:
                    ObserverAnimationCameraList.Add(observer);
                    break;
                case ObserverCameraType.KILLCAMERA:
                    ObserverKillCamList.Add(observer);
                    break;
            }
        }

        StopObserve();
    }

    public void StartObserver()
    {
        if (_firstInitialized)
        {
            switch (StartObserverMode)
            {
                case StartObserverModeEnum.Random:

                    StartRandomObserve();
                    break;

                case StartObserverModeEnum.ByIndex:

                    SetObserverByIndex(StartObserverIndex);
                    break;
            }

            _firstInitialized = false;
        } else
        {
            StartRandomObserve();
        }
    }

    public void StartRandomObserve()
    {
		// Range with ints excludes the maximum, so the result is 0 to Count-1; an empty list gives
		// 0, and SetObserverCamera then logs and returns.
		var randomIndex = UnityEngine.Random.Range(0, ObserverCams.Count);
		SetObserverCamera(randomIndex, false, ObserverCameraType.STANDART);
    }

    public void SetObserverByIndex(int index)
    {
	    CurrentObserveIndex = index;
	    SetObserverCamera(CurrentObserveIndex, true, ObserverCameraType.STANDART);
    }

    public void StartAnimObserve()
    {
	    SetObserverCamera(0, true, ObserverCameraType.ANIMATION);
    }

	public bool CanStartKillCam()
	{
		// First throws on an empty list, so callers check the count beforehand as
		// NextPlayerObserver does; the null check only catches a null first entry.
		var killCameraObserver = ObserverKillCamList.First();
		if (killCameraObserver == null)
		{
			throw new System.NullReferenceException("No kill cam");
		}

		var behaviour = killCameraObserver.GetComponent<ObserverKillCameraBehaviour>();
		var result = behaviour.CanEnableKillCamera();

		return result;
	}

    public void NextPlayerObserver()
    {
		Debug.Log ("Next observe player : " + ObserverKillCamList.Count);

	    if (ObserverKillCamList == null || ObserverKillCamList.Count == 0)
	    {
		    return;
	    }

	    var canFollowPlayer = CanStartKillCam();
	    if (!canFollowPlayer)
	    {
			Debug.Log ("Cant enable kill camera");
		    return;
	    }

        // Selecting the kill camera also advances it to the next player inside SetObserverCamera.
        SetObserverCamera(0, true, ObserverCameraType.KILLCAMERA);
    }

    public void NextObserve()
    {
        CurrentObserveIndex++;
        // Wraps forward: with 3 cameras, index 2 becomes 3, which is past 2, so it returns to 0.
        if (CurrentObserveIndex > ObserverCams.Count - 1)
        {
            CurrentObserveIndex = 0;
        }

        SetObserverCamera(CurrentObserveIndex, true, ObserverCameraType.STANDART);
    }

    public void PrevObserve()
    {
        CurrentObserveIndex--;
        if (CurrentObserveIndex < 0)
        {
            // Wraps backward: from 0 it goes to -1 and then to Count-1, which is 2 with 3 cameras.
            CurrentObserveIndex = ObserverCams.Count - 1;
        }

        SetObserverCamera(CurrentObserveIndex, true, ObserverCameraType.STANDART);
    }

    public void StopObserve()
    {
        DisableAllCameras();

        _currentCamera = null;
        _isObserved    = false;
    }

    private void DisableAllCameras()
	{
        foreach (var observer in ObserverCams)
        {
            observer.StopObserve();
        }

        foreach (var observer in ObserverAnimationCameraList)
        {
            observer.StopObserve();
        }

	    foreach (var observer in ObserverKillCamList)
	    {
			observer.StopObserve();
	    }
    }

    /// <summary>
    /// index must lie within the list chosen by type; only an empty or missing list is caught.
    /// </summary>
    private void SetObserverCamera(int index, bool usesound = false, ObserverCameraType type = ObserverCameraType.STANDART)
    {
        List<ObserverCamera> currentObserverList = null;
        switch (type)
        {
            case ObserverCameraType.STANDART:
                currentObserverList = ObserverCams;
                break;
            case ObserverCameraType.ANIMATION:
                currentObserverList = ObserverAnimationCameraList;
                break;
			case ObserverCameraType.KILLCAMERA:
				currentObserverList = ObserverKillCamList;
	            break;
        }

        if (currentObserverList == null || currentObserverList.Count == 0)
        {
	        Debug.LogError("No observer cameras!");
	        return;
        }

        var targetObserver = currentObserverList[index];
        if (targetObserver == null)
        {
	        Debug.Log("No observer Camera");
	        return;
        }

        // Disabling everything first leaves a single camera and audio listener enabled.
        DisableAllCameras();

        targetObserver.StartObserve();

	    if (type == ObserverCameraType.KILLCAMERA)
	    {
		    var killCameraBehaviour = targetObserver.GetComponent<ObserverKillCameraBehaviour>();
		    if (killCameraBehaviour != null)
		    {
				// Each selection of the kill camera moves it on to the next player.
				killCameraBehaviour.NextPlayerTarget();
		    }
	    }
			
        _currentCamera = targetObserver;

        var animator = targetObserver.GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetTrigger(targetObserver.GetAnimationTriggerName());
        }

        if (targetObserver.camera != null)
        {
            // The switch sound plays only when requested and the camera component exists, at the
            // camera's transform.
            if (usesound)
            {
				BB_AudioSys.instance.Play(SwitchSound, targetObserver.camera.transform, 1f, 1f, false, true);
            }
        }

        // After an animation or kill camera this is 0, so Next and Prev then step through the
        // standard list from 0.
        CurrentObserveIndex = index;
        _isObserved         = true;
    }

    void Update()
    {
        if (!_isObserved)
        {
            return;
        }
    }

    public ObserverCamera GetCurrentObserveCamera()
    {
        return _currentCamera;
    }
}
