using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Shows a title and a text; OK calls the accept action, Cancel (only for MessageChoose) the cancel action.
/// </summary>
public class MainMenuUiMessageBox : MonoBehaviour {

	public GameObject _window;
	public Text _title;
	public Text _text;
	public Button _okButton;
	public Button _cancelButton;

	private Action _onAccept;
	private Action _onCancel;

	void Awake(){
		// Both buttons hide the window before running their action, so an action may call
		// ShowMessageBox again and the new box stays shown.
		_okButton.onClick.AddListener(Accept);
		_cancelButton.onClick.AddListener(Cancel);
		_window.SetActive(false);
	}

	public void ShowMessageBox(string title, string text, MainMenuUiMessageBoxType type, Action onAccept=null, Action onCancel=null, bool showOnTop=false){
		_title.text = title;
		_text.text = text;
		// Each call replaces both actions; a null one makes its button only close the window.
		_onAccept = onAccept;
		_onCancel = onCancel;
		_cancelButton.gameObject.SetActive(type == MainMenuUiMessageBoxType.MessageChoose);
		if(showOnTop){
			_window.transform.SetAsLastSibling();
		}
		_window.SetActive(true);
	}

	public void Accept(){
		_window.SetActive(false);
		if(_onAccept != null){
			_onAccept();
		}
	}

	public void Cancel(){
		_window.SetActive(false);
		if(_onCancel != null){
			_onCancel();
		}
	}
}
