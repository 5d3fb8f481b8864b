/*
 * On Start, fills the UIPopupList on the same GameObject with the language names from Source.
 */
using UnityEngine;

namespace I2.Loc
{
	public class LanguagePopup : MonoBehaviour
	{
		public LanguageSource Source;

		void Start ()
		{
			UIPopupList popup = GetComponent<UIPopupList>();
			popup.items = Source.GetLanguages();
		}

		public void OnValueChange ()
		{
		}
	}
}
