/*
 * On Start, finds the scene's CurrencyBehaviour and sets this object's Image sprite to the small
 * Icon of the chosen currency type. The sprite is left unchanged when no currency of that type
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyIcon : MonoBehaviour {

    public CurrencyType _currencyType;

    CurrencyBehaviour _currencyBehaviour {
        get {
            // Each read of this property searches the scene again.
            return GameObject.FindObjectOfType<CurrencyBehaviour>();
        }
    }

    // Use this for initialization
    void Start() {
        var currency = _currencyBehaviour.GetCurency(_currencyType);
        if(currency != null)
            this.GetComponent<Image>().sprite = currency.Icon;
    }
}
