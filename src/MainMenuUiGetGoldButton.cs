/*
 * Drives the get-gold button from the ads panel's timer. Each frame it shows the remaining delay
 * and disables the button while the timer runs; otherwise it shows the localized GET GOLD text and
 * the currency icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiGetGoldButton : MonoBehaviour
{

    public Image CurrencyIcon;
    public Button Button;
    public Text Text;
    private string _defaultText;
    private MainMenuUIGetGoldFromAdsPanel _adsControler;
	public Animator _effectAnimator;

	void Start ()
	{
		_adsControler = FindObjectOfType<MainMenuUIGetGoldFromAdsPanel>();
	}

    void Update()
    {
		string text = I2.Loc.ScriptLocalization.Get("GET GOLD");
		bool isTimer = _adsControler.IsTimer();
		if(isTimer)
		{
			text = _adsControler.GetDelayTime().ToString();
		}
		Text.text = text;

		// A button that is still non-interactable while the timer has stopped means the timer just
		// ended, so the effect trigger fires once before interactable is restored below.
		if(!isTimer && !Button.interactable)
		{
			OnReloaded();
		}

        Button.interactable = !isTimer;
        if (this.CurrencyIcon != null)
        {
            CurrencyIcon.gameObject.SetActive(!isTimer);
        }
    }

	private void OnReloaded()
	{
		if(_effectAnimator != null)
		{
			_effectAnimator.SetTrigger("Effect");
		}
	}
	
	public void TryPlay()
	{
		if(_adsControler != null)
		{
			_adsControler.GetGold();
		}
	}
    
}
