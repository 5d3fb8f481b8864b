/*
 * When a TV-guided shot launches, finds the UI missile controller and, if one exists, enables this
 * camera and registers with it.
 */
using UnityEngine;

public class WeapBulletTVCamera : MonoBehaviour {

	[Header("Setup TV camera")]
	public Camera _tvCamera;

	WeapBullet _currentBullet;
	UiPlayerTVMissileController uiPlayerTvMissileController;

	//Link from WeapBullet
	public void Initialize ()
	{
		uiPlayerTvMissileController = FindObjectOfType<UiPlayerTVMissileController> ();
		if (uiPlayerTvMissileController != null) {
			_tvCamera.gameObject.SetActive (true);
			uiPlayerTvMissileController.SetCurrentCamera (this);
		}


	}
}
