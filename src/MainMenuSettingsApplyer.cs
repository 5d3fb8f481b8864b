/*
 * On start, loads and applies saved options if a Settings component is assigned.
 */
using UnityEngine;

public class MainMenuSettingsApplyer : MonoBehaviour {

	public bl_AllOptions Settings;
	
	void Start () {
		if(Settings != null)
			Settings.LoadAndApply();
	}
}
