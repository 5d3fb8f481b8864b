/*
 * Holds one persistent player profile: nickname, kills and the level derived from them, two
 * currency balances, one statistic slot, consumable counts and a list of bought items. Awake sets
 * up the singleton and allocates the arrays, so the money, statistic and consumable methods need
 * it to have run first. FixedUpdate recomputes the level from RankList and watches both balances;
 * a balance of 999999 or more sets _needToresetProfile and loads MainMenu, and CheckOperation
 * later either reports a ban or clears the flag. Kill rewards and consumable spending are reported
 * to PhpVersionTest.I, while VIP status and last equipment are read from Kostyl.profile_from_json
 * in PHP mode.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[AddComponentMenu("Grey Finch/Systems/BB_PlayerInfo")]
public class BB_PlayerInfo : MonoBehaviour {
	
	/// <summary>
	/// Set by the first Awake; any later copy destroys its own GameObject, so the first instance is
	/// the one that survives scene loads.
	/// </summary>
	public static BB_PlayerInfo instance;

	public const int BB_STANDARTMONEYTYPE		= 0;
	public const int BB_GOLDMONEYTYPE			= 1;
	/// <summary>
	/// AddMoney and SetMoney clamp to this, one above the 999999 level at which FixedUpdate and
	/// CheckOperation react.
	/// </summary>
	public const int BB_MAXMONEY				= 1000000;
	public const int BB_STANDARTMONEY			= 1000;
	public const string BB_STANDARTNAME			= "Player";
	public const int BB_STATKILLS				= 0;
	public const int moneyTransfer				= 150;

	public List<BB_Rank> RankList;							// Rank resource
	public List<BB_PlayerItem> itemList;					// That'relly bad but...
	public string lastEquip = string.Empty;					//Last equipment
	
	//Kills and lvl calculate methode
	private bool isModerator			= false;
	private bool isVip					= false;
	private ObscuredInt _kills;
	private string _nickName			= BB_STANDARTNAME;
	private ObscuredInt _playerLevel	= 0;
	/// <summary>
	/// Multiplies the money argument in AddKillRewards; _fragFromKill does the same for frags.
	/// </summary>
	public int _moneyFromKill			= 2;
	public int _fragFromKill			= 1;
	
	//Money statistic
	private ObscuredInt[] _money;
	private ObscuredInt[] _statistic;
	
	//Consumables
	public ObscuredInt[] _consumableCnt;
	public List<string> _itemIdx;
	/// <summary>
	/// Sent as is in AddKillRewards, not scaled by frags.
	/// </summary>
	public int _goldFromKill = 0;
	
	// Scene tracker
	private string cScene									= string.Empty;
	/// <summary>
	/// Set only by FixedUpdate and cleared only by CheckOperation; while true, FixedUpdate does not
	/// reload MainMenu again.
	/// </summary>
	public bool _needToresetProfile = false;

	private void Awake() {
		if (instance != null) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject.transform.gameObject);
		
		// Index 0 is BB_STANDARTMONEYTYPE and 1 is BB_GOLDMONEYTYPE; any other type index throws
		// IndexOutOfRangeException.
		_money 			= new ObscuredInt[2];
		_statistic 		= new ObscuredInt[1];
		
		// Two slots; AddConsumables writes only slot 0, for "item_rkit".
		_consumableCnt	= new ObscuredInt[2];
		_itemIdx		= new List<string>();
	}
	
	public void SetName(string name) {
		_nickName = name;
	}
	
	//Kills&LVL
	public void SetKills(int kill) {
		_kills = kill;
	}
	
	public void SetConsumables(int cnt, int index = 0) {
		_consumableCnt [index] = cnt;
	}
	
	public int GetConsumables(int type) {
		return _consumableCnt [type];
	}
	
	public bool CanUseConsumables(int type) {
		return _consumableCnt [type] > 0;
	}
	
	public void SpendConsumables(int type, int spendcnt = 1) {
		_consumableCnt [type] -= spendcnt;
		
		PhpVersionTest.I.SetConsumables(-1);
	}
	
	private void Start(){
		SetStartMoney();
	}
	
	void OnLevelWasLoaded(){
		OnSceneInitial();
		
		OnGetPremiumAccount();
	}

	public void ResetMainUI(){
		OnGetPremiumAccount();	
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Acts only in PHP database mode; force sets VIP even when the profile flag is false, and
	/// nothing here sets isVip back to false.
	/// </summary>
	public void OnGetPremiumAccount(bool force = false){

		//Vip config
		if(GlobalSettings.DatabaseMode == DatabaseMode.PHP)
		{
			if (System.Convert.ToBoolean(Kostyl.profile_from_json.status_vip) || force) {
				isVip = true;

				// Tints the nickname label yellow when the current scene has one.
				GameObject pNick = SceneView_GetObject("pNickName");
				if(pNick != null)
					pNick.GetComponent<UILabel>().color = new Color(1,1,0);
			}
		}
	}
	
	/// <summary>
	/// Runs every physics step: the level is recalculated from kills, and reaching 999999 in either
	/// currency flags a reset and reloads the main menu once, until the reset is done.
	/// </summary>
	void FixedUpdate(){
		StartScene();

		for(int i = 0; i <2; i++)
		{
			// The flag is set on the first balance that qualifies, so one pass loads MainMenu at
			// most once.
			if(_money[i] >= 999999 && !_needToresetProfile)
				{
					_needToresetProfile = true;
					Application.LoadLevel("MainMenu");
				}
		}
	}
	
	//First need laungh scene for PHP connect
	private void SetStartMoney(){
	}
	
	//Money
	public void AddMoney(int cnt, int type = BB_STANDARTMONEYTYPE) {
		// Adds first and then clamps only the top; for example 999500 plus 800 gives 1000300,
		// which is stored as 1000000.
		_money[type] += cnt;
		if (_money[type] > BB_MAXMONEY)
			_money[type] = BB_MAXMONEY;
	}
	
	public int GetMoney(int type = BB_STANDARTMONEYTYPE) {
		return _money[type];
	}
	
	public void SetMoney(int cnt, int type = BB_STANDARTMONEYTYPE) {
		_money[type] = cnt;
		
		if (_money[type] > BB_MAXMONEY)
			_money[type] = BB_MAXMONEY;
	}
	
	public void SetStatistic(int cnt, int type = BB_STATKILLS) {
		_statistic [type] = cnt;
	}
	
	public int GetStatistic(int type = BB_STATKILLS) {
		return _statistic [type];
	}
	
	public string GetName() {
		return _nickName;
	}
	
	public int GetTransferPrice() {
		return moneyTransfer;
	}
	
	/// <summary>
	/// Negative or near-cap balances report a ban once and stop checking the remaining currency;
	/// balances in range complete the profile reset.
	/// </summary>
	public void CheckOperation() {
		// Standard money is checked before gold; on a hit the ban is sent and the method returns
		// with _needToresetProfile still set.
		for(int i = 0; i < 2; i++)
		{
			if(_money[i] < 0 || _money[i]>= 999999)
			{
				PhpVersionTest.I.SetBan (1);
				return;
			}
		}
		_needToresetProfile = false;
	}
	
	//Scene view
	private void StartScene(){
		_playerLevel = RecalculateLevel((int)_kills);
	}
	
	private void OnSceneInitial(){
	}
	
	private void SetScene(){
		cScene = Application.loadedLevelName;
		
		// Only the "Loduot" scene gets its labels filled; other scene names do nothing.
		switch(cScene){
		case "Loduot":
			
			GameObject pMoney = SceneView_GetObject("pMoney_int");
			if(pMoney != null)
			{
				SceneView_GetObject("pMoney_int").GetComponent<UILabel>().text 		= _money[BB_STANDARTMONEYTYPE].ToString();
				SceneView_GetObject("pGold_int").GetComponent<UILabel>().text 		= _money[BB_GOLDMONEYTYPE].ToString();
				
				GameObject ranki = SceneView_GetObject("RankIco");
				SceneView_GetObject("RankName").GetComponent<UILabel>().text 		= GetRankDesc((int)_playerLevel);
				SceneView_GetObject("pNickName").GetComponent<UILabel>().text 		= _nickName;
				
				GameObject kills = SceneView_GetObject("Kills_int");
				if(kills != null)
				kills.GetComponent<UILabel>().text 									= _kills.ToString();

				GameObject level = SceneView_GetObject("pLevel_int");
				if(level != null)
				level.GetComponent<UILabel>().text 									= (_playerLevel).ToString();
				
				GameObject _pexpi_int = SceneView_GetObject("pExpi_int");
				// Shows kills over the next rank's threshold; with 5 ranks at level 4, Clamp(5, 4,
				// 5) gives 5, and GetRankExpiriences clamps that to index 4, the top threshold.
				if(_pexpi_int != null)
					_pexpi_int.GetComponent<UILabel>().text 							= _kills.ToString() + "/" + GetRankExpiriences(Mathf.Clamp(_playerLevel + 1, _playerLevel, GetRankExpiriencesMax())).ToString();
				
				UIScrollBar _barEXP = SceneView_GetObject("ExpiriencesBar").GetComponent<UIScrollBar>();
				if(_barEXP != null)
				{
					// Fills the bar in proportion to kills over that threshold; for example 30
					// kills against 120 gives 0.25.
					_barEXP.barSize	= ((float)1/GetRankExpiriences(Mathf.Clamp(_playerLevel + 1, _playerLevel, GetRankExpiriencesMax()))) * (int)_kills;
					_barEXP.scrollValue = 0f;
				}
			}
		break;
		}
	}
	
	private GameObject SceneView_GetObject(string name) {
		return GameObject.Find(name);
	}
	
	/// KILL REWARDS
	// Count how much coin add to player
	public void AddKillRewards (int frags, int money){
		// This local hides the _kills field, so the field is not changed here and the frags only
		// go to the server.
		int _kills = frags * _fragFromKill;
		
		if(PhpVersionTest.I != null)
			PhpVersionTest.I.SetProfile(money * _moneyFromKill, _goldFromKill, _kills, 0);
	}
	
	//Multyplayer member
	public void LoadNetworkProfile()
	{
		if(_needToresetProfile)
			Debug.Log("LoadNetworkProfile()");
	}

	public bool IsMoreForThisLevel(int level, int expirience) {
		return RankList[level].rank_expiriences < expirience;
	}
	
	/// <summary>
	/// Returns the first index whose threshold is at most kills and whose next threshold is above
	/// it, with the last index open-ended; thresholds 0, 50, 120 give level 1 for 60 kills, 2 for
	/// 200, and 0 from the fallback when kills are below the first threshold.
	/// </summary>
	public int RecalculateLevel(int _kills) {
		for(int l = 0; l < RankList.Count; l ++){
			if(_kills >= RankList[l].rank_expiriences 
			   && (l == RankList.Count - 1 || _kills < RankList[l + 1].rank_expiriences)
			){
				return l;
			}	
		}
		return 0;
	}
	
	public int GetNextLevel(int level){
		// The upper bound is RankList.Count, so for the last index the result equals Count.
		return Mathf.Clamp(level + 1, level, RankList.Count);
	}

	//Rank
	public Sprite GetRankIconSprite(int rank) {
		// Resources.Load returns null when no sprite exists at that path.
		Sprite _tempSprite = Resources.Load<Sprite>("RankIco/Rank" + rank);
		return _tempSprite;
	}
	
	public string GetRankDesc(int rank) {
		return RankList[rank].rank_desc;
	}
	
	public int GetRankExpiriences(int rank) {
		// Clamps to a valid index, so out-of-range ranks read the first or last entry.
		return RankList[Mathf.Clamp(rank, 0, RankList.Count-1)].rank_expiriences;
	}
	
	public int GetRankExpiriencesMax (){
		// Returns the count, not the last index; callers use it as a clamp bound.
		return RankList.Count;
	}
	
	//Moderator
	public void SetModeratorStatus(bool mode) {
		isModerator = mode;
	}
	
	public bool GetModeratorStatus() {
		return isModerator;
	}
	
	public bool GetVIPStatus() {
		return isVip;
	}
	
	public int GetKills() {
		return _kills;
	}
	
	public int GetLevel() {
		return _playerLevel;
	}
	
	public int GetRankExpirincesNeed(int i) {
		// Clamped to 0..20, so RankList needs at least 21 entries for every input to be a valid
		// index.
		i =  Mathf.Clamp(i, 0, 20);
		return RankList[i].rank_expiriences;
	}

	//INVENTORY

	public void AddBuyedItem(string item, int modify) {
		// Only a positive upgrade level is stored, and the id is also used as the name.
		if(modify > 0)
			AddItem(item, item, modify);
	}
	
	public void AddItem(string itemIdx, string itemName, int modify) {
		BB_PlayerItem item = new BB_PlayerItem();
		item.item_Idx					= itemIdx;
		item.item_upgradeLevel			= modify;
		item.item_name					= itemName;
		// Duplicates are kept; FindBuyedItem returns the first match.
		itemList.Add(item);
	}
	
	public void AddConsumables(string item, int cnt) {
		switch (item) {
			case "item_rkit":
				SetConsumables(cnt, 0);
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Matches by id or name; it returns 0 when nothing matches, the same value as an item stored
	/// at level 0.
	/// </summary>
	public int FindBuyedItem(string item) {
		foreach (BB_PlayerItem _it in itemList) {
			if (_it.item_Idx == item || _it.item_name == item) {
				return _it.item_upgradeLevel;
			}
		}
		
		return 0;
	}

	public void FreeByedList() {
		itemList.Clear();
	}
	
	public void SetLastEquip(string equip) {
		lastEquip = equip;
	}
	
	public string GetLastEquip() {
		// The lastEquip field set by SetLastEquip is not read here.
		if(GlobalSettings.DatabaseMode == DatabaseMode.PHP &&  Kostyl.I != null)
			return Kostyl.profile_from_json.smx;
		else
			return string.Empty;
	}
	
	public GameObject GetGlobalPlayer(){
		GameObject[] gos = GameObject.FindGameObjectsWithTag (BB_STANDARTNAME);
		foreach (GameObject go in gos) {
			Debug.Log("Player Found is: " + go.name);
			
			// Every object tagged "Player" is expected to carry a VehShip component.
			if(go.GetComponent<VehShip>()._isGlobalPlayer == true){
				return go;
			} 
		}
		
		return null;
	}
}
