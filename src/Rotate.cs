/*
 * Turns the object each frame by RotateAngle times RotateSpeed degrees per second, in local space,
 * so the speed does not depend on frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
    public Vector3 RotateAngle = Vector3.zero;
    public float RotateSpeed = 10;
    
    void Update() {
        this.transform.Rotate(RotateAngle*RotateSpeed * Time.deltaTime);
    }
}
