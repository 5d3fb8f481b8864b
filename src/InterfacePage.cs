/*
 * Collects the language items under the grid and sorts them by language. It marks the current
 * localization language as selected, and lets an item switch the current language.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InterfacePage : MonoBehaviour {

	public List<UiLanguageItem> _languageItems;
	public RectTransform _gridTransform;
	void Start (){
		_languageItems = _gridTransform.GetComponentsInChildren<UiLanguageItem>().ToList();
		int countItems = 0;
		foreach(var lang in _languageItems.ToList().OrderBy(x=> x._language)){
			lang._interfacePage = this;
			lang.MarkSelection(I2.Loc.LocalizationManager.CurrentLanguage == lang._language);
			// Sibling order follows the sorted order, so three items get indices 0, 1 and 2 and
			// show in that order in the grid.
			lang.transform.SetSiblingIndex(countItems);
			countItems++;
		}
	}

	public void SelectItem(UiLanguageItem item){
		I2.Loc.LocalizationManager.CurrentLanguage = item._language;
	}
}
