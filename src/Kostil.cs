/*
 * Defines serializable shapes for data from a server: a player profile with currency, frags, owned
 * item counts and status flags, leaderboard rows, and fleet info. It also defines a persistent
 * singleton, Kostyl, that holds the current copies. Static properties pass through to the
 * singleton, so other code can read or replace the profile and fleet data without a reference.
 * Those properties work only after a Kostyl has run Awake, which keeps the first instance across
 * scene loads and removes later duplicates.
 */
using UnityEngine;

[System.Serializable]
public class ProfileFromServer
{
	public string uid;
	public string fleet;

	public string name;
	public string nick;
	
	public int money;
	public int frags;
	public int gold;
	public int vip_gun1;
	
	public int item_c_ch;
	public int item_c_xa;
	public int item_c_su27;
	public int item_c_yf23;
	public int item_c_f22;
	public int item_c_f35;
	public int item_c_su;
	public int item_c_f117;
	public int item_c_f184;
	public int item_c_pakfa;
	public int item_c_x12;
	public int item_c_x12b;
	
	public int item_h_m201;
	public int item_h_m2013;
	public int item_h_m301;
	public int item_h_m401;
	public int item_h_atw;
	public int item_h_atw2;
	public int item_h_at1;
	public int item_h_at2;
	public int item_h_gau16;
	public int item_h_gaud;
	public int item_h_x1;
	public int item_h_x2;
	public int item_h_x3;
	public int item_h_gauh;
	public int item_h_gaudp;
	public int item_h_gauss;
	public int item_h_rail;
	public int item_h_hf1;
	public int item_h_stg;
	public int item_h_stg2;
	public int item_h_stg3;
	public int item_h_tpst;
	public int item_h_tpst2;
	public int item_h_tpst3;
	public int item_h_m2;
	public int item_h_m3;
	public int item_h_m4;
	public int item_h_f1;
	public int item_h_ax4;
	public int item_h_r1;
	public int item_h_r2;
	public int item_h_c12;

	public int item_a_sr;
	public int item_a_sr2;
	public int item_a_ik2;
	
	public int item_h_clr_r;
	public int item_h_clr_b;
	public int item_h_clr_camo1;
	public int item_h_clr_yel;
	
	public int item_c_clr_ak;
	
	public int item_yf23_clr_b;
	public int item_su_clr_w;
	public int item_f184_clr_ph;
	public int item_f184_clr_w;
	public int item_pakfa_clr_r;
    public int item_rkit;

	

	/// <summary>
	/// The status flags are stored as ints rather than bools.
	/// </summary>
	public int status_ban;
	public int status_vip;
	public int status_adm;
	

	public string smx;


	public string rnd;
	public string responseHash;
}

/// <summary>
/// Unlike the profile, leaderboard rows keep frags and status_vip as strings, so readers must
/// convert them before doing any arithmetic.
/// </summary>
[System.Serializable]
public class LeadsFromServer
{
	public string user_id;
	
	public string nick;
	public string fleet;
	
	public string frags;
	public string status_vip;
}

[System.Serializable]
public class FleetsFromServer
{
	public string fleet_id;
	public string name;
	public string user0;
}

public class Kostyl : MonoBehaviour 
{
	public static Kostyl I;
	public ProfileFromServer _profile_from_json = new ProfileFromServer();

	/// <summary>
	/// Starts with 51 null slots. leads_from_json has no setter, so callers fill these elements
	/// instead of replacing the array.
	/// </summary>
	public LeadsFromServer[] _leads_from_json = new LeadsFromServer[51];
	public FleetsFromServer _fleets_from_json = new FleetsFromServer();
	public static ProfileFromServer profile_from_json
	{
		get 
		{
			return I._profile_from_json;
		}
		set 
		{
			I._profile_from_json = value;
		}
	}

	public static LeadsFromServer[] leads_from_json
	{
		get 
		{
			return I._leads_from_json;
		}
	}

	public static FleetsFromServer fleets_from_json
	{
		get 
		{
			return I._fleets_from_json;
		}
		set 
		{
			I._fleets_from_json = value;
		}
	}
	
	public void Awake()
	{
		if(I != null) 
		{
			// Destroy(this) removes only the duplicate component, not the GameObject it sits on.
			GameObject.Destroy (this);
			return;
		}
		I = this;
		// The whole GameObject, with any other components on it, survives scene loads.
		DontDestroyOnLoad(gameObject);
	}
	
	public static void CancelFullScreenForPopup()
	{
		// Switches the game out of fullscreen mode.
		Screen.fullScreen = false;
	}
	
}
