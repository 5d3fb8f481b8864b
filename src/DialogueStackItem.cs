using UnityEngine;

//Элемент папки с сообщениями диалога
[System.Serializable]
public class DialogueStackItem {
	//ID сообщения
	[HideInInspector]
	public string ID;
	//Звук сообщения
	public AudioClip SpeechClip;
	//Говорящий
	public DialogueHero DialogueHero;
	//Текст сообщения
	public string DescriptionID;

	/// <summary>
	/// UW_Dialogue keeps the item on screen for at least this long, using the larger of this value
	/// and clip length plus DelayStackVoice.
	/// </summary>
	[Header("Сколько сообщение будет висеть минимально по времени (NOT WORK)")]
	public float MinimumMessageShowTime;

	[Header("Пауза перед началом сообщения")]
	public float DelayAfterStart;

	/// <summary>
	/// IsProcessed is set while the item plays and cleared when it is reset.
	/// </summary>
	[Header("Остальное лучше не трогать")]
	public bool IsProcessed;
	public bool BlackSide = true;
}
