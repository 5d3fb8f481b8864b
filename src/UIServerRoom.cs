/*
 * Fills one server-list row from room data and decides whether the local player may join. A full
 * room, or a level that doesn't fit the room's bracket, hides the join button and shows the
 * matching notice. JointToServer passes the displayed server name to Hangar.
 */
using UnityEngine;

public class UIServerRoom : MonoBehaviour 
{
		public UILabel _serverName;
		public UILabel _serverPlayer;
		public UILabel _serverMap;
		public UILabel _serverProps;
		public UILabel _noobs;
		public UILabel _pro;
		public UILabel _full;
		public UIButton _joinBut;



    void Start()
    {
    }

    void Update()
    {
    }

		public void SetServerProperty(string name, string levelName,int players, int playersMax, string newbie,string prop)
    {
		_serverName.text = name;
		_serverMap.text =levelName;
        _serverPlayer.text = players.ToString() + "/" + playersMax.ToString();

		// A prop value other than "1" or "2" leaves the previous label text unchanged.
		switch (prop)
		{
		   case "1": _serverProps.text= "DM";
			break;
		   case "2": _serverProps.text="TDM";
			break;
		}

		if (players >= playersMax)
		{
			_serverPlayer.color = new Color(1.0f,0.0f,0.0f);
			_joinBut.gameObject.SetActive(false);
			_full.gameObject.SetActive(true);

		}
		else
		{
		// Newbie rooms ("1") turn away players above Hangar.levelNoob, and all other rooms turn
		// away players at or below it.
		if (newbie == "1")
		{
			if (BB_PlayerInfo.instance.GetLevel() > Hangar.levelNoob)
				{
					_joinBut.gameObject.SetActive(false);
					_noobs.gameObject.SetActive(true);
				   _pro.gameObject.SetActive(false);
				}
		}
		else
		{
			if (BB_PlayerInfo.instance.GetLevel() <= Hangar.levelNoob)
			{
				   _joinBut.gameObject.SetActive(false);
				  _noobs.gameObject.SetActive(false);
				  _pro.gameObject.SetActive(true);
			}
		}

		}

    }

	public void JointToServer()
	{
		 
		// The label text serves as the room key, so SetServerProperty must have run first.
		Hangar.instance.SendMessage("JoinToMatch",_serverName.text);
	}
}
