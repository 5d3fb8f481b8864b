/*
 * Drives the hangar loadout camera: each frame it eases the main camera toward a look-at transform
 * and a target point, then the current mode picks the next targets and field of view. Preset modes
 * aim at fixed transforms, while custom mode orbits the center from keyboard and mouse input. Q
 * toggles custom mode and starts or stops the BB_Customizer preview.
 */
using UnityEngine;

public class BB_LodoutCamera : MonoBehaviour
{
	public static BB_LodoutCamera instance;
	
	public Transform LDCenterTf;
	public Transform LDCameraStdTf;
	public Transform LDCameraMssTf;
	public Transform LDCameraMssLook;
	public Transform LDCameraGunsTf;
	public Transform LDCameraGunsLook;
	public Transform LDCameraDecalsTf;
	public Transform LDCameraDecalsLook;
	
	public AudioClip SwitchSound;
	
	public float _translateSmoothness = 10f;
	public float _rotateSmoothness = 2f;

	public float StdRotateY = 0.01f;
	
	private Vector3 camSpeed = Vector3.zero;
    private Vector3 camSpeed2 = Vector3.zero;
	private Transform Look;
	private Vector3 Translate;
	
	private int CameraMode;
	
	public const int LOOK_STD = 0;
	public const int LOOK_MISSILES = 1;
	public const int LOOK_GUNS = 2;
	public const int LOOK_DECALS = 3;
    public const int LOOK_CUSTOM = 4;
	
	private float CAMERAFOVDEF = 0.0f;
	public float _cameraFOVDest = 0.0f;
	public float _cameraFOV = 0.0f;
	public float _cameraFOV_ref = 0.0f;
	
	private void Awake()
	{
		instance = this;
		// Requires a camera tagged MainCamera when this wakes; its FOV becomes the default used by
		// the standard, guns and custom modes.
		CAMERAFOVDEF = Camera.main.fieldOfView;
		_cameraFOVDest = Camera.main.fieldOfView;
		_cameraFOV = Camera.main.fieldOfView;
	}
	
	
	private float x = 0.0f;
	private float y = 0.0f;
	public float distance = 10.0f;
	public float distanceMin = 5f;
	public float distanceMax = 15f;
	public float xSpeed = 320.0f;
	public float ySpeed = 100.0f;
	
	public int yMinLimit = -20;
	public int yMaxLimit = 80;

	private float x1 = 0f;
	private float x2 = 0f;
	
	bool rotateMode = false;
	
	
	void Start () 
	{
		var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

		if(rigidbody)
			rigidbody.freezeRotation = true;

		SetCameraLookMode();
	}
	
	

	void Update()
	{
		CameraUpdate();
        // In custom mode Q also zooms in while held, and CameraUpdate runs first, so the press
        // that ends the mode shortens distance for that frame.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (!BB_RequestOperator.instance.GetActivateStatus() && !Hangar.instance.IsLoading())
            {
                SetCustomizeRotateMode(!rotateMode);
            }
        }
	}
	
	public void SetCustomizeRotateMode(bool IsTrue)
	{
        Debug.Log("CHANGE MODE: " + IsTrue);
		rotateMode = IsTrue;
		
		if(rotateMode)
		{
            SetCameraLookMode(BB_LodoutCamera.LOOK_CUSTOM);
			BB_Customizer.instance.OnPreviewStart();
		}
		else
		{
            SetCameraLookMode(BB_LodoutCamera.LOOK_STD);
			BB_Customizer.instance.OnPreviewStop();
		}
			
		BB_AudioSys.instance.Play(SwitchSound, transform, 1.0f, 1.0f);
	}
	
	public void CameraSet(Transform  look, Vector3 translate)
	{
		Look = look;
		Translate = translate;
	}
	
	public void SetCameraLookMode(int mode = LOOK_STD)
	{
		CameraMode = mode;
        if (mode != LOOK_CUSTOM)
        {
            rotateMode = false;
        }
	}
	
	private void CameraUpdate()
	{
        if (Look != null)
		    Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation, Quaternion.LookRotation(Look.position - Camera.main.transform.position), Time.deltaTime * _rotateSmoothness);
		
		// Motion uses the Look and Translate set by the previous frame's switch, so a mode change
		// shows one frame later. Smooth time is _translateSmoothness × 0.017, so 10 gives about
		// 0.17 s.
		Camera.main.transform.position = Vector3.SmoothDamp(Camera.main.transform.position, Translate, ref camSpeed , _translateSmoothness * 0.017f);
		switch(CameraMode)
		{
			case  LOOK_STD:
				
				CameraSet(LDCenterTf,LDCameraStdTf.position);

			    if (LDCenterTf != null)
				    LDCenterTf.Rotate(0,StdRotateY,0);
				
				FOvSet(GetFOvDef());
				break;
			case LOOK_MISSILES:
				CameraSet(LDCameraMssLook,LDCameraMssTf.position);
				FOvSet(20);
				ResetCamera();
				break;
			case LOOK_GUNS:
				CameraSet(LDCameraGunsLook,LDCameraGunsTf.position);
				FOvSet(GetFOvDef());
				ResetCamera();
				break;
			case LOOK_DECALS:
				CameraSet(LDCameraDecalsLook,LDCameraDecalsTf.position);
				FOvSet(20);
				ResetCamera();
				break;
			case LOOK_CUSTOM:

					if(Input.GetMouseButton(0) || Input.GetMouseButton(1)){
						 // Mouse movement is only added while a button is held. Example: Mouse X =
						 // 1 and deltaTime 0.02 give x1 = 0.4, and with no keyboard input x grows
						 // by 0.4 × 320 × 0.02 = 2.56 degrees.
						 x1 = 20 * Input.GetAxis("Mouse X") * Time.deltaTime;
						 x2 = 20 * Input.GetAxis("Mouse Y") * Time.deltaTime;
					}else{
						x1 = 0;
						x2 = 0;
					}
				
				x -= (Input.GetAxis("Horizontal")-x1) * xSpeed * Time.deltaTime;
				y += (Input.GetAxis("Vertical")-x2) * ySpeed * Time.deltaTime;
				y = ClampAngle(y, yMinLimit, yMaxLimit);

                if (Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.Plus))
                {
                    distance -= 3 * Time.deltaTime;
                }
                else if (Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.KeypadMinus) || Input.GetKey(KeyCode.Minus))
                {
                    distance += 3 * Time.deltaTime;
                }

                // Each scroll unit moves the camera 5 units closer or farther, and the result
                // stays within distanceMin..distanceMax (5..15 by default).
                distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);

				var rotation = Quaternion.Euler(y, x, 0);

                // The offset keeps the x and y of LDCameraStdTf's world position and uses
                // -distance as z; it is then rotated and placed around the center.
                Vector3 position = rotation * new Vector3(LDCameraStdTf.position.x, LDCameraStdTf.position.y, -distance) + LDCenterTf.position;

				CameraSet(LDCenterTf,position);
				FOvSet(GetFOvDef());
				
				break;
		}
		
		FOvUpdate();
	}
	private void ResetCamera()
	{
		LDCenterTf.rotation = Quaternion.Euler(0,0,0);
	}
	
	
	public void FOvSet(float fov)
	{
		_cameraFOVDest = fov;
	}
	
	public void FOvAdd(float fov)
	{
		_cameraFOV += fov;
	}
	
	private void FOvUpdate()
	{
		// Smooth time is 100 × deltaTime, about 1.6 s at 0.016 s per frame, so it varies with
		// frame rate; values added through FOvAdd ease back toward the destination here.
		_cameraFOV = Mathf.SmoothDamp(_cameraFOV, _cameraFOVDest, ref _cameraFOV_ref,100 * Time.deltaTime);
		Camera.main.fieldOfView = _cameraFOV;
	}
	public float GetFOvDef()
	{
		return CAMERAFOVDEF;
	}

	/// <summary>
	/// Wraps only one turn: 400 becomes 40 before clamping, while 800 becomes 440 and clamps to
	/// max.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp(angle, min, max);
	}
}
