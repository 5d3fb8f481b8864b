/*
 * Shows the local player's profile from BB_PlayerInfo. Start fills the labels once and Update
 * sizes the experience bar each frame. ChangeName tears the profile objects down and reloads the
 * main menu so a new nick can be set.
 */
using UnityEngine;

public class UIProfile : MonoBehaviour {

    public MeshRenderer Icon;

    public UILabel UserName;
    public UILabel UserRankDesc;
    public UILabel Expiriences;
    public UILabel ExpiLeft;
    public UILabel ExpiRight;

    public UIScrollBar UIScrollBar;

    public UILabel Money;
    public UILabel Gold;
    public UILabel Level;
    public UILabel Kills;
    public UILabel needKills;
    public UILabel Status;
    

    
	// Use this for initialization
	void Start () 
    {
        UserName.text = BB_PlayerInfo.instance.GetName();
        UserRankDesc.text = BB_PlayerInfo.instance.GetRankDesc(BB_PlayerInfo.instance.GetLevel()).ToString();
        ExpiLeft.text = "0";
        // The right bound is the span of the current rank: need at level+1 minus need at the
        // current level.
        ExpiRight.text = (BB_PlayerInfo.instance.GetRankExpirincesNeed(BB_PlayerInfo.instance.GetLevel() + 1) - BB_PlayerInfo.instance.GetRankExpirincesNeed(BB_PlayerInfo.instance.GetLevel())).ToString();
        Expiriences.text = BB_PlayerInfo.instance.GetKills().ToString();
        Money.text = BB_PlayerInfo.instance.GetMoney(BB_PlayerInfo.BB_STANDARTMONEYTYPE).ToString();
        Gold.text = BB_PlayerInfo.instance.GetMoney(BB_PlayerInfo.BB_GOLDMONEYTYPE).ToString();
        Kills.text = BB_PlayerInfo.instance.GetKills().ToString();
        Level.text = BB_PlayerInfo.instance.GetLevel().ToString();
        // Kills still required to reach the next level's threshold.
        needKills.text = (BB_PlayerInfo.instance.GetRankExpirincesNeed(BB_PlayerInfo.instance.GetLevel() + 1) - BB_PlayerInfo.instance.GetKills()).ToString();
        string rankDesc = "Newbie";
        // Level 5 and above reads Wolf; below that it reads Newbie.
        if (BB_PlayerInfo.instance.GetLevel() >= 5)
        {
            rankDesc = "Wolf";
        }
        Status.text = rankDesc;

    }
	
	// Update is called once per frame
	void Update () 
    {

        // The bar size is kills over the experience of the next level, with the level capped at
        // GetRankExpiriencesMax; with 100 needed and 30 kills it is 0.3.
        UIScrollBar.barSize = (1.0f / BB_PlayerInfo.instance.GetRankExpiriences(Mathf.Clamp((BB_PlayerInfo.instance.GetLevel() + 1),BB_PlayerInfo.instance.GetLevel(), BB_PlayerInfo.instance.GetRankExpiriencesMax()))) * BB_PlayerInfo.instance.GetKills();
        // Keeps the bar anchored at the start so only its size shows progress.
        UIScrollBar.scrollValue = 0;
	}

    public void ChangeName()
    {
        Debug.Log("Change Name()");

        // Clears the nick and profile flags and sets _needToresetProfile before destroying the
        // objects held by PhpVersionTest, BB_PlayerInfo and BB_Customizer. Unity carries out
        // Destroy at the end of the frame, and then MainMenu loads.
        BB_RequestOperator.instance.StartOperator();

        PhpVersionTest.I.SetNick(string.Empty);

        PhpVersionTest.I.profile_loaded = false;
        PhpVersionTest.I.profile_isRegistred = false;

        BB_PlayerInfo.instance._needToresetProfile = true;

        Destroy(PhpVersionTest.I);
        Destroy(BB_PlayerInfo.instance);

        Destroy(BB_Customizer.instance);

        Application.LoadLevel("MainMenu");
    }
	
}
