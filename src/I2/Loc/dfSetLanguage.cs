/*
 * On OnClick, switches to the configured language, but only if LocalizationManager reports that
 * the language exists.
 */
using UnityEngine;

namespace I2.Loc
{
	public class dfSetLanguage : MonoBehaviour
	{
		public string Language;

		void OnClick ()
		{
			if (LocalizationManager.HasLanguage (Language, true, true))
				LocalizationManager.CurrentLanguage = Language;
		}
	}
}
