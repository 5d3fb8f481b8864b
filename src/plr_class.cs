/*
 * Serializable records describing a player rank and an owned item with its upgrade level.
 */
using UnityEngine;

[System.Serializable]
public class BB_Rank
{
	public int rank 		   = 0;
	public string rank_desc;	
	public int rank_expiriences= 0;
}
[System.Serializable]
public class BB_PlayerItem
{
	public string item_name;
	public string item_Idx;
	public int item_upgradeLevel  = 0;
	
}
