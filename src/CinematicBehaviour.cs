/*
 * Plays a WellFired USSequencer cutscene and keeps the player's camera control off while it runs.
 * PlayCinematic starts the PlayRoute coroutine, which starts the sequence, waits for the end of
 * the frame, disables CameraControl with Prepare, polls IsComplete once per frame and calls
 * Complete to turn the camera back on. The CameraControl reference is looked up on first use and
 * then cached.
 */
using WellFired;
using System.Collections;
using UnityEngine;

public class CinematicBehaviour : MonoBehaviour 
{
    public USSequencer _sequencer;

    private CameraControl _cameraControl;
    
    private CameraControl CameraControl
    {
        get
        {
            // Unity's overloaded null check is also true for a destroyed object, so the scene is
            // searched again after the cached camera is gone.
            if (_cameraControl == null)
            {
                _cameraControl = FindObjectOfType<CameraControl>();
            }
            return _cameraControl;
        }
    }

    private HudSystemController _hudSystem;

    private HudSystemController HudSystem
    {
        get
        {
            if (_hudSystem == null)
            {
                _hudSystem = FindObjectOfType<HudSystemController>();
            }
            return _hudSystem;
        }
    }

    public bool _playOnStart = true;

    public void PlayCinematic()
    {
        // Without a sequencer no coroutine starts, so Prepare and Complete never run and the
        // camera stays as it was.
        if (_sequencer == null)
        {
            return;
        }
        StartCoroutine(PlayRoute());
    }

    void Start()
    {
        if (_playOnStart)
        {
            PlayCinematic();
        }
    }

    void Prepare()
    {
        CameraControl._blockTranslate = true;
        CameraControl.enabled = false;
        Debug.LogError("Prepare");
    }

    void Complete()
    {
        CameraControl._blockTranslate = false;
        CameraControl.enabled = true;
        Debug.LogError("Complete");
    }

    IEnumerator PlayRoute()
    {
        _sequencer.Play();
        // Prepare runs only after the frame in which Play was called has finished.
        yield return new WaitForEndOfFrame();
        Prepare();
        // Complete must follow Prepare, or translation stays blocked and CameraControl stays
        // disabled.
        while (_sequencer.IsComplete == false)
        {
            yield return null;
        }
        Complete();
    }
}
