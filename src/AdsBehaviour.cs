using UnityEngine;

/// <summary>
/// Video ads through the Android ad SDK (class edu.Ka).
/// </summary>
public class AdsBehaviour : MonoBehaviour {

	public const string ADS_CLASS = "edu.Ka";

	public bool AnyCampingIsReady(){
		return new AndroidJavaClass(ADS_CLASS).CallStatic<bool>("isKdsReady", "video");
	}

	public void ShowAds(bool rewarded, bool skippable){
		new AndroidJavaClass(ADS_CLASS).CallStatic("showKds", rewarded ? "video" : "interstitial", skippable ? 1 : 0, gameObject.name);
	}
}
