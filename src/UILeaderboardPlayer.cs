/*
 * Shows one leaderboard row and opens the player's social profile.
 */
using UnityEngine;

public class UILeaderboardPlayer : MonoBehaviour {

    public UILabel Name;
    public UILabel Place;
    public UILabel Frags;
    public UILabel Fleet;
    public UILabel Level;

    public MeshRenderer RankIco;

    public string uid;

    public GameObject Me;

    public static int cnt = 0;

	// Use this for initialization
	void Start () {
        // The place and object name come from the static counter, which UILeaderboard resets to 0,
        // so the first row started is 1.
        cnt++;
        Place.text = cnt.ToString();
        gameObject.name = cnt.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OpenVK()
    {
        Debug.Log("+++ UILeaderboardPlayer.OpenVK() : Void");


        string url = "http://vk.com/id" + uid; 
        
        // Editor and Windows builds open the URL directly; other builds ask the hosting page to
        // call window.open.
        if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            Application.OpenURL(url);
            
        }
        else
        {
            Application.ExternalCall("window.open", url);
        }
    }


    /// <summary>
    /// Turns the name yellow and appends a VIP tag.
    /// </summary>
    public void HighlightTOP()
    {
        Name.color = new Color(1f, 1f, 0f);
        Name.text += " [VIP]";
    }
}
