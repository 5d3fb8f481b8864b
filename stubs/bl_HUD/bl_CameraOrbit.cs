// Stand-in for the bl_HUD asset's bl_CameraOrbit: while enabled, the camera circles its Target at
// Distance, turning by itself at AutoRotateSpeed degrees a second, or by the mouse while the left
// button is held, and always looks at the target.
using UnityEngine;

namespace bl_Common
{
	public class bl_CameraOrbit : MonoBehaviour
	{
		public Transform Target;
		public float Distance = 20f;
		public float AutoRotateSpeed = 10f;
		public float XSpeed = 120f;
		public float YSpeed = 80f;
		public float YMinLimit = -10f;
		public float YMaxLimit = 80f;

		float x;
		float y;

		void OnEnable()
		{
			Vector3 angles = transform.eulerAngles;
			x = angles.y;
			y = Mathf.DeltaAngle(0f, angles.x);
		}

		void LateUpdate()
		{
			if (Target == null)
			{
				return;
			}

			if (Input.GetMouseButton(0))
			{
				x += Input.GetAxis("Mouse X") * XSpeed * Time.deltaTime;
				y -= Input.GetAxis("Mouse Y") * YSpeed * Time.deltaTime;
			}
			else
			{
				x += AutoRotateSpeed * Time.deltaTime;
			}
			x = Mathf.Repeat(x, 360f);
			y = Mathf.Clamp(y, YMinLimit, YMaxLimit);

			Quaternion rotation = Quaternion.Euler(y, x, 0f);
			transform.rotation = rotation;
			transform.position = Target.position + rotation * new Vector3(0f, 0f, -Distance);
		}
	}
}
