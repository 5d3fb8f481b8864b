/*
 * Formats one kill-feed line and names its object from a shared counter.
 */
using UnityEngine;

public class UIKillMessage : MonoBehaviour {

    public UILabel killMessage;

    public static int cnt = 0;

	// Use this for initialization
	void Start () {
        // Objects are named 0, 1, 2 in Start order from a static counter shared by all rows.
        gameObject.name = cnt.ToString();
        cnt++;
	}

    public void SetKillMessage(string killer, string killed, string weapon)
    {
        string msg;
        // A weapon appears in red brackets between the names; without one the victim is shown in
        // blue.
        if (weapon != string.Empty)
        {
            msg = "[ffffff]" + killer + "[ff0000] [" + weapon + "] [ffffff]" + killed;
        }
        else
        {
            msg = "[ffffff]" + killer + "[0098ff] " + killed;
        }
        killMessage.text = msg;
    }
}
