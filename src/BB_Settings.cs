/*
 * Keeps one settings object alive across scenes. It holds the player's toggles and graphics
 * presets, saves them to PlayerPrefs and restores them on each scene load. Start makes the first
 * instance the singleton and destroys later copies. OnLevelWasLoaded then reloads prefs, registers
 * the main camera's post effects again and applies the blur flag. Change methods store a value and
 * call TriggerOption to show the save button in UIGameSettings; SaveOptrions and
 * UseGraphicSettings hide it again. Preset strings come in as the texts in GraphicsPresetsLabel
 * and are stored as High, Medium or Low.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BB_Settings : MonoBehaviour
{
    /// <summary>
    /// Set by the first Start to run; any later instance destroys its own GameObject.
    /// </summary>
    public static BB_Settings instance;

	public bool _blurEnable;

    /// <summary>
    /// Display texts for the High, Medium and Low presets at indices 0, 1 and 2; every preset
    /// method reads all three, so the array needs at least three entries.
    /// </summary>
    public string[] GraphicsPresetsLabel;

	public bool _fullscreenMode = false;

    /// <summary>
    /// Holds only the post effects actually found on the main camera, so its indices shift when one
    /// is missing, unlike _CmpPostFXStatesList.
    /// </summary>
    public List<Component>			_CmpPostFXList;
	/// <summary>
	/// One enabled flag per RegisterPostFX call, appended in SetupPostFXList order whether or not
	/// the effect exists.
	/// </summary>
	public List<bool>				_CmpPostFXStatesList;

	bool traggerOption=false;


	void Start() 
    {
        // A copy brought in by a later scene finds instance already set and removes itself, so the
        // first object's state is kept.
        if (instance!=null) 
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(transform.gameObject);
    }

	void OnLevelWasLoaded(int level) 
    {
		// Prefs are loaded before the blur flag is read below, so a saved blurfx value reaches the
		// camera's blur components.
		LoadSavedPrefs();

        SetupPostFXList();

		// Both blur components on the main camera follow the stored flag; a camera without one of
		// them is skipped for that component.
		Easyflow blur = Camera.main.GetComponent<Easyflow>();
		if (blur!=null) { blur.enabled = GetBlurState(); }
		EasyflowPostProcess blurpost = Camera.main.GetComponent<EasyflowPostProcess>();
		if (blurpost!=null) { blurpost.enabled = GetBlurState(); }
    }

    private void SetupPostFXList() 
    {
        Debug.Log("Setup settings post fx");
        // Only the component list is cleared; the states list keeps growing with each scene, so
        // index 0..6 always hold the states captured from the first scene that registered them.
        _CmpPostFXList.Clear();

		Component aa = Camera.main.GetComponent<AntialiasingAsPostEffect>();

		// Registration order fixes the index into _CmpPostFXStatesList that OnPostFxPresetChange
		// reads, e.g. SunShafts is 1 and bloom is 5. A missing component keeps its index, with the
		// state off.
		RegisterPostFX(Camera.main.GetComponent<AntialiasingAsPostEffect>());	//0
		RegisterPostFX(Camera.main.GetComponent<SunShafts>());
		RegisterPostFX(Camera.main.GetComponent<ContrastStretchEffect>());
		RegisterPostFX(Camera.main.GetComponent<Vignetting>());
		RegisterPostFX(Camera.main.GetComponent<Tonemapping>());
		RegisterPostFX(Camera.main.GetComponent<BloomAndLensFlares>());
		RegisterPostFX(Camera.main.GetComponent<DepthOfFieldScatter>());
    }

    /// <summary>
    /// Adds fx to the component list only when it is present, but always appends its state. For
    /// example, a scene lacking SunShafts adds six components and seven states.
    /// </summary>
    private void RegisterPostFX(MonoBehaviour fx) 
    {
        if (fx!=null)
		{
            _CmpPostFXList.Add(fx);
		}
		_CmpPostFXStatesList.Add(fx!=null && fx.enabled);
    }
	
	void Update()
	{
		// The key is checked every frame, and each press flips fullscreen once.
		if (Input.GetKeyDown(KeyCode.F8))
		{
			ToggleFullScreen();
		}
    }

	/// <summary>
	/// Flips _fullscreenMode and reapplies the display's current width and height with it, so only
	/// the fullscreen mode changes.
	/// </summary>
	public void ToggleFullScreen() 
    {
        Debug.Log("Full Screen!");
		_fullscreenMode = !_fullscreenMode;
        Resolution r = Screen.currentResolution;
        Screen.SetResolution(r.width, Screen.currentResolution.height, _fullscreenMode);
        Debug.Log("Changed: " + _fullscreenMode);
    }

    /// <summary>
    /// Applies the change to BB_AudioSys at once, then stores it and shows the save button; it is
    /// written to PlayerPrefs only when SaveOptrions runs.
    /// </summary>
    public void ChangeSoundState(bool state)
    {
        BB_AudioSys.instance.EnableSound(state);
        _soundEnable = state;
        TriggerOption();
    }

    public void ChangeMusicState(bool state)
    {
        BB_AudioSys.instance.EnableSoundTrack(state);
        _soundTrackEnable = state;
        TriggerOption();
    }

    public bool GetSoundState() 
    {
        return _soundEnable;
    }
    public bool GetMusicState() 
    {
        return _soundTrackEnable;
    }

    /// <summary>
    /// Voice, gun control, fx, shake and intro changes only store the flag and show the save
    /// button.
    /// </summary>
    public void ChangeVoiceState(bool state) 
    {
        _voicesEnable = state;
        TriggerOption();
    }

    public bool GetVoiceState() 
    {
        return _voicesEnable;
    }

    public void ChangeGunControlState(bool state)
    {
        _guncontrolEnable = state;
        TriggerOption();
    }

    public bool GetGunControlState() 
    {
        return _guncontrolEnable;
    }

    /// <summary>
    /// Only the flag changes here; OnLevelWasLoaded applies it to the camera's blur components on
    /// the next scene load.
    /// </summary>
    public void ChangeBlurState(bool state)
    {
        _blurEnable = state;
        TriggerOption();
    }
    public void ChangeFxState(bool state)
    {
        _fxEnable = state;
        TriggerOption();
    }

    public bool GetFxState()
    {
        return _fxEnable;
    }

    public void ChangeShakeControlState(bool state)
    {
        _shakeEnable = state;
        TriggerOption();
    }

    public bool GetShakeControlState()
    {
        return _shakeEnable;
    }

    public void ChangeIntroState(bool state)
    {
        _introEnable = state;
        TriggerOption();
    }

    public bool GetIntroState()
    {
        return _introEnable;
    }

    public bool GetBlurState()
    {
        return _blurEnable;
    }

    private GameObject SceneView_GetObject(string name) 
    {
        return GameObject.Find(name);
    }

  
    /// <summary>
    /// Maps the label text to a preset word, with later matches winning, and anything that matches
    /// no label becomes High. For example, GraphicsPresetsLabel[1] gives Medium and quality level
    /// 1. An empty string logs an error and changes nothing.
    /// </summary>
    public void OnGraphicsPresetChange(string change) 
    {
        if (change==string.Empty) { Debug.LogError("OnGraphicsPresetChange empty change state"); return; }

        string newChange = "High";
        if (GraphicsPresetsLabel[0]==change) { newChange = "High"; }
        if (GraphicsPresetsLabel[1]==change) { newChange = "Medium"; }
        if (GraphicsPresetsLabel[2]==change) { newChange = "Low"; }
        Debug.Log("Graphics Preset Change: "+newChange);
        switch (newChange)
        { 
            case "High":
                QualitySettings.SetQualityLevel(2);
                break;
            case "Medium":
                QualitySettings.SetQualityLevel(1);
                break;
            case "Low":
                QualitySettings.SetQualityLevel(0);
                break;
            default:
                Debug.LogError("OnGraphicsPresetChange Error preset: "+newChange);
                break;
        }
        // The stored value is the preset word, not the label text that was passed in.
        _graphicSettings = newChange;
        TriggerOption();
    }

    public string GetGraphicsPresetChange() 
    {
        return _graphicSettings;
    }

    /// <summary>
    /// Uses the same label-to-word mapping but has no empty check, so an empty or unknown string
    /// selects High. SetupPostFXList must have run first, since High reads state indices 0 to 4
    /// directly.
    /// </summary>
    public void OnPostFxPresetChange(string change) 
    {
        string newChange = "High";
        if (GraphicsPresetsLabel[0]==change) { newChange = "High"; }
        if (GraphicsPresetsLabel[1]==change) { newChange = "Medium"; }
        if (GraphicsPresetsLabel[2]==change) { newChange = "Low"; }

        Debug.Log("OnPostFxPresetChange Change: "+newChange);
        AntialiasingAsPostEffect aa = 	Camera.main.GetComponent<AntialiasingAsPostEffect>();
		SunShafts sunShafts = 			Camera.main.GetComponent<SunShafts>();
		ContrastStretchEffect contr = 	Camera.main.GetComponent<ContrastStretchEffect>();
		Vignetting vignet = 			Camera.main.GetComponent<Vignetting>();
		Tonemapping tone = 				Camera.main.GetComponent<Tonemapping>();
		BloomAndLensFlares bloom = 		Camera.main.GetComponent<BloomAndLensFlares>();
		DepthOfFieldScatter dof = 		Camera.main.GetComponent<DepthOfFieldScatter>();
        switch (newChange)
        { 
            // High restores each effect to the enabled state recorded when it was registered.
            case "High":
				// Every effect has its index once a scene has registered them, missing or not.
				if (aa!=null) { aa.enabled = 			_CmpPostFXStatesList[0]; }
				if (sunShafts!=null) { sunShafts.enabled = 		_CmpPostFXStatesList[1]; }
				if (contr!=null) { contr.enabled = 		_CmpPostFXStatesList[2]; }
				if (vignet!=null) { vignet.enabled = 	_CmpPostFXStatesList[3]; }
				if (tone!=null) { tone.enabled = 		_CmpPostFXStatesList[4]; }
                if (bloom!=null) 
                {
                    int i = 5;
                    if (_CmpPostFXStatesList.Count>i)
                    { bloom.enabled = _CmpPostFXStatesList[i]; }
                }

                break;
            // Low disables these five effects and leaves ContrastStretchEffect and
            // DepthOfFieldScatter as they are. Medium falls to the default case and changes no
            // component, but is still stored.
            case "Low":
		        if (aa!=null) aa.enabled = false;
				if (sunShafts!=null) sunShafts.enabled = false;
				if (vignet!=null) vignet.enabled = false;
				if (tone!=null) tone.enabled = false;
				if (bloom!=null) bloom.enabled = false;
                break;
            default:
                break;
        }
        _graphicPostFxSettings = newChange;
        TriggerOption();
    }

    public string GetPostFxPresetChange() 
    {
        return _graphicPostFxSettings;
    }

    /// <summary>
    /// Reapplies both stored presets. OffTriggers must come last, because each preset call shows
    /// the save button through TriggerOption.
    /// </summary>
    public void UseGraphicSettings() 
    {
        Debug.Log("Use Graphics: "+ _graphicSettings+" / "+_graphicPostFxSettings);
        OnGraphicsPresetChange(_graphicSettings);
        OnPostFxPresetChange(_graphicPostFxSettings);
        OffTriggers();
    }

    #region SettingsIO

	/// <summary>
	/// These defaults stay in place whenever LoadSavedPrefs finds no saved key for them.
	/// </summary>
	public bool _guncontrolEnable = true;
	public bool _fxEnable = true;
	public bool _shakeEnable = true;
    public bool _soundEnable = true;
	public bool _voicesEnable = true;
	public bool _soundTrackEnable = true;
	public bool _introEnable = true;
    public string _graphicSettings="High";
    public string _graphicPostFxSettings="High";

    /// <summary>
    /// Raises the unsaved-changes flag and shows the save button when a UIGameSettings instance
    /// exists; without one, only the flag is set.
    /// </summary>
    public void TriggerOption() 
    {
        traggerOption = true;
        if (UIGameSettings.instance!=null) 
            UIGameSettings.instance.ActivateSaveButton(traggerOption);
    }
    public void OffTriggers() 
    {
        traggerOption = false;
        if (UIGameSettings.instance!=null) 
            UIGameSettings.instance.ActivateSaveButton(false);
    }

	/// <summary>
	/// Booleans are written as 0 or 1.
	/// </summary>
	public void SaveOptrions() 
    {
        PlayerPrefs.SetInt("gunControl",    Convert.ToInt32(_guncontrolEnable));
        PlayerPrefs.SetInt("sound",         Convert.ToInt32(_soundEnable));
        PlayerPrefs.SetInt("soundtrack",    Convert.ToInt32(_soundTrackEnable));
        PlayerPrefs.SetInt("blurfx",         Convert.ToInt32(_blurEnable));
        PlayerPrefs.SetInt("voices",        Convert.ToInt32(_voicesEnable));
        PlayerPrefs.SetInt("shake",         Convert.ToInt32(_shakeEnable));
        PlayerPrefs.SetInt("fxes",          Convert.ToInt32(_fxEnable));
        PlayerPrefs.SetInt("intro",         Convert.ToInt32(_introEnable));

        // setChange stays empty when _graphicSettings matches no label; LoadSavedPrefs then logs
        // an error and keeps its current value. The post-effect preset below falls back to High
        // instead.
        string setChange = string.Empty;
        if (GraphicsPresetsLabel[0]==_graphicSettings) { setChange = "High"; }
        if (GraphicsPresetsLabel[1]==_graphicSettings) { setChange = "Medium"; }
        if (GraphicsPresetsLabel[2]==_graphicSettings) { setChange = "Low"; }
        PlayerPrefs.SetString("graphics",  setChange);

        setChange = "High";
        if (GraphicsPresetsLabel[0]==_graphicPostFxSettings) { setChange = "High"; }
        if (GraphicsPresetsLabel[1]==_graphicPostFxSettings) { setChange = "Medium"; }
        if (GraphicsPresetsLabel[2]==_graphicPostFxSettings) { setChange = "Low"; }
        
        PlayerPrefs.SetString("graphicsPost",  setChange);

        OffTriggers();
    }

    /// <summary>
    /// Each field changes only when its key exists, and Convert.ToBoolean turns any nonzero int
    /// into true.
    /// </summary>
    public void LoadSavedPrefs() 
    {
		if (PlayerPrefs.HasKey("gunControl"))  	            _guncontrolEnable = Convert.ToBoolean(PlayerPrefs.GetInt("gunControl"));
        if (PlayerPrefs.HasKey("sound"))        	        _soundEnable = Convert.ToBoolean(PlayerPrefs.GetInt("sound"));
        if (PlayerPrefs.HasKey("soundtrack"))        	    _soundTrackEnable = Convert.ToBoolean(PlayerPrefs.GetInt("soundtrack"));
		if (PlayerPrefs.HasKey("blurfx"))                   _blurEnable = Convert.ToBoolean(PlayerPrefs.GetInt("blurfx"));
        if (PlayerPrefs.HasKey("voices"))        	        _voicesEnable = Convert.ToBoolean(PlayerPrefs.GetInt("voices"));
        if (PlayerPrefs.HasKey("shake"))        	        _shakeEnable = Convert.ToBoolean(PlayerPrefs.GetInt("shake"));
        if (PlayerPrefs.HasKey("fxes"))        	            _fxEnable = Convert.ToBoolean(PlayerPrefs.GetInt("fxes"));
        if (PlayerPrefs.HasKey("intro"))                    _introEnable = Convert.ToBoolean(PlayerPrefs.GetInt("intro"));
        if (PlayerPrefs.HasKey("graphics"))
        {
            string preSetting = PlayerPrefs.GetString("graphics");
            // An empty stored string leaves the current preset in place.
            if (preSetting!=string.Empty) { _graphicSettings = preSetting; }
            else
            { Debug.LogError("Werong loaded setting data"); }
        }
        if (PlayerPrefs.HasKey("graphicsPost"))
        {
            string preSetting = PlayerPrefs.GetString("graphicsPost");
            if (preSetting!=string.Empty) { _graphicPostFxSettings = preSetting; }
            else
            { Debug.LogError("Werong loaded setting data"); }
        }
    }

    #endregion
}
