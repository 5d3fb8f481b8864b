using UnityEngine;

/// <summary>
/// On spawn, shakes the camera when the camera is within _shakeDistance, then sets the camera
/// contrast strength.
/// </summary>
[AddComponentMenu("Black Bird/FX/Post Process FX")]
public class Fx : MonoBehaviour
{
    public float _shakingForce = 0.0f;
    public float _shakeDistance = 0.0f;

    void Start()
    {
        if (_shakeDistance > 0)
        {
            float power = 0.0f;

            float distance = Vector3.Distance(transform.position, Camera.main.transform.position);

            if (distance > _shakeDistance)
            {
                return;
            }


            // Power falls with distance: at 25 of 100 units it is 0.75, and at the edge it is 0.
            power = 1.0f - distance / _shakeDistance;

            CameraControl.instance.Shake(power, 0.00f);
        }

        CameraControl.instance.SetContrastStr(_shakingForce);
    }

    void Update()
    {

    }
}
