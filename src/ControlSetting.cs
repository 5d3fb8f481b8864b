/*
 * Static inverse-controls setting stored through ObscuredPrefs under the key InverseControls.
 * Writing saves immediately. Reading loads the stored value when present, and otherwise returns
 * false or the last value set.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public static class ControlSetting
{
    private static bool _inverseControls;
    private static bool _isLoaded;

    public static bool InverseControls
    {
        get
        {
            if (!_isLoaded) LoadSettings();
            return _inverseControls;
        }
        set
        {
            _inverseControls = value;
            ObscuredPrefs.SetBool("InverseControls", _inverseControls);
        }
    }

    static void LoadSettings()
    {
        // A missing key leaves the field unchanged.
        if (ObscuredPrefs.HasKey("InverseControls")) _inverseControls = ObscuredPrefs.GetBool("InverseControls");
    }
}
