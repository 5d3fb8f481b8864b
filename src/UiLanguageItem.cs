using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One language in the interface page; clicking it selects that language.
/// </summary>
public class UiLanguageItem : MonoBehaviour, IPointerClickHandler {

	public string _language;
	public GameObject _selectionMark;
	[HideInInspector]
	public InterfacePage _interfacePage;

	public void MarkSelection(bool selected){
		_selectionMark.SetActive(selected);
	}

	public void OnPointerClick(PointerEventData eventData){
		_interfacePage.SelectItem(this);
	}
}
