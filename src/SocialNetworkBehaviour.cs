/*
 * Opens configured web pages through Application.OpenURL: either a social group page chosen by
 * network name or the rate-us page. SocialNetworkGroup pairs a network name with a URL kept as an
 * obscured string.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class SocialNetworkGroup {
    public string SocialNetworkName = "vk";
    public ObscuredString GroupUrl = "https://community.example/examplegroup";
}

public class SocialNetworkBehaviour : MonoBehaviour {

    public List<SocialNetworkGroup> SocialNetworks;

    public ObscuredString RateUsURL = string.Empty;

    public void OpenSocialNetworkGroup(string newwotkName) {
        Debug.Log("+++ SocialNetworkBehaviour.OpenSocialNetworkGroup(String) : Void");
        foreach(SocialNetworkGroup group in this.SocialNetworks) {
            // The name match is exact and case-sensitive. Every matching entry opens its page, and
            // no page opens when nothing matches.
            if(group.SocialNetworkName != newwotkName) {
                continue;
            }

            // The obscured URL converts implicitly to a plain string for OpenURL.
            Application.OpenURL(group.GroupUrl);
        }
    }

    public void OpenRateUS() {
        Debug.Log("+++ SocialNetworkBehaviour.OpenRateUS()");

        // With the default empty RateUsURL, an empty string is passed.
        Application.OpenURL(RateUsURL);
    }
}
