/*
 * One skill slot in the skill screen. InitializeSkill looks up its skill in SkillSystem by the
 * inspector Id. Assigning SkillReference then sets the icon, redraws tint and level bars, and
 * marks the slot initialized. Select hands the slot to SkillUIBehaviour, which drives the
 * highlight through SkillVisualSelection. UpdateItem is called again after a level change to
 * redraw the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillItemUI : MonoBehaviour {

	[Header ("Enter skill ID here:")]
	public string Id;
	[Space(5)]
	public Image SkillIcon;
	public Image Selected;
	private SkillSystem _skillSystem;
	private SkillUIBehaviour _skillUiBehaviour;
	public SkillLevelUI SkillLevelConroller;


	[Header ("Debug Reference")]
	[SerializeField]
	private SkillBase _skillReference;
	/// <summary>
	/// The setter runs OnSkillReferenceLoaded, so this assignment is what completes initialization.
	/// </summary>
	public SkillBase SkillReference { get{ return _skillReference; } private set{ _skillReference=value; OnSkillReferenceLoaded(_skillReference); } }

	private bool _isInitialized=false;

	//Setup skill system reference
	public void InitializeSkill(SkillSystem skillSystem,SkillUIBehaviour skillUIBehaviour){

		// Every failed check below returns before _isInitialized is set, so a later call retries
		// from the start.
		if(_isInitialized){
			return ;
		}

		_skillUiBehaviour=skillUIBehaviour;
		//Set skill referenece by ID

		if(string.IsNullOrEmpty(Id)){
			Debug.LogError("No skill ID: "+gameObject.name);
			return;
		}
			
		_skillSystem=skillSystem;
		if(_skillSystem==null){
			Debug.LogError("No skill system founded");
			return ;
		}
		if(_skillSystem.GetSkill(Id)==null){
			Debug.LogError("No skill founded: "+Id);
			return ;
		}
		SkillReference=_skillSystem.GetSkill(Id);


	}

	//After skill has been founded we setup skill UI state
	private void OnSkillReferenceLoaded(SkillBase skill){
		//Load ui icon
		SkillIcon.sprite=skill._icon;
		UpdateItem();
		_isInitialized=true;
	}

	private void UpdateIcon(){

		var skillReference=GetSkillReference();
		if(skillReference==null){
			return ;
		}

		if(!skillReference.Unlocked){
			// Locked skills are dimmed; dividing Color.white by 2 halves alpha too, giving (0.5,
			// 0.5, 0.5, 0.5).
			SkillIcon.color=Color.white/2;
		}else {
			SkillIcon.color=Color.white;
		}
	}

	public void UpdateItem(){
		UpdateIcon();
		UpdateLevel();
	}

	private void UpdateLevel(){
		if(SkillLevelConroller!=null){
			SkillLevelConroller.Level=SkillReference.Level;
		}
	}

	public void Select(){
		// Selecting before InitializeSkill has succeeded throws.
		if(!_isInitialized){
			throw new System.NullReferenceException("Not initialized yet");
		}

		if(_skillUiBehaviour==null){
			_skillUiBehaviour=GameObject.FindObjectOfType<SkillUIBehaviour>();
		}

		if(_skillUiBehaviour!=null){
			_skillUiBehaviour.OnSkillSelection(this);
		}else{
			Debug.LogError("No skill UI Behaviour");
		}
	}

	public void SkillVisualSelection(bool state){
		Selected.gameObject.SetActive(state);
	}

	public SkillBase GetSkillReference(){
		return SkillReference;
	}
}
