/*
 * Three seconds after Start, switches to the next language in the list and reschedules itself
 * every three seconds. The list wraps around: with three languages, index 2 goes to 0. An unknown
 * current language goes to the first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public class ToggleLanguage : MonoBehaviour
	{
		void Start ()
		{
			Invoke ("test", 3);
		}

		void test ()
		{
			List<string> langs = LocalizationManager.GetAllLanguages();

			int index = langs.IndexOf(LocalizationManager.CurrentLanguage);
			if (index<0)
				index = 0;
			else
				index = (index+1)%langs.Count;
			LocalizationManager.CurrentLanguage = langs[index];

			Invoke ("test", 3);
		}
	}
}
