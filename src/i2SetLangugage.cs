/*
 * Picks the I2 Localization language after the end of two frames, either from the system language
 * or from StartLanguage.
 */
using System.Collections;
using UnityEngine;
using I2.Loc;

public class i2SetLangugage : MonoBehaviour
{
    public SystemLanguage StartLanguage;
    public bool _autoSelectLanguage = true;

    void Start()
    {
        StartCoroutine(Localization());
    }

    IEnumerator Localization()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (_autoSelectLanguage)
        {
            #region AutoSetLanguage

            string s = Application.systemLanguage.ToString();

            // Belarusian and Ukrainian systems use Russian; any other system language name is set
            // as is, without checking that it exists.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Belarusian:
                case SystemLanguage.Russian:
                case SystemLanguage.Ukrainian:
                    s = SystemLanguage.Russian.ToString();
                    break;
            }

            LocalizationManager.CurrentLanguage = s;

            #endregion
        }
        else
        {
            #region SetStartLanguage

            string s = StartLanguage.ToString();

            // An unknown start language is only logged, and the current language stays unchanged.
            if (LocalizationManager.HasLanguage(s))
                LocalizationManager.CurrentLanguage = s;
            else
                Debug.LogError("No langugage: " + s);

            #endregion
        }
    }
}
