/*
 * Mouse orbit camera with momentum. Holding the right button eases the angular velocities xf and
 * yf toward the mouse motion; otherwise yaw drifts by localForce_x each frame. The velocities are
 * added to the angles and lose 4% per frame. The scroll wheel zooms within
 * distanceMin..distanceMax, and a linecast from the target pulls the distance in to the first hit.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Camera/Camera Orbit")]
public class CameraOrbitMouse : MonoBehaviour
{

	public Transform target;
	float xf = 0.0f;
	float ref_xf;
	float x = 0.0f;
	public float distance = 5.0f;
	public float xSpeed = 120.0f;

	float yf = 0.0f;
	float ref_yf;
	float y = 0.0f;

	public float ySpeed = 120.0f;

	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;

	public float distanceMin = .5f;
	public float distanceMax = 15f;

	public float localForce_x = 0.02f;
	// Use this for initialization
	private void Start()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		// Make the rigid body not change rotation
		if (rigidbody)
		{
			rigidbody.freezeRotation = true;
		}
	}
	
	private void LateUpdate()
	{
		if (target)
		{
			// if mouse clicked move camera
			if (Input.GetMouseButton(1))
			{
                // Mouse motion is scaled by distance, so the camera turns faster when it is
                // farther out.
                xf = Mathf.SmoothDamp(xf, Input.GetAxis("Mouse X") * distance, ref ref_xf, Time.deltaTime*10);
                yf = Mathf.SmoothDamp(yf, -Input.GetAxis("Mouse Y") * distance, ref ref_yf, Time.deltaTime * 10);

			}
			else// if no move see around
			{
				x -= localForce_x;
			}

			x += xf;
			// The momentum decays each frame. For example, 1 degree per frame falls to about 0.66
			// after ten frames.
			xf*= 0.96f;
			y += yf;
			yf*= 0.96f;

			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel")*   5f, distanceMin, distanceMax);
			
			RaycastHit hit;
			// Tests against last frame's camera position, from target outward.
			if (Physics.Linecast(target.position, transform.position, out hit))
			{
				// The hit overwrites the stored distance, so the camera stays that close until the
				// wheel moves it out.
				distance = hit.distance;
			}
			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
            Vector3 position = rotation * negDistance  + target.position;
            
            transform.rotation = rotation;
			transform.position = position;
		}
	}
	
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp(angle, min, max);
	}
}
