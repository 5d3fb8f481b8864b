/*
 * Runs a Unity client's exchanges with a remote game server over HTTP(S) forms, signing each
 * request with an MD5 of the user id, a random number and a shared key. On startup it waits for
 * the social network and its current user, then, unless the database mode is local, fetches the
 * profile. Each public request method builds a form, starts the WaitingForResponse coroutine, and
 * names a private On… handler that gets the body text along with the random number sent. The
 * profile handler checks the response hash and echoed random number before copying the profile
 * into Kostyl and BB_PlayerInfo. The other handlers mostly log or send a message to BB_Customizer
 * or BB_FleetSystem.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using JsonFx.Serialization;

/// <summary>
/// A scene-persistent singleton that owns the session's user id and sends every server request
/// through WaitingForResponse.
/// </summary>
public class PhpVersionTest : MonoBehaviour
{
    /// <summary>
    /// The live instance, set in Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static PhpVersionTest I;

	/// <summary>
	/// User id sent with every request; PerformLogin sets it from the social network, and
	/// OnGetProfile replaces it with the uid the server returns.
	/// </summary>
	public string uid = string.Empty;

	/// <summary>
	/// The scheme and host path are kept apart so db_url can put either scheme in front of the same
	/// baseUrl.
	/// </summary>
	public static string SecureProtocol = "https://";
	public static string Protocol = "http://";
	public static string baseUrl = "gameserver.example/blackbird/";


	private string db_url
	{
		get
		{
			if (SocialNetwork.IsHttps || SocialNetwork.IsUrlParamsIsSet == false)
				return SecureProtocol + baseUrl;
			else
				return Protocol + baseUrl;
			
		}
	}

	/// <summary>
	/// Sent as the "sn" field by most requests.
	/// </summary>
	private string SN = "vk";
	
    /// <summary>
    /// Secret suffix at the end of every MD5 input, on requests and on the profile response check,
    /// so it must match the server's key for any hash to agree.
    /// </summary>
    public string hashKey = "HASH_KEY_PLACEHOLDER";

    /// <summary>
    /// Holds the raw reply of the last FindPlayer; it is emptied when a search starts, so an empty
    /// value means no reply yet.
    /// </summary>
    public string FindResponce = String.Empty;

    /// <summary>
    /// NonSerialized, so Unity never stores it and it starts false on each run until PerformLogin
    /// sets it.
    /// </summary>
    [NonSerialized]
    public bool logged_in;
    /// <summary>
    /// With DbgMode on inside the editor, Php_Start skips the social network login and keeps
    /// whatever uid the inspector holds.
    /// </summary>
    public bool DbgMode;

    /// <summary>
    /// Decremented by each successful profile load and kept from going below zero.
    /// </summary>
    public int getprofile_counter = 0;
    /// <summary>
    /// Set only after a profile passes both the hash and the rnd checks.
    /// </summary>
    [NonSerialized]
    public bool profile_loaded = false;
    /// <summary>
    /// True once a profile with a non-empty nick has loaded, or after a set-nick or set-smx reply
    /// arrives.
    /// </summary>
    public bool profile_isRegistred = false;
    /// <summary>
    /// Set when the server reports a ban or the balance reaches the limits checked in OnGetProfile;
    /// it is never cleared here.
    /// </summary>
    public bool profile_banned = false;

    public void Awake()
    {
        // A second copy, for example from reloading the scene that holds this object, removes
        // itself so that only one instance sends requests.
        if ( I != null )
        {
            Destroy( gameObject );
            return;
        }

        I = this;
        DontDestroyOnLoad( this.gameObject );
        // The parent is detached because DontDestroyOnLoad only applies to root GameObjects.
        this.transform.parent = null;
    }
    // Awake()    


    public void Start()
    {
        // The coroutine is started by its string name, so it can also be stopped by that name.
        StartCoroutine("Php_Start");
    }
	// Start()

    public void PerformLogin(string _uid)
    {
        uid = _uid;
        logged_in = true;
    }
	// PerformLogin()


    // Use this for initialization
    private IEnumerator Php_Start()
    {
        // The login wait is skipped only when DbgMode is on and the code runs in the editor.
        if (DbgMode == false || Application.isEditor == false)   // ONLY FLASH OR PHONE
        {
        	// Waits one frame at a time; if the network never initializes, this coroutine waits
        	// forever and no profile is requested.
        	while (SocialNetwork.Status != SocialNetworkStatus.Initialized)
				yield return null;
        	
			while (SocialNetwork.Instance.CurrentUser == null)
	            yield return null;
				
			// Login only stores the prefixed id; the server is not contacted until GetProfile.
			PerformLogin(SocialNetwork.Instance.CurrentUser.UserIdWidthPrefix);
        }
		
		
        // In local database mode, startup ends after login and no request is sent.
        if (GlobalSettings.DatabaseMode == DatabaseMode.Local)
        {
            yield break;       // OFFLINE MODE
        }

        // An empty nick leaves out the "nickname" field, and true adds "bonus=1".
        GetProfile(String.Empty, true);
    }
    // Php_Start()


    public void GetProfile(string nick, bool isCheckBonus)
    {        
        // Every other request method sends without this local-mode check.
        if (GlobalSettings.DatabaseMode == DatabaseMode.Local)
        {
            return;       // OFFLINE MODE
        }

        WWWForm form = new WWWForm();
        form.AddField("user_id", uid);

        if (!String.IsNullOrEmpty(nick))
        {
            form.AddField("nickname", nick);
        }

        if (isCheckBonus)
        {
            form.AddField("bonus", 1);
        }

        form.AddField("sn", SN);

        int rdn = GetRandomValue();
        form.AddField("rnd", rdn);
        // The signature covers only uid and rnd, e.g. uid "vk7" and rnd 42 hash "vk7-42-" followed
        // by hashKey; the nickname and bonus fields are not part of it.
        form.AddField("hash", Md5.Md5Sum(uid + "-" + rdn + "-" + hashKey));

        WWW www = new WWW(db_url + "getprofile4.php", form);
        // rdn is passed along so OnGetProfile can compare it with the rnd the server echoes.
        StartCoroutine(WaitingForResponse(www, OnGetProfile, "getprofile4.php", rdn));
    }

    /// <summary>
    /// The int overload of Random.Range excludes the max, so values run from 0 to 65499.
    /// </summary>
    public static int GetRandomValue()
    {
        return UnityEngine.Random.Range(0, 65500);
    }

    /// <summary>
    /// Three checks run in order: a literal "incorrect hash" reply, the response hash, then the
    /// echoed rnd. Any failure logs and returns before shared state changes.
    /// </summary>
    private void OnGetProfile(string response, string request_name, int real_rdn)
    {
        if (Application.isEditor)
            Debug.Log("RESPONSE: " + response);


        // This plain-text error is tested before parsing because it is not JSON.
        if(response == "incorrect hash")
        {
            DebugResponse(response, request_name, real_rdn);
            return;
        }

        ProfileFromServer profile_from_json = JsonFx.Json.JsonReader.Deserialize<ProfileFromServer>(response);

        // int.Parse throws if rnd is missing or not numeric, so a malformed reply ends the handler
        // here.
        int rnd = int.Parse(profile_from_json.rnd);
        string resp_hash = profile_from_json.responseHash;
        Debug.Log(I.uid + " / " + profile_from_json.uid);

		// Recomputes the server's signature over uid, money, gold, a fixed list of item fields and
		// rnd, joined by "-" with hashKey last; field order and selection must match the server's
		// exactly, or every profile reply fails.
		string real_hash = Md5.Md5Sum(profile_from_json.uid + "-"
										 + profile_from_json.money + "-"
										 + profile_from_json.gold + "-"
										 + profile_from_json.item_c_ch + "-"
										 + profile_from_json.item_c_xa + "-"
										 + profile_from_json.item_c_su27 + "-"
										 + profile_from_json.item_c_yf23 + "-"
										 + profile_from_json.item_c_f22 + "-"
										 + profile_from_json.item_c_f35 + "-"
										 + profile_from_json.item_c_su + "-"
										 + profile_from_json.item_c_f117 + "-"
										 + profile_from_json.item_c_f184 + "-"
										 + profile_from_json.item_c_pakfa + "-"
										 + profile_from_json.item_h_m201 + "-"
										 + profile_from_json.item_h_m301 + "-"
										 + profile_from_json.item_h_atw + "-"
										 + profile_from_json.item_h_at1 + "-"
										 + profile_from_json.item_h_gau16 + "-"
										 + profile_from_json.item_h_hf1 + "-"
										 + profile_from_json.item_h_stg + "-"
										 + profile_from_json.item_h_tpst + "-"
										 + profile_from_json.item_h_clr_r + "-"
										 + profile_from_json.item_h_clr_b + "-"
										 + profile_from_json.item_h_clr_camo1 + "-"
										 + profile_from_json.item_h_clr_yel + "-"
										 + profile_from_json.rnd + "-" +
										 hashKey);

        if(real_hash == resp_hash)
			Debug.Log("hash OK! " + Time.time);
        else
        {
            Debug.Log("hash ERROR! real_hash: " + real_hash + ", server_hash: " + resp_hash + " " + Time.time);
            DebugResponse(response, request_name, real_rdn);
            return;
        }
        
        // The echoed rnd must equal the one this request sent, so a reply meant for an earlier
        // request with a different rnd is refused.
        if (real_rdn == rnd)
			Debug.Log("rnd OK! " + Time.time);
        else
        {
            Debug.Log("rnd ERROR! real_rnd: " + real_rdn + ", server_rnd: " + rnd + Time.time);
            DebugResponse(response, request_name, real_rdn);
            return;
        }


        // Flags a ban when status_ban is 1, money is 999999 or more, or gold is 9999 or more; e.g.
        // gold 9999 bans while 9998 does not. Loading still goes on afterward.
        if (profile_from_json.status_ban == 1 || profile_from_json.money >= 999999 || profile_from_json.gold >= 9999)
        {
            Debug.Log("YOU BANNED");
            profile_banned = true;
        }

        Debug.Log("getprofile! uid: " + profile_from_json.uid + ", gold: " + profile_from_json.gold);

        // The profile is stored in Kostyl first because ParseByedItems reads it from there.
        Kostyl.profile_from_json = profile_from_json;
        ParseByedItems();

        // The local uid is replaced with the server's value, so later request signatures use the
        // server's form of the id.
        uid = Kostyl.profile_from_json.uid;
        profile_loaded = true;
        if (!String.IsNullOrEmpty(Kostyl.profile_from_json.nick))
        {
            profile_isRegistred = true;
        }
        
        getprofile_counter--;
        // Floors the counter at 0, so a load with no pending count leaves it at zero.
        if (getprofile_counter < 0)
        {
            getprofile_counter = 0;
        }

    }
    // OnGetProfile()

    public void GetLeads()
    {
		
        Debug.Log("GetLeads");
        
        WWWForm form = new WWWForm();
        // Unlike the profile request, this one sends no "sn" field.
        form.AddField("user_id", uid);
        
        int rdn = GetRandomValue();
        form.AddField("rnd", rdn);
        form.AddField("hash", Md5.Md5Sum(uid + "-" + rdn + "-" + hashKey));


        WWW www = new WWW(db_url + "leads50.php", form);
        StartCoroutine(WaitingForResponse(www, OnGetLeads, "leads50.php", rdn));
    }

    private void OnGetLeads(string response, string request_name, int real_rdn)
    {
        Debug.Log("OnGetLeads");
        
        if (Application.isEditor)
            Debug.Log("RESPONSE: " + response);

        // The reply is read as a JSON array; leaders are copied into Kostyl.leads_from_json by
        // index, so that array needs at least as many slots as the reply has entries.
        LeadsFromServer[] leaders_from_json = JsonFx.Json.JsonReader.Deserialize<LeadsFromServer[]>(response);


        for (int i = 0; i < leaders_from_json.Length; i++)
            Kostyl.leads_from_json[i] = leaders_from_json[i];

        // The null check lets leaders load while no customizer screen exists.
        if (BB_Customizer.instance != null)
            BB_Customizer.instance.SendMessage("OnGetLeaders");
    }

    public void CreateFleet(string fleetName)
    {
        Debug.Log("CreateFleet: " + fleetName);

        WWWForm form = new WWWForm();
        // The user's uid goes in the "fleet_id" field, and the hash covers uid and rnd only, not
        // the fleet name.
        form.AddField("fleet_id", uid);
        form.AddField("name", fleetName);

        int rdn = GetRandomValue();
        form.AddField("rnd", rdn);
        form.AddField("hash", Md5.Md5Sum(uid + "-" + rdn + "-" + hashKey));

        WWW www = new WWW(db_url + "createfleet.php", form);
        StartCoroutine(WaitingForResponse(www, OnCreateFleet, "createfleet.php", rdn));
    }

    private void OnCreateFleet(string response, string request_name, int real_rdn)
    {
        Debug.Log("OnCreateFleet");
        if (Application.isEditor)
            Debug.Log("RESPONSE: " + response);

        // The reply body is only logged; OnFleetCreated is sent whatever the server returned.
        if (BB_Customizer.instance != null)
            BB_Customizer.instance.SendMessage("OnFleetCreated");
    }

    public void GetFleets()
    {
        Debug.Log("GetFleets: ");

        WWWForm form = new WWWForm();
        // As in CreateFleet, the uid is sent as "fleet_id".
        form.AddField("fleet_id", uid);
        int rdn = GetRandomValue();
        form.AddField("rnd", rdn);
        form.AddField("hash", Md5.Md5Sum(uid + "-" + rdn + "-" + hashKey));

        Debug.Log("REQUEST: getprofile, uid: " + uid + ", rnd: " + rdn);

        WWW www = new WWW(db_url + "getfleet.php", form);
        StartCoroutine(WaitingForResponse(www, OnGetFleets, "getfleet.php", rdn));
    }

    private void OnGetFleets(string response, string request_name, int real_rdn)
    {
        Debug.Log("OnGetFleets");
        if (Application.isEditor)
            Debug.Log("RESPONSE: " + response);

        // A reply of "incorrect hash" is not tested here and goes straight to the JSON reader.
        FleetsFromServer fleets_from_json = JsonFx.Json.JsonReader.Deserialize<FleetsFromServer>(response);

        Kostyl.fleets_from_json = fleets_from_json;

        // The parsed fleets reach the UI only through Kostyl and the OnFleetUpdate message.
        if (BB_FleetSystem.instance != null)
            BB_FleetSystem.instance.SendMessage("OnFleetUpdate");
    }


    /// <summary>
    /// Rebuilds the player's state from Kostyl.profile_from_json: it clears the bought list, then
    /// sets name, both money types, kills and moderator flag, then adds each item. It needs
    /// BB_PlayerInfo.instance to exist.
    /// </summary>
    private void ParseByedItems()
    {
        // Clearing first keeps a repeated profile load from stacking items already added.
        BB_PlayerInfo.instance.FreeByedList();
        BB_PlayerInfo.instance.SetName(Kostyl.profile_from_json.nick);
        BB_PlayerInfo.instance.SetMoney(Kostyl.profile_from_json.money, BB_PlayerInfo.BB_STANDARTMONEYTYPE);
        BB_PlayerInfo.instance.SetMoney(Kostyl.profile_from_json.gold, BB_PlayerInfo.BB_GOLDMONEYTYPE);
        BB_PlayerInfo.instance.SetKills(Kostyl.profile_from_json.frags);
        // Only a status_adm of exactly 1 grants moderator status.
        BB_PlayerInfo.instance.SetModeratorStatus(Kostyl.profile_from_json.status_adm == 1);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_ch", Kostyl.profile_from_json.item_c_ch);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_xa", Kostyl.profile_from_json.item_c_xa);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_su27", Kostyl.profile_from_json.item_c_su27);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_yf23", Kostyl.profile_from_json.item_c_yf23);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_f22", Kostyl.profile_from_json.item_c_f22);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_f35", Kostyl.profile_from_json.item_c_f35);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_su", Kostyl.profile_from_json.item_c_su);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_f117", Kostyl.profile_from_json.item_c_f117);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_f184", Kostyl.profile_from_json.item_c_f184);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_pakfa", Kostyl.profile_from_json.item_c_pakfa);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_x12", Kostyl.profile_from_json.item_c_x12);
        BB_PlayerInfo.instance.AddBuyedItem("item_c_x12b", Kostyl.profile_from_json.item_c_x12b);

        BB_PlayerInfo.instance.AddBuyedItem("item_h_m201", Kostyl.profile_from_json.item_h_m201);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_m2013", Kostyl.profile_from_json.item_h_m2013);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_m301", Kostyl.profile_from_json.item_h_m301);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_m401", Kostyl.profile_from_json.item_h_m401);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_atw", Kostyl.profile_from_json.item_h_atw);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_atw2", Kostyl.profile_from_json.item_h_atw2);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_at1", Kostyl.profile_from_json.item_h_at1);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_at2", Kostyl.profile_from_json.item_h_at2);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_gau16", Kostyl.profile_from_json.item_h_gau16);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_gaud", Kostyl.profile_from_json.item_h_gaud);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_gaudp", Kostyl.profile_from_json.item_h_gaudp);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_x1", Kostyl.profile_from_json.item_h_x1);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_x2", Kostyl.profile_from_json.item_h_x2);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_x3", Kostyl.profile_from_json.item_h_x3);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_gauh", Kostyl.profile_from_json.item_h_gauh);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_gauss", Kostyl.profile_from_json.item_h_gauss);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_rail", Kostyl.profile_from_json.item_h_rail);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_hf1", Kostyl.profile_from_json.item_h_hf1);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_stg", Kostyl.profile_from_json.item_h_stg);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_stg2", Kostyl.profile_from_json.item_h_stg2);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_stg3", Kostyl.profile_from_json.item_h_stg3);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_tpst", Kostyl.profile_from_json.item_h_tpst);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_tpst2", Kostyl.profile_from_json.item_h_tpst2);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_tpst3", Kostyl.profile_from_json.item_h_tpst3);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_m2", Kostyl.profile_from_json.item_h_m2);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_m3", Kostyl.profile_from_json.item_h_m3);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_m4", Kostyl.profile_from_json.item_h_m4);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_f1", Kostyl.profile_from_json.item_h_f1);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_ax4", Kostyl.profile_from_json.item_h_ax4);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_r1", Kostyl.profile_from_json.item_h_r1);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_r2", Kostyl.profile_from_json.item_h_r2);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_c12", Kostyl.profile_from_json.item_h_c12);
        BB_PlayerInfo.instance.AddBuyedItem("item_a_sr", Kostyl.profile_from_json.item_a_sr);
        BB_PlayerInfo.instance.AddBuyedItem("item_a_sr2", Kostyl.profile_from_json.item_a_sr2);
        BB_PlayerInfo.instance.AddBuyedItem("item_a_ik2", Kostyl.profile_from_json.item_a_ik2);

        BB_PlayerInfo.instance.AddBuyedItem("item_h_clr_r", Kostyl.profile_from_json.item_h_clr_r);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_clr_b", Kostyl.profile_from_json.item_h_clr_b);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_clr_camo1", Kostyl.profile_from_json.item_h_clr_camo1);
        BB_PlayerInfo.instance.AddBuyedItem("item_h_clr_yel", Kostyl.profile_from_json.item_h_clr_yel);

        BB_PlayerInfo.instance.AddBuyedItem("item_c_clr_ak", Kostyl.profile_from_json.item_c_clr_ak);
        BB_PlayerInfo.instance.AddBuyedItem("item_yf23_clr_b", Kostyl.profile_from_json.item_yf23_clr_b);
        BB_PlayerInfo.instance.AddBuyedItem("item_su_clr_w", Kostyl.profile_from_json.item_su_clr_w);
        BB_PlayerInfo.instance.AddBuyedItem("item_f184_clr_ph", Kostyl.profile_from_json.item_f184_clr_ph);
        BB_PlayerInfo.instance.AddBuyedItem("item_f184_clr_w", Kostyl.profile_from_json.item_f184_clr_w);
        BB_PlayerInfo.instance.AddBuyedItem("item_pakfa_clr_r", Kostyl.profile_from_json.item_pakfa_clr_r);
        // Repair kits go through the consumables path, and only for a positive count, so 0 adds
        // nothing.
        if (Kostyl.profile_from_json.item_rkit > 0) {
            BB_PlayerInfo.instance.AddConsumables("item_rkit", Kostyl.profile_from_json.item_rkit);
        }

        // OnItemParsed is sent only after every item has been added.
        if (BB_Customizer.instance != null)
            BB_Customizer.instance.SendMessage("OnItemParsed");
    }

    ///	SET PROFILE /////////////////////////////////////////////////////////////////////////////////////////////////////

    public void SetProfile(int money_plus_value, int gold_plus_value, int add_frags, int add_deaths)
    {

        int rdn = GetRandomValue();
        // Signs uid, money, gold, frags, deaths and rnd joined by "-" with hashKey last, e.g. uid
        // "vk7", +100 money, 0 gold, 2 frags, 1 death, rnd 42 give "vk7-100-0-2-1-42-" followed by
        // the key.
        string hashstr = uid + "-" + money_plus_value + "-" + gold_plus_value + "-" + add_frags + "-" + add_deaths + "-" + rdn + "-" + hashKey;

        Hashtable ht = new Hashtable()
        {
            { "user_id", uid },
            { "sn" , SN },
            { "money_plus", money_plus_value },
            { "gold_plus", gold_plus_value },
			{ "frags" , add_frags},
			{ "deaths" , add_deaths},
            { "rnd" , rdn },
            { "hash", Md5.Md5Sum(hashstr)}
        };

        // The second argument of ToJSON is false here, as in BuyItem.
        String s = JSONExtender.ToJSON(ht,false);

        WWWForm form = new WWWForm();
        // The JSON is turned into ASCII bytes and then Base64, and sent as one "args" field;
        // Encoding.ASCII turns any non-ASCII character in the uid into '?'.
        form.AddField("args", System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(s)));

        WWW www = new WWW(db_url + "setprofile_new_end3.php", form);
        StartCoroutine(WaitingForResponse(www, OnSetProfile, "setprofile_new_end3.php", rdn));
    }

    /// <summary>
    /// Apart from editor logging, only the "incorrect hash" reply is handled; other replies are not
    /// parsed.
    /// </summary>
    private void OnSetProfile(string response, string request_name, int real_rdn)
    {
        if (Application.isEditor)
            Debug.Log("set_pro: " + response);

        if (response == "incorrect hash")
        {
            DebugResponse(response, request_name, real_rdn);
            Debug.Log("OnSetProfile");
            return;
        }
    }
    /// SET PROFILE END ////////////////////////////////////////////////////////////////////////////////////////////////

    public void SetConsumables(int item_rkit)
    {
        Debug.Log("REQUEST: setprofile, " + uid);

        WWWForm form = new WWWForm();
        form.AddField("user_id", uid);
        form.AddField("sn", SN);

        form.AddField("item_rkit", item_rkit);

        int rdn = GetRandomValue();
        form.AddField("rnd", rdn);

        // Signs uid, the kit count and rnd, e.g. 3 kits and rnd 42 give "uid-3-42-" followed by
        // hashKey.
        String s = uid + "-" + item_rkit + "-" + rdn + "-" + hashKey;
        form.AddField("hash", Md5.Md5Sum(s));

        WWW www = new WWW(db_url + "setconsumable.php", form);
        StartCoroutine(WaitingForResponse(www, OnSetConsumables, "setconsumable.php", rdn));
    }

    private void OnSetConsumables(string response, string request_name, int real_rdn)
    {
        if (Application.isEditor)
            Debug.Log("set_cons: " + response);

        if (response == "incorrect hash")
        {
            DebugResponse(response, request_name, real_rdn);
            Debug.Log("OnSetConsumables");
            return;
        }
    }

    public void SetBan(int ban)
    {
        Debug.Log("REQUEST: setprofile, " + uid);

        WWWForm form = new WWWForm();
        form.AddField("user_id", uid);
        form.AddField("sn", SN);

        // The ban value goes in the form field named "item_rkit", and the hash covers uid, that
        // value and rnd.
        form.AddField("item_rkit", ban);

        int rdn = GetRandomValue();
        form.AddField("rnd", rdn);

        String s = uid + "-" + ban + "-" + rdn + "-" + hashKey;
        form.AddField("hash", Md5.Md5Sum(s));

        WWW www = new WWW(db_url + "banself.php", form);
        StartCoroutine(WaitingForResponse(www, OnSetBan, "banself.php", rdn));
    }

    private void OnSetBan(string response, string request_name, int real_rdn)
    {
        if (Application.isEditor)
            Debug.Log("ban_self: " + response);

        if (response == "incorrect hash")
        {
            DebugResponse(response, request_name, real_rdn);
            Debug.Log("OnSetConsumables");
            return;
        }
    }



    public void SetNick(string nick)
    {
        Debug.Log("REQUEST: setprofile, " + uid);

        WWWForm form = new WWWForm();
        form.AddField("user_id", uid);
        form.AddField("sn", SN);

        form.AddField("nick", nick);

        int rdn = GetRandomValue();
        form.AddField("rnd", rdn);

        // The hash covers uid and rnd only, so the nick itself is not part of the signature.
        String s = uid + "-" + rdn + "-" + hashKey;
        form.AddField("hash", Md5.Md5Sum(s));

        WWW www = new WWW(db_url + "setname.php", form);
        StartCoroutine(WaitingForResponse(www, OnSetNick, "setname.php", rdn));
    }

    private void OnSetNick(string response, string request_name, int real_rdn)
    {
        if (Application.isEditor)
            Debug.Log("set_nick: " + response);
        // Both flags are set before the reply is checked, so they change even when the reply is
        // "incorrect hash".
        profile_isRegistred = true;
        
        // Asks BB_PlayerInfo to reset its profile, which matters once the name has been changed.
        BB_PlayerInfo.instance._needToresetProfile = true;
        
        if (response == "incorrect hash")
        {
            DebugResponse(response, request_name, real_rdn);
            Debug.Log("OnSetNick");
            return;
        }

        // OnNameChanged is sent only when the reply is not "incorrect hash".
        if (BB_Customizer.instance != null)
            BB_Customizer.instance.SendMessage("OnNameChanged");
    }


    public void SetPremium(int goldwant)
    {
        Debug.Log("REQUEST: SetPremium, " + uid);

        WWWForm form = new WWWForm();
        form.AddField("user_id", uid);
        form.AddField("sn", SN);

        form.AddField("gold", goldwant);

        int rdn = GetRandomValue();
        form.AddField("rnd", rdn);

        // Signs uid, the requested gold amount and rnd.
        String s = uid + "-" + goldwant + "-" + rdn + "-" + hashKey;
        form.AddField("hash", Md5.Md5Sum(s));

        WWW www = new WWW(db_url + "setpremium.php", form);
        StartCoroutine(WaitingForResponse(www, OnSetPremium, "setpremium.php", rdn));
    }

    private void OnSetPremium(string response, string request_name, int real_rdn)
    {
        if (Application.isEditor)
            Debug.Log("OnSetPremium: " + response);

        if (response == "incorrect hash")
        {
            DebugResponse(response, request_name, real_rdn);
            Debug.Log("OnSetNick");
            return;
        }

        // OnPremiumGeted is sent for any reply other than "incorrect hash"; the body is not
        // parsed.
        if (BB_Customizer.instance != null)
            BB_Customizer.instance.SendMessage("OnPremiumGeted");
    }
	public void SetSMX(string smx)
	{
		Debug.Log("REQUEST: setprofile, " + uid);
		
		WWWForm form = new WWWForm();
		form.AddField("user_id", uid);
		form.AddField("sn", SN);
		
		form.AddField("smx", smx);
		
		int rdn = GetRandomValue();
		form.AddField("rnd", rdn);
		
		// As in SetNick, the hash covers only uid and rnd, not the smx value.
		String s = uid + "-" + rdn + "-" + hashKey;
		form.AddField("hash", Md5.Md5Sum(s));
		
		WWW www = new WWW(db_url + "seteq.php", form);
		StartCoroutine(WaitingForResponse(www, OnSetSXM, "seteq.php", rdn));
	}
	
	private void OnSetSXM(string response, string request_name, int real_rdn)
	{
		if (Application.isEditor)
			Debug.Log("set_nick: " + response);
		// Marks the profile registered as soon as any reply arrives, before the hash reply is
		// checked.
		profile_isRegistred = true;
		if (response == "incorrect hash")
		{
			DebugResponse(response, request_name, real_rdn);
			Debug.Log("OnSetSXM");
			return;
		}
    }

    public void FindPlayer(string nick)
    {
        // Emptying this first means a value seen later belongs to this search.
        FindResponce = String.Empty;
        Debug.Log("REQUEST: findprofile, " + uid);

        WWWForm form = new WWWForm();
        form.AddField("user_id", uid);
        form.AddField("nick", nick);

        int rdn = GetRandomValue();
        form.AddField("rnd", rdn);

        // Unlike SetNick, the searched nick is part of the signature: uid, nick, rnd, then
        // hashKey.
        String s = uid + "-" + nick + "-" + rdn + "-" + hashKey;
        Debug.Log(uid + "-" + nick + "-" + rdn);
        form.AddField("hash", Md5.Md5Sum(s));

        WWW www = new WWW(db_url + "findplayer.php", form);
        StartCoroutine(WaitingForResponse(www, OnFindPlayer, "findplayer.php", rdn));
    }

    private void OnFindPlayer(string response, string request_name, int real_rdn)
    {
        // The raw body is stored before any check, so an "incorrect hash" reply is also left in
        // FindResponce.
        FindResponce = response;

        if (Application.isEditor)
            Debug.Log("find_pro: " + response);

        if (response == "incorrect hash")
        {
            DebugResponse(response, request_name, real_rdn);
            Debug.Log("OnSetProfile");
            return;
        }
    }


    /// <summary>
    /// cnt defaults to 1, so single purchases can leave it out.
    /// </summary>
    public void BuyItem(string itemIdx, int price, int priceGold, int cnt=1)
    {
        int rdn = GetRandomValue();
        // Signs uid, price, gold price, count, item id and rnd in that order, e.g. item
        // "item_c_f22", 500, 0, 1, rnd 42 give "uid-500-0-1-item_c_f22-42-" followed by the key.
        string hashstr = uid + "-" + price + "-" + priceGold + "-" + cnt + "-" + itemIdx + "-" + rdn + "-" + hashKey;

        var ht = new Hashtable()
        {
            {"user_id", uid},
            {"sn", SN},
            {"price", price},
            {"priceGold", priceGold},
            {"cnt", cnt},
            {"itemidx", itemIdx},
            {"rnd", rdn},
            {"hash", Md5.Md5Sum(hashstr)}
        };


        String s = JSONExtender.ToJSON(ht, false);

        WWWForm form = new WWWForm();
        form.AddField("args", System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(s)));

        WWW www = new WWW(db_url + "buyitem_new.php", form);
        StartCoroutine(WaitingForResponse(www, OnBuyItem, "buyitem_new.php", rdn));
    }

    private void OnBuyItem(string response, string request_name, int real_rdn)
    {
        if (Application.isEditor)
            Debug.Log("set_item: " + response);
        if (response == "incorrect hash")
        {
            DebugResponse(response, request_name, real_rdn);
            Debug.Log("OnBuyItem");
            return;
        }

        // A successful reply only tells the customizer; it does not reload the profile.
        BB_Customizer.instance.SendMessage("OnBuyItem");
    }


    public void ConvertMoney(int money, int gold)
    {
        Debug.Log("REQUEST: ConvertMoney, " + uid);

        WWWForm form = new WWWForm();
        form.AddField("user_id", uid);
        form.AddField("sn", SN);

        form.AddField("cnvmoney", money);
        form.AddField("cnvgold", gold);

        int rdn = GetRandomValue();
        form.AddField("rnd", rdn);

        // Signs uid, the money amount, the gold amount and rnd.
        String s = uid + "-" + money + "-" + gold + "-" + rdn + "-" + hashKey;
        form.AddField("hash", Md5.Md5Sum(s));

        WWW www = new WWW(db_url + "convmng.php", form);
        StartCoroutine(WaitingForResponse(www, OnConvertMoney, "convmng.php", rdn));
    }

    private void OnConvertMoney(string response, string request_name, int real_rdn)
    {
        if (Application.isEditor)
            Debug.Log("set_item: " + response);
		
        if (response == "incorrect hash")
        {
            DebugResponse(response, request_name, real_rdn);
            Debug.Log("OnConvertMoney Error");
            return;
        }

        // Sends the same OnBuyItem message as a purchase, so the customizer treats a conversion
        // like a buy.
        BB_Customizer.instance.SendMessage("OnBuyItem");
    }

    /// <summary>
    /// Waits for the request to finish. On success it hands the body, the request name and the sent
    /// random id to the callback. On failure it logs the error and, for some requests, acts by
    /// name, since handlers run only when the request succeeds.
    /// </summary>
    public IEnumerator WaitingForResponse(WWW www, RequestCallback callback, string request_name, int wait_for_this_random_id)
    {
        // Yielding the WWW object suspends the coroutine until the download finishes or fails.
        yield return www;

        // A null error counts as success even for an empty body or a server-side error text;
        // telling those apart is left to the callbacks.
        if (www.error == null)
        {
            if (callback != null)
            {
                callback(www.text, request_name, wait_for_this_random_id);
                // Clearing the local delegate has no effect outside this coroutine.
                callback = null;
            }
        }
        else
        {
            Debug.Log("Failed: " + request_name);
            Debug.Log(www.error);

            // These two texts are only reported as errors; the switch below decides the follow-up.
            if (www.error.Contains("SecurityException: No valid crossdomain policy"))
		        Debug.LogError(this.GetType() + ": db server unaccessible (crossdomain issue). " + DateTime.Now);

            if (www.error.Contains("404 Not Found"))
				Debug.LogError(this.GetType() + ": db server unaccessible (404). " + DateTime.Now);
            
            switch (request_name)
            {
                case "getprofile4.php":
                    // A failed profile fetch calls PhpDown on the main menu HUD if it exists;
                    // nothing retries it.
                    if (MainMenuHud.instance != null)
                        MainMenuHud.instance.PhpDown();
                    break;
                case "convmng.php":
                    break;
                case "leads50.php":
                    // A failed leaderboard request retries after 5 seconds through Invoke by
                    // method name, and it keeps retrying for as long as it fails.
                    Invoke("GetLeads", 5f);
                    break;
            }
        }

        www.Dispose();
    }

    /// <summary>
    /// Logs the request name, the body and the random id that request sent.
    /// </summary>
    public void DebugResponse(string s, string request_name, int rnd)
    {
        Debug.Log(String.Format("RESPONSE [{0}]: {1} ...{2}", request_name, s, rnd));
    }

}
