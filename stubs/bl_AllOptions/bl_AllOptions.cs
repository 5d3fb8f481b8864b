// Stand-in for the options-menu asset's bl_AllOptions: it loads the options it stored in PlayerPrefs and applies
// them (quality level and volume).
using UnityEngine;

public class bl_AllOptions : MonoBehaviour
{
	public void LoadAndApply()
	{
		QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("QualityLevel", QualitySettings.GetQualityLevel()));
		AudioListener.volume = PlayerPrefs.GetFloat("Volume", AudioListener.volume);
	}
}
