/*
 * Drives the skill screen. At Start it finds the point collector, the skill system and every
 * SkillItemUI in the scene, and initializes each item with itself. Assigning SelectedSkill clears
 * all highlights, highlights the new item and refreshes the info panel. Raising a skill checks
 * CanIncreseSkill, spends the cost, then asks the skill to level up. SkillSystem then calls
 * OnIncreseCompleted or OnIncreseFailed, and both redraw the slot and the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class SkillUIBehaviour : MonoBehaviour {

	SkillSystemPointsCollector _skillCollector;
	SkillSystem _skillSystem;
	public List<SkillScrollRectUI> ScrollRects;
	public List<SkillItemUI> SkillItems;


	[Header("Skill selection info")]
	public Button IncreseButton;
	public Image SkillIcon;

	public Text SkillName;
	public Text SkillRank;
	public Text SkillDescription;

	[Header("Audio")]
	public AudioClip SelectSkillAudio;
	public AudioClip IncreseSkillAudio;
	public AudioClip IncreseSkillFailedAudio;
	private SkillItemUI _selectedSkill;
	public SkillItemUI SelectedSkill { get { return _selectedSkill; } 
		private set{ _selectedSkill=value; ClearSelections();HighlightSelectedSkill();PlaySelectSound();UpdateSkillInfo();}}

	// Use this for initialization
	void Start () {
		_skillCollector=FindObjectOfType<SkillSystemPointsCollector>();
		_skillSystem=FindObjectOfType<SkillSystem>();

		// The inspector list is replaced by every SkillItemUI found in the scene; an empty result
		// throws below.
		SkillItems=FindObjectsOfType<SkillItemUI>().ToList();

		if(SkillItems.Count==0){
			throw new System.NullReferenceException("No skill on scene!");
		}

		foreach(var skill in SkillItems){
			skill.InitializeSkill(_skillSystem,this);
		}

		UpdateSkillInfo();
	}

	public void OnSkillSelection(SkillItemUI item){
		SelectedSkill=item;
	}

	private void ClearSelections(){
		foreach(var skill in SkillItems){
			skill.SkillVisualSelection(false);
		}
	}

	private void HighlightSelectedSkill(){
		if(SelectedSkill!=null){
			SelectedSkill.SkillVisualSelection(true);
		}
	}

	private void PlaySelectSound(){

	}

	/// <summary>
	/// With nothing selected every text and the sprite are cleared and the icon hidden; the
	/// increase button is enabled only when CanIncreseSkill passes.
	/// </summary>
	private void UpdateSkillInfo(){
		string Name=string.Empty;
		string Description=string.Empty;
		string Rank=string.Empty;
		Sprite IconSprite=null;

		if(SelectedSkill!=null){
			var skill=SelectedSkill.GetSkillReference();
			Name=skill.GetLocalizedName();
			Description=skill.GetLocalizedDescription();
			
			Rank=I2.Loc.ScriptLocalization.Get("SkillRank")+" "+skill.Level;

			IconSprite=skill._icon;
		}

		SkillName.text=Name;
		SkillDescription.text=Description;
		SkillRank.text=Rank;

		SkillIcon.sprite=IconSprite;

		if(IncreseButton!=null){
			IncreseButton.interactable=CanIncreseSkill();
		}

		SkillIcon.gameObject.SetActive(SelectedSkill!=null);
	}

	/// <summary>
	/// Needs a selection, a skill that allows another level, and enough points: a cost of 3 with 2
	/// points returns false.
	/// </summary>
	public bool CanIncreseSkill(){
		if(SelectedSkill==null){
			return false;
		}

		var skill=SelectedSkill.GetSkillReference();

		if(!skill.CanIncreseNextLevel()){
			return false;
		}

		if(skill._cost > _skillCollector.SkillPoints){
			return false;
		}

		return true;
	}

	//will call on button
	public void IncreseSelectedSkill(){

		if(!CanIncreseSkill()){
			return ;
		}

		var skill=SelectedSkill.GetSkillReference();
		// Points leave the balance before the level-up is requested.
		_skillCollector.SellPonts(skill._cost);
		if(SelectedSkill!=null){
			skill.IncreseSkill();
		}
	}

	public void OnIncreseCompleted(){
		UpdateSelectedSkillIntefrace();
	}

	public void OnIncreseFailed(){
		UpdateSelectedSkillIntefrace();
	}

	private void UpdateSelectedSkillIntefrace(){
		if(SelectedSkill!=null){
			SelectedSkill.UpdateItem();

		}
		
		UpdateSkillInfo();
	}

	public void OpenGetSkillPoints(){
	}

}
