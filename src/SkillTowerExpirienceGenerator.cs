/*
 * A skill whose description appends its experience value, ExpiriencesGenerator times level, in
 * yellow. When locked it shows the next level; when unlocked it shows the current level, plus the
 * next unless at MaxLevel.
 */
using UnityEngine;

public class SkillTowerExpirienceGenerator : SkillBase {
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt ExpiriencesGenerator=2;

	private string GetLocalizationBylevel(int level){
		string text=Description;
		text+=" <color=yellow>"+GetExpiriencesByLevel(level).ToString()+"</color>";
		return text;
	}

	public override string GetLocalizedDescription(){
		int level=0;
		string Text=string.Empty;

		if(!Unlocked){
			level=GetNextLevel();
			Text=GetLocalizationBylevel(level);
		}else{
			level=Level;
			Text=GetLocalizationBylevel(level);

			if(Level!=MaxLevel){
				Text+=GetNewLine(2)+GetLocalizedNewLevel()+":"+GetNewLine(2)+GetLocalizationBylevel(GetNextLevel());
			}
		}

		return Text;
	}

	public int GetExpiriencesByLevel(int level){
		// With the default of 2, level 3 gives 6.
		return ExpiriencesGenerator*level;
	}
}
