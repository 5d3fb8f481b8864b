using UnityEngine;

/// <summary>
/// Found by ID in UW_Dialogue.Dialogue. HeroID is resolved with GetHero, and Reference supplies the
/// clip, text and timing.
/// </summary>
[System.Serializable]
public class  DialogueBaseStack {
	//ID в общей папке (в экселе он пишется как "ID" - чтобы не пересекаться, читай его как "общий ID")
	public string ID;
	//Слушатель
	public string HeroID;
	//Папка с общей информацией для переводчиков
	public DialogueStackItem Reference;
}
