using System;
using UnityEngine;

/// <summary>
/// Plays a random emission clip at the main camera when created. Each physics step it flickers an
/// attached light and shakes the camera and sets its contrast. Both the sound and the shake are
/// skipped when _distance is positive and the main camera is farther away than that.
/// </summary>
public class SceneSfxBase : MonoBehaviour
{
	private Light lights;
	private TimeOutDestroy timeOutDestroy;
	
	public AudioClip[] _emissionSound;
	public float _distance;
	//prop shared
	public float _shakingForce = 3.0f;
	public float _constrastStr = 0.1f;
	
	//for spot shared
	public float _lightInertionScale = 6.0f;
	
	private void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
		timeOutDestroy = GetComponent<TimeOutDestroy>();
		lights = GetComponent<Light>();
		
		if (_distance > 0)
		{
			// If _distance is zero or less, the sound always plays.
			if (Camera.main != null && Vector3.Distance(transform.position, Camera.main.transform.position) > _distance)
				return;
		}
		
		if (_emissionSound.Length > 0)
		{
			int numEmissionSound = UnityEngine.Random.Range(0, _emissionSound.Length);
			// The clip is attached to the camera's transform rather than to this effect.
			if (Camera.main != null)
				BB_AudioSys.instance.Play(_emissionSound[numEmissionSound], Camera.main.transform, 0.3f,1.0f,true,false);
		}
	}
	
	private void FixedUpdate()
	{
		if (lights != null)
		{
			if (timeOutDestroy != null)
			{
				// Random flicker is scaled by GetProcent, so the light follows the object's
				// remaining lifetime.
				lights.intensity = UnityEngine.Random.value * _lightInertionScale * timeOutDestroy.GetProcent();
			}
			else
			{
				lights.intensity = UnityEngine.Random.value * _lightInertionScale;
			}
		}
		
		// The light flickers even when far away. Only the camera effects below depend on distance.
		if (_distance > 0)
		{
			if (Camera.main != null && Vector3.Distance(transform.position, Camera.main.transform.position) > _distance)
				return;
		}
		
		if (CameraControl.instance != null)
		{
			// These calls are made on every physics step while in range, not once. Contrast takes
			// half the shake force.
			CameraControl.instance.Shake(_shakingForce, 0);
			CameraControl.instance.SetContrastStr(_shakingForce/2);
			
			CameraControl.instance.SetContrastStr2(_constrastStr);
		}
	}
}
