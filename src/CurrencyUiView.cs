/*
 * Shows one currency's amount in a Text and counts the shown number toward the real amount over
 * several frames. Awake resolves the Currency from the scene's CurrencyBehaviour. Start sets the
 * icon. Update optionally copies the stored value into RealValue, then steps the shown number
 * toward it.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyUiView : MonoBehaviour {
    CurrencyBehaviour _currencyBehaviour;
    Currency _currency;

    public Image Icon;
    public Text Value;
    public CurrencyType Type;

    int _realValue;

    public int RealValue {
        get { return this._realValue; }
        set {
            this._realValue = value;
            // Every assignment also recolours the text with the currency's Color.
            Value.color = _currency.Color;
        }
    }

    int _lerpedValue;
    public bool _maxLerpOnStart = true;

    public bool AutoGetValueFromProfile = true;

    void Awake() {
        _currencyBehaviour = GameObject.FindObjectOfType<CurrencyBehaviour>();
        if(_currencyBehaviour != null) {
            // Done in Awake so that _currency is set before Start and Update use it.
            _currency = _currencyBehaviour.GetCurency(Type);
        }
    }

    // Use this for initialization
    void Start() {
        Icon.sprite = _currency.Icon;

        if(_maxLerpOnStart) {
            // This skips the count-up on the first frames. RealValue here is whatever was assigned
            // before Start, which is 0 unless set.
            _lerpedValue = RealValue;
        }
    }

    // Update is called once per frame
    void Update() {
        if(AutoGetValueFromProfile) {
            RealValue = (int)_currency.Value;
        }
        // The step follows frame time: 300 a second, 5 a frame at 60 frames a second.
        this._lerpedValue = (int)Mathf.MoveTowards(_lerpedValue, RealValue, Time.deltaTime * 300);
        // The invariant culture keeps the digits independent of the device's locale.
        this.Value.text = this._lerpedValue.ToString(CultureInfo.InvariantCulture);
    }
}
