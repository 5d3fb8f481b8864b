/*
 * Fills the kill-camera panel with the killer's name, rank and ship icon, and refreshes them every
 * frame from the Photon view passed to SetKiller.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UiKillCamera : MonoBehaviour {

	private PhotonView _photonView;
	public PhotonView PhotonView
	{
		get {return _photonView;}
		set{
			// Setting the view also stores its owner, whose custom properties supply the rank.
			_photonView = value;
			this.Player = _photonView.owner ;
		}
	}
	
	private PhotonPlayer _player;
	private PhotonPlayer Player
	{
		get{return _player;}
		set{_player = value;}
	}

	public Text KillerName;
	public Text KillerRankText;
	public Image KillerRank;
	public Image KillerShip;

	private int GetScore(string propertyName)
	{
		ExitGames.Client.Photon.Hashtable ht = this.Player.customProperties;
		
		if(ht.ContainsKey(propertyName))
		{
			return (int)ht[propertyName];
		}
		
		// A missing property is logged and reads as 0.
		Debug.LogError ("NOT CONTAIN PROPERTY: " + propertyName);
		
		return 0;
	}

	void Update()
	{
		if (this.Player == null || this.PhotonView == null)
			return;

		int rank = GetScore(CustomProperties.PLAYER_RANK.ToString ());
		Sprite icon = BB_PlayerInfo.instance.GetRankIconSprite (rank);

		KillerRank.sprite = icon;
		// The rank image is hidden when no icon exists for that rank.
		KillerRank.gameObject.SetActive (icon != null);

		KillerRankText.text = rank.ToString ();
		KillerName.text = this.Player.name;

		Ship s = null;
		VehShip vs = this.PhotonView.GetComponent<VehShip>();
		if (vs != null) 
		{
			s = vs._ship;

			if (s != null)
				KillerShip.sprite = s._shipIcon;
		}

		// The ship icon is hidden when the killer has no VehShip or its ship is not set.
		KillerShip.gameObject.SetActive(s!=null);
	}

	public void SetKiller(PhotonView killerView){
		this.PhotonView = killerView;
	}
}
