/*
 * At Start, caches the scene's CurrencyBehaviour, this object's Text and its starting color. Each
 * frame it throws when no CurrencyBehaviour was found, then parses the displayed text as an
 * integer cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyOfferText : MonoBehaviour {

    public CurrencyType _curencyType;

    CurrencyBehaviour _curencyBehaviour;

    Text _costText;
    Color _defaultColor;
    public Color _noMoneyColor = Color.red;

    void Start() {
        this._curencyBehaviour = GameObject.FindObjectOfType<CurrencyBehaviour>();
        this._costText = this.GetComponent<Text>();
        // The color is read before any change, so it holds the Text's color as set up in the
        // scene.
        this._defaultColor = this._costText.color;
    }

    void Update() {
        if(this._curencyBehaviour == null)
            throw new System.NullReferenceException("No currency behaviour");

        var cost = Utilities.IntParseFast(_costText.text);
    }
}
