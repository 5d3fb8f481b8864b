/*
 * Keeps one SkillSystem alive across scene loads. At startup it instantiates every skill prefab
 * under Resources/SkillList as a child and indexes their SkillBase components by ID. Callers use
 * the static Skill, which hides locked skills, or GetSkill, which does not. Level-up results come
 * back through OnSkillIncresed and OnSkillIncreseFailed and are relayed to the scene's
 * SkillUIBehaviour, which is looked up again after each level load.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SkillSystem : MonoBehaviour {

	public const string SKILL_PATH="SkillList/";
	public const bool DEBUG_SKILLS=true;

	public static SkillSystem Instance;

	private SkillUIBehaviour _chachedSkillUiBehaviour;
	private SkillUIBehaviour UiBehaviour {  get {
		if(_chachedSkillUiBehaviour==null){
			_chachedSkillUiBehaviour=GameObject.FindObjectOfType<SkillUIBehaviour>();
		}
		return _chachedSkillUiBehaviour;
		}}


	// Use this for initialization
	void Awake () {
		// The result includes this object, so any other SkillSystem already present makes this new
		// one destroy itself before loading skills.
		var scripts = FindObjectsOfType<SkillSystem>();
		
		if(scripts.Length>0){
			bool TheSame = true;
			
			foreach(var script in scripts){
				if(script !=this){
					TheSame = false;
				}
			}
			if(!TheSame){
				Destroy(gameObject);
				return ;
			}
		}
		Instance=this;
		DontDestroyOnLoad(gameObject);
		LoadSkillList();
	}

	void Start(){
		Setup();
	}

	public void OnLevelWasLoaded(int level){
		Setup();
	}

	private void Setup(){
		_chachedSkillUiBehaviour=FindObjectOfType<SkillUIBehaviour>();
	}

	private Dictionary<string,SkillBase> _skills;
	public Dictionary<string,SkillBase> Skills { get{return _skills;} }

	private void LoadSkillList(){
		if(_skills==null){
			var loadedSkills=Resources.LoadAll(SKILL_PATH,typeof(GameObject));
			
			// When nothing is found, _skills stays null, and later GetSkill calls throw on it.
			if(loadedSkills.Count()==0){
				Debug.Log("No skills in parh");
			}else{
				_skills=new Dictionary<string,SkillBase>();
				foreach(var skill in loadedSkills){
					var skillObject=Instantiate((GameObject)skill) as GameObject;
					skillObject.transform.SetParent(transform);
					var newSkill=skillObject.GetComponent<SkillBase>();
					newSkill.Initialize(this);
					// Dictionary.Add throws if two prefabs report the same ID.
					_skills.Add(newSkill.GetID(),newSkill);
				}

				foreach(var skill in Skills){
					Debug.Log("Loaded skill: "+skill.Value.GetID());
				}
			}
		}else{
			Debug.Log("Skills already used");
		}

	}

	/// Access to skill works include locking , if skill is locked == return null
	public static SkillBase Skill(string id){
		if(Instance!=null){

			var requestedSkill=Instance.GetSkill(id);
			
			// Unknown and locked IDs both give null, so callers cannot tell them apart.
			if(requestedSkill==null || !requestedSkill.Unlocked){
				return null;
			}else{
				return requestedSkill;
			}
		}else{
			return null;
		}

	}

	/// unsave need to use SkillSystem.Skill(string) metod
	public SkillBase GetSkill(string id){
		if(Skills.ContainsKey(id)){
			return Skills[id];
		}else return null;
	}

	public void OnSkillIncresed(SkillBase skill){
		if(UiBehaviour!=null){
			UiBehaviour.OnIncreseCompleted();
		}
	}

	public void OnSkillIncreseFailed(SkillBase skill){
		if(UiBehaviour!=null){
			UiBehaviour.OnIncreseFailed();
		}
	}
}
