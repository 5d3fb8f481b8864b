/*
 * Keyboard orbit camera. The horizontal and vertical axes turn yaw and pitch around target, pitch
 * is clamped to yMinLimit..yMaxLimit, and the camera is set distance units behind the target each
 * LateUpdate. Start seeds the angles from the current rotation, so the camera does not jump.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour
{

    public Transform target;
    public float distance = 10.0f;

    public float xSpeed = 240.0f;
    public float ySpeed = 60.0f;

    public int yMinLimit = -20;
    public int yMaxLimit = 80;

    float x = 0.0f;
    float y = 0.0f;

    public void Start()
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

    public void LateUpdate()
    {
        if (target)
        {
            // Uses a fixed 0.02 instead of deltaTime, so the turn rate follows the frame rate. For
            // example, a full axis with xSpeed 240 gives 4.8 degrees per frame.
            x -= Input.GetAxis("Horizontal") * xSpeed * 0.02f;
            y += Input.GetAxis("Vertical") * ySpeed * 0.02f;

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            // Rotating (0, 0, -distance) places the camera behind the target along its view
            // direction.
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    /// <summary>
    /// Wraps one turn at most, then clamps.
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
