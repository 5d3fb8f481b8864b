/*
 * Scene component that owns the list of currencies and looks them up by type. It loads each saved
 * amount at Start and routes add, spend, clear and affordability requests to the matching
 * Currency. CurrencyCost pairs a currency type with an amount.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CurrencyBehaviour : MonoBehaviour {

    public List<Currency> Currencies;

    /// <summary>
    /// Linear scan that returns the first Currency whose Type matches, or null. A second entry of
    /// the same type is never reached.
    /// </summary>
    public Currency GetCurency(CurrencyType type) {
        foreach(Currency c in Currencies) {
            if(c.Type == type) {
                return c;
            }
        }
        return null;
    }

    void LoadLastValues() {

        foreach(Currency currency in this.Currencies) {
            currency.Load();
        }
    }

    // Use this for initialization
    void Start() {
        LoadLastValues();
    }

    public void AddCurrency(CurrencyType type, int value) {
        Currency c = GetCurency(type);
        // A type that is not in the list is ignored without any message.
        if(c == null)
            return;
        c.AddValue(value);
    }

    public void SpendCurrency(CurrencyType type, int value) {
        Currency c = GetCurency(type);
        if(c == null)
            return;

        // No balance check happens here. Spending more than the balance leaves 0 because the Value
        // setter clamps.
        c.Value = (int)c.Value - value;
    }

    [ContextMenu("Add SOFT")]
    public void AddSoftMoney() {
    }

    [ContextMenu("Add HARD")]
    public void AddHardMoney() {
    }

    [ContextMenu("Add EXP")]
    public void AddExpMoney() {
    }

    [ContextMenu("Clear Money")]
    public void ClearMoney() {
        foreach(Currency currency in this.Currencies) {
            currency.CleareMoney();
        }
    }

    public bool HaveMoneyForCost(CurrencyType type, ObscuredInt cost) {

        Currency currency = GetCurency(type);

        ObscuredInt existCurrency = currency.Value;
        // True when the balance equals or exceeds the cost; for example, a balance of 100 against
        // a cost of 100 returns true.
        return (int)existCurrency >= (int)cost;
    }
}

[Serializable]
public class CurrencyCost {
    public CurrencyType Type;
    public ObscuredInt Cost;
}
