/*
 * Plays the landing camera animation. Initialization stores the camera, vehicle and animator and
 * disables the animator, so it must run before the landing calls. OnLandingStart parents the
 * camera to the vehicle's animation root and blocks its own movement. It then enables the
 * animator, and while that plays, Update pins the camera to the root's origin every frame.
 * OnLandingEnd unparents the camera and turns all of this off again.
 */
using UnityEngine;

public class CameraAnimationControl : MonoBehaviour {

    public CameraControl _cameraControl;
    public VehShip _vehicle;
    public Animator _animator;

    private bool _animationIsPlayed = false;

	// Use this for initialization
	public void Initialization (CameraControl cameraControl, VehShip veh, Animator anim) {
	    _cameraControl = cameraControl;
        _vehicle = veh;
        _animator = anim;
        _animator.enabled = false;
	}

    public void OnLandingStart()
    {
        _cameraControl.transform.SetParent(_vehicle.CameraAnimarionRoot.transform);
        _cameraControl._blockTranslate = true;
        _cameraControl.transform.position = Vector3.zero;
        _cameraControl.transform.localPosition = Vector3.zero;
        _cameraControl.transform.rotation = Quaternion.identity;
        _animator.enabled = true;
        _animator.SetBool("Landing", true);
        _animationIsPlayed = true;
    }

    public void OnLandingEnd()
    {
        _cameraControl.transform.SetParent(null);
        _cameraControl._blockTranslate = false;
        _animator.SetBool("Landing", false);
        _animator.enabled = false;
        _animationIsPlayed = false;
    }

    // Update is called once per frame
	void Update () {
        if (!_animationIsPlayed)
            return;
        _cameraControl.transform.position = Vector3.zero;
        _cameraControl.transform.localPosition = Vector3.zero;
        _cameraControl.transform.localRotation = Quaternion.identity;
	}
}
