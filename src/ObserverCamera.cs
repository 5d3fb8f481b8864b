/*
 * Makes a scene camera switchable, turning its Camera and AudioListener on and off together and
 * caching each after the first lookup. Start records the starting pose, and while enabled with
 * CameraDreif set, Update drifts position and rotation around that pose on slow sine waves.
 */
using UnityEngine;

[System.Serializable]
public class ObserverCamera : MonoBehaviour
{
    public  ObserverCameraType ObserverType;
    public  string             AnimationTriggerName = "FlyAnimation";
    private Camera             _camera;
    private AudioListener      _audioListener;

    private bool _enabled = true;

    public  bool     CameraDreif = true;
    private Vector3 DefaultRotation;
    private Vector3 DefaultPosition;

    protected bool Enabled
    {
        get { return _enabled; }
        set
        {
            _enabled           = value;
            // Both a Camera and an AudioListener must be on the object, or setting this throws.
            Camera.enabled     = _enabled;
            AudioListener.enabled = _enabled;
        }
    }

    private Camera Camera
    {
        get { return _camera ?? (_camera = GetComponent<Camera>()); }
    }

    private AudioListener AudioListener
    {
        get { return _audioListener ?? (_audioListener = GetComponent<AudioListener>()); }
    }

    public void StartObserve()
    {
        Enabled = true;
    }

    public void StopObserve()
    {
        Enabled = false;
    }

    protected virtual void Start()
    {
        // Drift is computed from these each frame, so offsets never accumulate.
        DefaultPosition = transform.position;
        DefaultRotation = transform.rotation.eulerAngles;
    }

    protected virtual void Update()
    {
        if (!Enabled || !CameraDreif)
        {
            return;
        }

        // Example: at time 0 the offsets are x +0.33, y 0 and z 0; over time they stay within
        // ±0.33, ±0.5 and ±1, repeating about every 12.6, 18.8 and 25.1 seconds.
        var wobbleMultiplyerForX            = Mathf.Sin(Time.time / 3) / 2;
        var wobbleMultiplyerForY            = Mathf.Cos(Time.time / 2) / 3;
        var anotherWobbleMultiplyerForRoll = Mathf.Sin(Time.time / 4);

        transform.position = new Vector3(DefaultPosition.x + wobbleMultiplyerForY,
                                         DefaultPosition.y + wobbleMultiplyerForX,
                                         DefaultPosition.z + anotherWobbleMultiplyerForRoll);

        // The same values are reused as degrees, with yaw doubled.
        transform.rotation = Quaternion.Euler(DefaultRotation.x + wobbleMultiplyerForY, DefaultRotation.y + wobbleMultiplyerForX * 2, DefaultRotation.z + anotherWobbleMultiplyerForRoll);
    }

    public string GetAnimationTriggerName()
    {
        return AnimationTriggerName;
    }
}
