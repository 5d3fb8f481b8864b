/*
 * Every LateUpdate, adds a sine or cosine offset to the position on each axis, using that axis's
 * Speed and Force. When Rotate is set, it also turns the object by the same waves scaled by
 * RotateForce. The offsets are added rather than assigned, so the motion is a per-frame sum whose
 * size depends on frame rate.
 */
using UnityEngine;

public class SinusMovement : MonoBehaviour {
    public bool Rotate;
    public Vector3 Speed = Vector3.one;
    public Vector3 Force = Vector3.one;
    public Vector3 RotateForce = Vector3.one;

    void LateUpdate() {
        this.transform.position += new Vector3(Mathf.Sin(Time.time * Speed.x) * Force.x,
            Mathf.Cos(Time.time * Speed.y) * Force.y,
            Mathf.Sin(Time.time * Speed.z) * Force.z);
        if (Rotate) {
            var euler = new Vector3(Mathf.Sin(Time.time * Speed.x) * RotateForce.x,
                Mathf.Cos(Time.time * Speed.y) * RotateForce.y,
                Mathf.Sin(Time.time * Speed.z) * RotateForce.z);
            this.transform.Rotate(euler);
        }
    }
}
