/*
 * Holds the skill point balance in an ObscuredInt and writes it to ObscuredPrefs on every
 * assignment. The balance is read back at Awake when a saved value exists. Each LevelReached adds
 * SkillPointPerLevel, three by default.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat;

public class SkillSystemPointsCollector : MonoBehaviour {

	public const string SKILL_POINTS_SAVE_STRING="SkillPoints";
	public ObscuredInt SkillPointPerLevel=3;

	private ObscuredInt _skillPints=0;
	public ObscuredInt SkillPoints{get{return _skillPints;} set{
			_skillPints=value;
			SaveSkillPoints();
		}}

	// Use this for initialization
	void Awake () {
		LoadSkillPints();
	}

	private void LoadSkillPints(){
		bool exist=ObscuredPrefs.HasKey(SKILL_POINTS_SAVE_STRING);

		if(!exist){
			return;
		}

	SkillPoints=ObscuredPrefs.GetInt(SKILL_POINTS_SAVE_STRING);
	}

	private void SaveSkillPoints(){
	ObscuredPrefs.SetInt(SKILL_POINTS_SAVE_STRING,SkillPoints);
	}

	public void LevelReached(){
		SkillPoints+=SkillPointPerLevel;
	}

	public void SellPonts(int points=1){
		// Spending floors at zero: a balance of 2 minus a cost of 5 clamps to 0.
		SkillPoints=Mathf.Clamp(SkillPoints-points,0,int.MaxValue);
	}
}
