/*
 * Shows a skill level as a row of images. Setting Level paints all rects black, then the first
 * Level rects green, so level 2 gives two green.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class SkillLevelUI : MonoBehaviour {
	
	public List<RectTransform> Rects;
	// 0 where we have not skill and 5 maximum skill level
	private int _level=0;
	public int Level { get { return _level; } set { _level=value ; OnLevelSeted();} }


	private void HideAllLevels(){
		foreach(var rect in Rects){
			rect.GetComponent<Image>().color=Color.black;
		}
	}

	private void OnLevelSeted(){
		HideAllLevels();
		// Level must lie between 0 and Rects.Count, or the indexing throws.
		for(int i = 0;i<Level;i++){
			Rects[i].GetComponent<Image>().color=Color.green;
		}
	}
}
