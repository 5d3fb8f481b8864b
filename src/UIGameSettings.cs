/*
 * Binds the settings screen to BB_Settings. Awake publishes the static instance, and Start copies
 * each stored setting into the popup lists and checkboxes. Start then points every widget and the
 * Save button's ButtonDriver at the BB_Settings object so their events go there. Save starts
 * hidden and is shown through ActivateSaveButton.
 */
using UnityEngine;

public class UIGameSettings : MonoBehaviour {

    public static UIGameSettings instance;

	public UIPopupList RenderSettings;
    public UIPopupList PosetProcessSettings;

    public UICheckbox FxCheckBox;
    public UICheckbox SoundCheckBox;
    public UICheckbox MusicCheckBox;
    public UICheckbox VoicesCheckBox;
    public UICheckbox GunControlCheckBox;
    public UICheckbox ShakeCheckBox;
    public UICheckbox IntroCheckBox;

    public UIButton Save;



    private void Awake()
    {
        instance = this;
    }


    // Use this for initialization
	void Start ()
    {
  

        // Current values are written before the event receivers are assigned below; after that,
        // OffTriggers is called on BB_Settings and Save is hidden.
        RenderSettings.selection = BB_Settings.instance.GetGraphicsPresetChange();
        PosetProcessSettings.selection = BB_Settings.instance.GetPostFxPresetChange();

        FxCheckBox.isChecked = BB_Settings.instance.GetFxState();
        SoundCheckBox.isChecked = BB_Settings.instance.GetSoundState();
        MusicCheckBox.isChecked = BB_Settings.instance.GetMusicState();
        VoicesCheckBox.isChecked = BB_Settings.instance.GetVoiceState();
        GunControlCheckBox.isChecked = BB_Settings.instance.GetGunControlState();
        ShakeCheckBox.isChecked = BB_Settings.instance.GetShakeControlState();
        IntroCheckBox.isChecked = BB_Settings.instance.GetIntroState();

        // All widgets report to the same BB_Settings game object.
        RenderSettings.eventReceiver = BB_Settings.instance.gameObject;
        PosetProcessSettings.eventReceiver = BB_Settings.instance.gameObject;

        FxCheckBox.eventReceiver = BB_Settings.instance.gameObject;
        SoundCheckBox.eventReceiver = BB_Settings.instance.gameObject;
        MusicCheckBox.eventReceiver = BB_Settings.instance.gameObject;
        VoicesCheckBox.eventReceiver = BB_Settings.instance.gameObject;
        GunControlCheckBox.eventReceiver = BB_Settings.instance.gameObject;
        ShakeCheckBox.eventReceiver = BB_Settings.instance.gameObject;
        IntroCheckBox.eventReceiver = BB_Settings.instance.gameObject;


        Save.GetComponent<ButtonDriver>()._sendTo = BB_Settings.instance.gameObject;

        BB_Settings.instance.OffTriggers();

        Save.gameObject.SetActive(false);

	}
	

	/// <summary>
	/// Shows or hides Save; Start leaves it hidden.
	/// </summary>
	public void ActivateSaveButton(bool state)
    {
        Save.gameObject.SetActive(state);
    }

    public void OnEnable()
    {
        Debug.Log("+++ UIGameSettings.OnEnable()");
    }
}
