using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//Классе выводящий сообщения или записки в посередине или в нижней части экрана
[System.Serializable]
public class DialogInterface {
	//Панель с диалогом
	public Text DialogLabel;
	//Панель с именем говорящего
	public Text AuthorLabel;
	//Иконка слушателя
	public Image Icon;
	//Изображение фона - то есть кто нам пишет(в записках чаще)
	public Image BlackSprite;

	//Метод показа записки
	public void ShowScreen(string dialog, string author, Sprite icon, bool blackSide = true)
	{
		//Если BlackSprite задан, то показываем или скрываем его по blackSide
		if (BlackSprite != null) BlackSprite.gameObject.SetActive(blackSide);
		
		//Выводим диалог
		DialogLabel.text = dialog.ToString();
		//И имя того кто его отправил
		AuthorLabel.text = author.ToString();

		//Если иконка не пустая мы ее грузим
		if (icon != null)
			Icon.sprite = icon;
	}
}

//Запуск панелей диалогов 
public class UiDialogueBehaiour : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one UW_Dialogue drives.
	/// </summary>
	public static UiDialogueBehaiour instance;
	
	public DialogInterface DialogPanel;
	/// <summary>
	/// The root panel is shown or hidden as a whole, and DialogPanel only fills its labels. The
	/// icon keeps its previous sprite when null is passed.
	/// </summary>
	public GameObject DialogRootPanel;
	
	void Awake () { instance = this; }
	
	//Метод показа записки
	public void ShowDialog (string dialog, string author, Sprite icon, bool blackSide = true)
	{
		//Останавливаем предыдущий показ
		StopCoroutine(NewDialog(string.Empty, string.Empty, null, false));
		//Запускаем корутину показа
		StartCoroutine(NewDialog(dialog, author, icon, blackSide));
	}
	
	/// <summary>
	/// Only hides the panel. The labels keep the last text until the next ShowDialog.
	/// </summary>
	public void StopDialog ()
	{
		ClosePanel();
	}
	
	//Корутина показа записки
	protected IEnumerator NewDialog (string dialog, string author, Sprite icon, bool blackSide)
	{
		//Закрываем панельку записок, если она открыта
		ClosePanel();

		//Показываем записку и записываем ее в панельку
		DialogPanel.ShowScreen(dialog, author, icon, blackSide);
		
		//Открываем панельку
		OpenPanel();
		
		// There is no yield before this, so the panel is filled and shown within the
		// StartCoroutine call itself.
		yield break;
	}
	
	//Метод закрытия панелек с записками
	private void ClosePanel()
	{
		DialogRootPanel.gameObject.SetActive(false);
	}

	//Ну а тут открытия
	private void OpenPanel()
	{
		DialogRootPanel.gameObject.SetActive(true);
	}
}
