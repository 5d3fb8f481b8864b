/*
 * Plays a random fly-by sound at the camera and shakes it when this object comes within 60 units,
 * for every vehicle except the global player. Two coroutines run: one waits for a main camera, and
 * the other checks the distance every 0.1 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyByBehaviour : MonoBehaviour
{
    public VehShip              _vehicle;
    public List<AudioClip>     _flyBySound;

    private Camera              _camera;
    private CameraControl _cameraControl;

    private AudioSource         _currentFlyBy;

    void Start()
    {
        if (_vehicle != null && _vehicle._isGlobalPlayer)
        {
            return;
        }

        StartCoroutine(GetCamera());
        StartCoroutine(UpdateFlyBy());
    }

    IEnumerator GetCamera()
    {
        while (Camera.main == null)
        {
            yield return false;
        }

        _camera         = Camera.main;
        _cameraControl  = _camera.GetComponent<CameraControl>();
    }

    IEnumerator UpdateFlyBy()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);

            if (_camera != null)
            {
                float distance = Vector3.Distance(_camera.transform.position, transform.position);

                if (distance <= 60.0f)
                {
                    PlayFlyBy();
                }
            }

        }
    }

    public void PlayFlyBy()
    {
        // A new sound starts only when the previous source reference is null or its object
        // destroyed, so one fly-by plays at a time.
        if (_currentFlyBy != null)
        {
            return;
        }

        if (_camera == null)
        {
            return;
        }

        if (_flyBySound.Count <= 0)
        {
            return;
        }

        AudioClip clip  = _flyBySound[ Random.Range(0, _flyBySound.Count)];
        if (clip != null && BB_AudioSys.instance != null)
        {
            // Pitch varies at random between 0.95 and 1.05.
            _currentFlyBy   = BB_AudioSys.instance.Play(clip, _camera.transform, 1.0f, Random.Range(0.95f, 1.05f), true);
        }

        if (_cameraControl != null)
        {
            _cameraControl.Shake(1.0f, 2.0f);
        }
    }
}
