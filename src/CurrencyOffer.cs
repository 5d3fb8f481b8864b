/*
 * Describes how an offer is paid for: a cost type and a list of currency costs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum ItemCostType {
    RealMoney = 0,
    InGameCurrency = 1,
}
public class CurrencyOffer : MonoBehaviour {

    [Header("Use real money or game")]
    public ItemCostType _costType;

    [System.ObsoleteAttribute]
    public List<CurrencyCost> _costsList = new List<CurrencyCost>();

    public List<CurrencyCost> GetCosts() {
        return this._costsList;
    }

    /// <summary>
    /// Adds up the Cost of every entry whatever its currency type; for example, 50 and 5 give 55,
    /// and an empty list gives 0.
    /// </summary>
    public int GetCostMagnitude() {
        var result = 0;
        foreach(CurrencyCost c in GetCosts()) {
            result += (int)c.Cost;
        }

        return result;
    }
}
