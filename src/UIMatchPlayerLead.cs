/*
 * Displays one scoreboard row. Each setter writes a single label, and SetModerator and SetVIP
 * append a tag and recolor the name only when given true.
 */
using UnityEngine;

public class UIMatchPlayerLead : MonoBehaviour 
{
    public UILabel _name;
    public UILabel _frags;
    public UILabel _deaths;
    public UILabel _ping;
    public UILabel _level;
    public UILabel _KD;
    public GameObject _mePlayer;

    public bool _isModerator = false;
    public bool _isVIP = false;
 
    public MeshRenderer RankIco;

    public static int cnt = 0;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void SetName(string name)
    {
        _name.text = name;
    }

    public void SetFrags(int frags)
    {
        _frags.text = frags.ToString();
    }

    public void SetLevel(int level)
    {
        _level.text = level.ToString();
    }

    public void SetPing(int ping)
    {
        _ping.text = ping.ToString();
    }

    public void SetKD(float kd)
    {
        // Green for zero or at least 1.0, red in between, with one decimal place: 1.5 gives
        // "[00ff00]1.5" and 0.5 gives "[ff0000]0.5".
        if ((kd == 0.0f)|| (kd >= 1.0f))
        {
            _KD.text = "[00ff00]" + kd.ToString("F1");
        }
        else
        {
            _KD.text = "[ff0000]" + kd.ToString("F1");
        }
    }

    public void SetDeaths(int deaths)
    {
        _deaths.text = deaths.ToString();
    }

    public void SetRankIco(Material ico)
    {
        RankIco.material = ico;
    }

    public void SetMe(bool isMe)
    {
        _mePlayer.SetActive(isMe);
    }

    public void SetModerator(bool isMe)
    {
        if (isMe)
        {
            _isModerator = true;
            _name.text += " [ADMIN]";
            _name.color = new Color(1f, 0f, 0f);
        }
    }

    public void SetVIP(bool isMe)
    {
        if (isMe)
        {
            _isVIP = true;
            _name.text += " [VIP]";
            _name.color = new Color(1f, 1f, 0f);
        }
    }

    public void SetSortName(int sort)
    {
        // Appends cnt minus sort to the object name. With cnt 10, count 10 and frags 3, the caller
        // passes 7 and the suffix is "3".
        gameObject.name = gameObject.name + (cnt - sort).ToString();
    }


    private void OnDestroy()
    {
    }
}
