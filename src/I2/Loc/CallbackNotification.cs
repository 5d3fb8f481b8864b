/*
 * Replaces "{PLAYER_COLOR}" in the current main translation with the translation of the term
 * "Color/Red". It does nothing when the translation is empty.
 */
using UnityEngine;
using I2.Loc;

namespace I2.Loc
{
	public class CallbackNotification : MonoBehaviour
	{
		public void OnModifyLocalization ()
		{
			if (string.IsNullOrEmpty(Localize.MainTranslation))
				return;
			
			string Color = LocalizationManager.GetTermTranslation ("Color/Red", false, 0);
			Localize.MainTranslation = Localize.MainTranslation.Replace("{PLAYER_COLOR}", Color);
		}

	}
}
