/*
 * Singleton camera rig controller. It moves CameraObject toward a follow target with SmoothDamp
 * and points it at a look target, and each frame it layers FOV easing, decaying shake, slow drift,
 * a smoothed roll and a sideways offset on top. Update runs FOV, shake and contrast decay, and
 * LateUpdate runs the shake step a second time when OnLateUpdate is set. CameraTranslate is not
 * run by this class's update methods; ChangeCustom calls it once. Awake reads Camera.main's field
 * of view as the default, so the main camera must exist by then.
 */
using bl_Common;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Black Bird/Camera/CameraControl")]
public class CameraControl : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static CameraControl instance;

    public VehShip Vehicle;
    public GameObject ObjectPrefab;
    public Transform CameraObject;
    public Transform TranslateTargetObject;
    public Transform FrontalVeiwObject;
    public List<GameObject> MoveEffects;
	private bl_CameraOrbit _blCameraOrbit;

    public float _TranslateSmoothness = 10.0f;
    /// <summary>
    /// The smooth time currently in use. The assign, swap and custom methods overwrite it.
    /// </summary>
    private float _translateSmoothness = 10.0f;
    public bool OnLateUpdate;
	/// <summary>
	/// Defaults to 0 and is multiplied into the smooth time, so the move time stays 0 until
	/// SetTransSmAdd sets a value.
	/// </summary>
	private float _translateSmoothnessAdd;

    public bool _shakeEnable = true;

    /// <summary>
    /// The shake timers are clamped to 0.14 and 0.35 by Shake and drain at a third of real time. A
    /// full 0.14 therefore lasts about 0.42 s.
    /// </summary>
    public float _shakingTime;
    public float _shaking2LayerTime;
    float _shakeForce = 20.0f;
    Vector3 camSpeed = Vector3.zero;
    Vector3 _shakeOnFrame = Vector3.zero;

    public float _transXAddMax;
    public float _transXAdd;
    float _transXAddSmoothRef;

    public float _transXAddSmooth = 20;

    public float _turnZAddMax;
    public float _turnZAdd;
    float _turnZAddSmoothRef;

    public float _turnZAddSmooth = 10.0f;

    public bool _enableTranslate = true;

    public float CAMERAFOVDEF;
    public float _cameraFOVDest;
    public float _cameraFOV;
    /// <summary>
    /// The destination FOV is clamped into this range before easing.
    /// </summary>
    public float[] _cameraFOVClamp = new float[2] { 17.5f, 40.0f };
    public float _cameraFOVAddive;
    public float _cameraFOV_ref;

    public bool _cameraDreif = true;

    public float _cameraDrift = 0;

    public bool _cinimatic;

    /// <summary>
    /// ContrastUpdate steps each current value back down to its minimum after SetContrastStr or
    /// SetContrastStr2 raises it.
    /// </summary>
    public float _contrastLimMin = 0.8f;
    public float _contrastLimMinCurrent = 0.8f;
    public float _contrastLimMin2 = 0.8f;
    public float _contrastLimMinCurrent2 = 0.8f;
    public bool RepeatImpulse;

    /// <summary>
    /// Blocks CameraTranslate and the rotate and offset part of the shake step. Timers and
    /// smoothing keep advancing meanwhile.
    /// </summary>
    [HideInInspector]
    public bool _blockTranslate;
    void Awake()
    {
        instance = this;
        _translateSmoothness = _TranslateSmoothness;
        CAMERAFOVDEF = Camera.main.fieldOfView;
        _cameraFOVDest = Camera.main.fieldOfView;
        _cameraFOV = Camera.main.fieldOfView;
    }
    void Start()
    {

        // When a prefab is given, its VehShip replaces any vehicle set in the Inspector.
        if (ObjectPrefab != null)
        {
            this.Vehicle = ObjectPrefab.GetComponent<VehShip>();
        }

        if (Vehicle != null)
        {
            Vehicle.cameraControl = this;
        }

        if (RepeatImpulse)
        {
            // A small shake every 0.2 s. It is ignored while shake is disabled.
            InvokeRepeating("RepeatImpulseUpdate", 0.2f, 0.2f);
        }


    }
    void RepeatImpulseUpdate()
    {
        this.Shake(0.1f, 0.1f);
    }
    public void AssignLook(Transform nTarget = null)
    {
        FrontalVeiwObject = nTarget;
    }

    /// <summary>
    /// A null target keeps the current one. repos snaps position and rotation at once, and the
    /// smoothness is always replaced.
    /// </summary>
    public void AssignToObject(Transform nTarget = null, bool repos = true, float Smoothness = 10.0f)
    {

        if (nTarget != null)
        {
            TranslateTargetObject = nTarget;
        }

        if (TranslateTargetObject != null)
        {
            if (repos)
            {
                CameraObject.position = TranslateTargetObject.transform.position;
                CameraObject.rotation = TranslateTargetObject.transform.rotation;
            }
        }

        _translateSmoothness = Smoothness;
        
    }

    public void ChangeBackToFrontal(float smooth = 30.0f)
    {
        // Swaps the follow and look targets, for example to switch from a rear view to a frontal
        // view.
        Transform tmp = FrontalVeiwObject;
        FrontalVeiwObject = TranslateTargetObject;
        TranslateTargetObject = tmp;
        _translateSmoothness = smooth;
    }

    /// <summary>
    /// translate must not be null. The smooth time is set to 1 and the rotation is copied before
    /// one translate step.
    /// </summary>
    public void ChangeCustom(Transform translate, Transform look)
    {
        _translateSmoothness = 1;
        FrontalVeiwObject = look;
        TranslateTargetObject = translate;
        CameraObject.rotation = translate.rotation;
        CameraTranslate();
    }

    void Update()
    {
        FOvUpdate();

        ShakeUpadate();

        ContrastUpdate();
    }

    /// <summary>
    /// Finds bl_CameraOrbit on this GameObject once and caches it. It throws if none exists.
    /// </summary>
    public void StateOrbitCamera(Transform target, bool state = true)
    {
        if(_blCameraOrbit == null)
        {
            _blCameraOrbit = GetComponent<bl_CameraOrbit>();
        }

        if(_blCameraOrbit == null)
        {
            throw new System.NullReferenceException("Can start camera orbit, need script");
        }

        _blCameraOrbit.Target = target;
        _blCameraOrbit.enabled = state;
    }

    void LateUpdate()
    {
        if (!OnLateUpdate)
        {
            return;
        }

        ShakeUpadate();
    }

    public void CameraTranslate()
    {
        if(_blockTranslate)
        {
            return;
        }

        if (_cinimatic && !_enableTranslate)
        {
            return;
        }

        if (TranslateTargetObject != null)
        {
            // The smooth time is _translateSmoothness × _translateSmoothnessAdd × 0.017, for
            // example 10 × 1 × 0.017 = 0.17 s. camSpeed carries the velocity between calls.
            CameraObject.position = Vector3.SmoothDamp(CameraObject.position, TranslateTargetObject.position, ref camSpeed, _translateSmoothness * _translateSmoothnessAdd *0.017f); ;
        }

        if (FrontalVeiwObject != null)
        {
           
            CameraObject.transform.LookAt(FrontalVeiwObject);
        }
        
    }

    /// <summary>
    /// Wraps at most one turn before clamping. For example, -370 becomes -10 and is then clamped to
    /// min..max.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

    public void FOvSet(float fov)
    {
        _cameraFOVDest = fov;
    }

    public void FOvAddSet(float fov)
    {
        _cameraFOVAddive = fov;
    }

    public void FOvAdd(float fov)
    {
        _cameraFOV += fov;
    }

    void FOvUpdate()
    {
        // Eases toward the clamped destination over about 0.3 s. For example, FOvSet(60) settles
        // at 40. FOvAdd only bumps the current value, which then eases back.
        _cameraFOV = Mathf.SmoothDamp(_cameraFOV, Mathf.Clamp(_cameraFOVDest, _cameraFOVClamp[0], _cameraFOVClamp[1]), ref _cameraFOV_ref, 300 / 1000f);
        Camera.main.fieldOfView = _cameraFOV;
    }

    public float GetFOvDef()
    {
        return CAMERAFOVDEF;
    }

    public void SetEnableShake(bool state)
    {
        _shakeEnable = state;
    }

    void ShakeUpadate()
    {
        if (!_shakeEnable)
        {
            _shakingTime = 0;
            _shaking2LayerTime = 0;
        }
        else
        {
            if (_shakingTime > 0)
            {
                // Drains at one third of deltaTime per call. This runs again in LateUpdate when
                // OnLateUpdate is set.
                _shakingTime -= Time.deltaTime / 3;
            }
            if (_shaking2LayerTime > 0)
            {
                _shaking2LayerTime -= Time.deltaTime / 3;
            }
        }
        
        float __X = 0;
        float __Y = 0;

        float drift_z = 0;

        // The drift angles oscillate with Time.time. drift_z is scaled by _cameraDrift, which
        // defaults to 0.
        if (_cameraDreif)
        {
            float xf = Time.time;
            drift_z = (Mathf.Sin(xf) * 4.0f + Mathf.Cos(xf / 2.0f) * 7.0f) * _cameraDrift;
            __X = (Mathf.Sin(xf) - Mathf.Cos(xf) / 2.0f) / 2.0f;
            __Y = (Mathf.Sin(xf) / 2.0f - Mathf.Cos(xf * 2.0f)) / 2.0f;

            
        }

        // x scales with both timers, y with half the first layer plus the second, and z with the
        // second layer only. For example, a first-layer time of 0.14 with force 20 gives x up to
        // 2.8 × deltaTime.
        _shakeOnFrame.Set(Random.Range(-1.0f, 1.0f) * ((_shakingTime + _shaking2LayerTime) * _shakeForce) * Time.deltaTime, Random.Range(-1.0f, 1.0f) * ((_shakingTime * _shakeForce) / 2.0f + _shaking2LayerTime) * Time.deltaTime, (_shaking2LayerTime * _shakeForce) * Time.deltaTime);


        // The roll's smooth time is _turnZAddSmooth / 10. SetTurnZ's default of 50 gives 5 s.
        _turnZAdd = Mathf.SmoothDamp(_turnZAdd, _turnZAddMax, ref _turnZAddSmoothRef, _turnZAddSmooth * (100.0f / 1000.0f));

        // Unlike the roll, this smooth time is used in seconds directly, so the default 20 means
        // 20 s.
        _transXAdd = Mathf.SmoothDamp(_transXAdd, _transXAddMax, ref _transXAddSmoothRef, _transXAddSmooth);

        if (_blockTranslate)
        {
            return;
        }

        // Rates in degrees per second are scaled by deltaTime. The fixed sine and cosine roll term
        // applies even when drift is off.
        CameraObject.transform.Rotate(((_shakeOnFrame.x * 10) + __X) * Time.deltaTime, ((_shakeOnFrame.y * 10) + __Y) * Time.deltaTime, ((_shakeOnFrame.z * 10) + _turnZAdd + drift_z + (Mathf.Sin(Time.time / 1.5f) * 4 + Mathf.Cos(Time.time / 2) * 7)) * Time.deltaTime);
        // The offset is added on each call along this component's right axis, not CameraObject's.
        CameraObject.transform.position += transform.right * _transXAdd + _shakeOnFrame;
    }


    /// <summary>
    /// Amounts add up but are clamped to 0.14 and 0.35. While shake is disabled, calls do nothing.
    /// </summary>
    public void Shake(float time, float layer2Time = 0)
    {
        if (!_shakeEnable)
        {
            return;
        }

        _shakingTime += time;
        _shaking2LayerTime += layer2Time;
        float maxTime = 0.14f;
        float maxTimeL2 = 0.35f;
        _shakingTime = Mathf.Clamp(_shakingTime, 0, maxTime);
        _shaking2LayerTime = Mathf.Clamp(_shaking2LayerTime, 0, maxTimeL2);
    }

    public void SetTurnZ(float z, float sm = 50.0f)
    {
        _turnZAddMax = z;
        _turnZAddSmooth = sm;
    }
    public void SetTransX(float x)
    {
        _transXAddMax = x;
    }
	public void SetTransSmAdd(float x)
	{
		_translateSmoothnessAdd = x;
	}
    public void SetContrastStr(float time)
    {
        _contrastLimMinCurrent = time;
    }

    public void SetContrastStr2(float time)
    {
        _contrastLimMinCurrent2 = time;
    }

    public void ContrastUpdate()
    {
        if (_contrastLimMinCurrent > _contrastLimMin)
        {
            // Drops 0.05 per frame. A value below the minimum is snapped back to it on the next
            // frame, so it can dip one step under first.
            _contrastLimMinCurrent -= 0.05f;
        }
        else
        {
            _contrastLimMinCurrent = _contrastLimMin;
        }

        if (_contrastLimMinCurrent2 > _contrastLimMin2)
        {
            _contrastLimMinCurrent2 -= 0.05f;
        }
        else
        {
            _contrastLimMinCurrent2 = _contrastLimMin2;
        }
    }

    /// <summary>
    /// Also resets the roll target to 0. _enableTranslate only blocks translation while _cinimatic
    /// is set.
    /// </summary>
    public void SetEnableTranslate(bool state)
    {
        _enableTranslate = state;
        SetTurnZ(0.0f, 50.0f);
    }

	public float GetCameraTranslateSmoothess()
	{
	
		// Returns the Inspector value, not the smoothness currently in use.
		return _TranslateSmoothness;
	}

    /// <summary>
    /// Null entries are skipped, but the list itself must exist.
    /// </summary>
    public void StateMoveEffects(bool state)
    {
        foreach (GameObject gb in MoveEffects)
        {
            if (gb != null)
            {
                gb.gameObject.SetActive(state);
            }
        }
    }
}
