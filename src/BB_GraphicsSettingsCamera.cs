/*
 * Applies the stored graphics settings at start. It also passes the saved shake state to the main
 * camera's CameraControl when both exist.
 */
using UnityEngine;

public class BB_GraphicsSettingsCamera : MonoBehaviour {
	public BB_GraphicsSettingsCamera () {}

	void Start () {
		if (BB_Settings.instance != null) {
				BB_Settings.instance.UseGraphicSettings();
		}
		CameraControl control = Camera.main.GetComponent<CameraControl>();
		if (control != null && BB_Settings.instance != null)
			control.SetEnableShake(BB_Settings.instance.GetShakeControlState());
	}
}
