using UnityEngine;
using I2.Loc;

/// <summary>
/// A skill of the skill tree. Level 0 is locked; each increase raises it by one up to MaxLevel, and the level is kept
/// in PlayerPrefs under "Skill." plus the skill's ID.
/// </summary>
public class SkillBase : MonoBehaviour {

	public const string SKILL_SAVE_PREFIX = "Skill.";
	public const int MaxLevel = 5;

	[Header("Skill")]
	public string _id;
	public Sprite _icon;
	public int _cost = 1;

	[Header("Localization terms")]
	public string _nameTerm;
	public string _descriptionTerm;

	private SkillSystem _skillSystem;
	private int _level;

	public int Level { get { return _level; } }

	public bool Unlocked { get { return _level > 0; } }

	public string Description { get { return ScriptLocalization.Get(_descriptionTerm); } }

	public void Initialize(SkillSystem skillSystem){
		_skillSystem = skillSystem;
		_level = PlayerPrefs.GetInt(SKILL_SAVE_PREFIX + _id, 0);
	}

	public string GetID(){
		return _id;
	}

	public int GetNextLevel(){
		return Mathf.Min(_level + 1, MaxLevel);
	}

	public bool CanIncreseNextLevel(){
		return _level < MaxLevel;
	}

	public void IncreseSkill(){
		if(!CanIncreseNextLevel()){
			_skillSystem.OnSkillIncreseFailed(this);
			return;
		}
		_level++;
		PlayerPrefs.SetInt(SKILL_SAVE_PREFIX + _id, _level);
		_skillSystem.OnSkillIncresed(this);
	}

	public string GetNewLine(int count){
		return new string('\n', count);
	}

	public string GetLocalizedNewLevel(){
		return ScriptLocalization.Get("NextLevel");
	}

	public string GetLocalizedName(){
		return ScriptLocalization.Get(_nameTerm);
	}

	public virtual string GetLocalizedDescription(){
		return Description;
	}
}
