using UnityEngine;

/// <summary>
/// ID is matched by UOW_MissionDialogueBase.GetHero, and DisplayNameID is passed through
/// ScriptLocalization.Get.
/// </summary>
[System.Serializable]
public class DialogueHero {
	//ID спикера
	public string ID;
	//ID отображаемого имени
	public string DisplayNameID;
	//Иконка слушателя
	public Sprite Icon;

}
