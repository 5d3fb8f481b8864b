/*
 * Keeps one currency's amount in an anti-cheat obscured int and stores it in ObscuredPrefs under
 * "Currency." plus the type name. Every write through Value clamps the amount and saves it at
 * once, so Load, AddValue and CleareMoney all persist as a side effect.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class Currency {
    public const bool SAVE_ALL = true;
    public const string CURRENCY_SAVE_PREFIX = "Currency.";

    public Sprite Icon;
    public Sprite BigIcon;
    public CurrencyType Type;
    private ObscuredInt _value;
    public Color Color = Color.white;

    public ObscuredInt Value {
        get { return this._value; }
        set {
            // Negative results are stored as 0; for example, 5 minus 8 saves 0.
            this._value = Mathf.Clamp(value, 0, Int32.MaxValue);
            Save();
        }
    }

    public void Load() {
        var key = CURRENCY_SAVE_PREFIX + Type.ToString();
        if(ObscuredPrefs.HasKey(key)) {
            // Assigning through Value also writes the loaded amount back to storage. A missing key
            // leaves the serialized default in place.
            Value = ObscuredPrefs.GetInt(key);
        }
    }

    public void Save() {
        var key = CURRENCY_SAVE_PREFIX + Type.ToString();
        if(ObscuredPrefs.HasKey(key)) {
            ObscuredPrefs.DeleteKey(key);
        }
        ObscuredPrefs.SetInt(key, Value);
    }

    public void AddValue(int value) {
        // The cast reads the plain int. The sum then goes through the clamping setter.
        this.Value = (int)Value + value;
    }

    public void CleareMoney() {
        this.Value = 0;
    }
}
