/*
 * Runs the local player's aircraft HUD. Start caches default colors and localized labels and hides
 * the warnings. It then starts a coroutine that waits for GameMode's global player, registers this
 * HUD on its vehicle and sets the fuel slider's range. Until that vehicle is found, Update does
 * nothing. After that, Update redraws speed, height, crosshair, special-weapon marker, hit flash,
 * ammo widgets and the low-fuel group every frame. OnHitTarget, EnableSpecCrosshair and the
 * warning properties are the entry points for other code.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class UiPlayerAcircrafthud : MonoBehaviour
{
    public float _crosshailSmooth = 15f;

    public MainMenuUiKillEffect _killEffect;
    public Text _heightText;
    public Text _speedText;

    private string _heightLocalize;
    private string _speedLocalize;

    private VehShip _vehicle;
    private Color _currentCrosshairColor;
    private Color _defaultCrosshairColor = new Color();

    public UiReloadingWidget AbilityReloading;
    public UiReloadingWidget MissilesReloading;

    public Text OverheatText;
    public Text MissileWarningText;
    public Text AltirudeWarningText;
    public Image SpecialWeaponCrosshair;
    public Image PrimaryWeaponDisplay;
    public Image SpecialWeaponReadyStatus;
    public Image HitEffect;
    public Image Overheat;
    public Image Crosshair;
    public Text Block;

    /// <summary>
    /// Both start true so that the false assignments in Start hide the warning texts.
    /// </summary>
    private bool _missileWarning = true;
    private bool _altitudeWarning = true;

    public bool MissileWarning
    {
        get { return _missileWarning; }
        set
        {
            if (_missileWarning != value)
            {
                _missileWarning = value;
            }

            // The warning text is set to match on every assignment, even when the value did not
            // change.
            OnMissileWarningChange(_missileWarning);
        }
    }

    public bool AltitudeWarning
    {
        get { return _altitudeWarning; }
        set
        {
            if (_altitudeWarning != value)
            {
                _altitudeWarning = value;
            }

            OnAltitudeWarning(_altitudeWarning);
        }
    }

    [Header("Fuel")]
    public TweenAlpha_StandartGUI _fuelTweenAlpha;
    public RectTransform FuelGroup;
    public Slider FuelSlider;
    public Image FuelFillRect;

    [Header("Task type")]
    public UiPlayerTaskList _taskList;

    void Start()
    {
        _defaultCrosshairColor = Crosshair.color;
        _fuelColorDefault = FuelFillRect.color;

        // The vehicle is not known yet in Start, so everything that needs it is deferred to
        // SearchPlayer.
        StartCoroutine(SearchPlayer());

        _heightLocalize = ScriptLocalization.Get("HEIGHT");
        _speedLocalize = ScriptLocalization.Get("SPEED");

        StartSpecCrosshair();

        MissileWarning = false;
        AltitudeWarning = false;

        if (_taskList != null)
        {
            _taskList.gameObject.SetActive(Utilities.GetRounType() == RoundType.BB_MISSION);
        }
    }

    IEnumerator SearchPlayer()
    {
        GameMode gameMode = GameMode.instance;

        if (gameMode != null)
        {
            // Polls once per frame until GameMode has a global player; without a GameMode instance
            // the coroutine ends at once and the HUD stays idle.
            while (gameMode.GlobalPlayer == null)
            {
                yield return null;
            }

            _vehicle = gameMode.GlobalPlayer.Vehicle;

            if (_vehicle != null)
            {
                // Registering here lets the vehicle reach this HUD, for example to call
                // OnHitTarget.
                _vehicle.AircraftHud = this;
            }

            InitializeFuel();
        }
    }

    void InitializeFuel()
    {
        if (_vehicle == null)
        {
            return;
        }

        var fuel = _vehicle._ship.Fuel;
        if (fuel != null)
        {
            FuelSlider.maxValue = (int)fuel.FuelMax;
        }
    }

    void Update()
    {
        // Update does nothing until SearchPlayer has found the vehicle.
        if (_vehicle == null)
        {
            return;
        }

        UpdateInterfacePanel();
        UpdateSpeed();
        UpdateHeight();
        UpdateCrosshair(_vehicle);
        UpdateSpecialWeaponCrosshair();
        UpdateHitEffect();
        UpdateWeapons();
        UpdateFuel();

        if (_vehicle != null)
        {
            Block.gameObject.SetActive(_vehicle.IsBlockedFire());
        }
    }

    void UpdateFuel()
    {
        if (_vehicle == null)
        {
            return;
        }

        var fuel = _vehicle._ship.Fuel;
        if (fuel == null)
        {
            return;
        }

        // The fuel group appears only at half a tank or less. Example: a fraction of 0.4 shows it
        // with a red fill and a pulsing alpha tween, while 0.6 hides it.
        bool enabled = fuel.GetFuelProcent() <= 0.5f;

        FuelGroup.gameObject.SetActive(enabled);
        if(!enabled)
        {
            return;
        }

        FuelSlider.value = (int)fuel.CurrentFuel;
        FuelFillRect.color = !enabled ? _fuelColorDefault : Color.red;
        _fuelTweenAlpha.enabled = enabled;
    }

    void UpdateInterfacePanel()
    {
        switch (_vehicle._controlCameraView)
        {
            case 1:
                {
                    PrimaryWeaponDisplay.gameObject.SetActive(true);
                }
                break;
            default:
                {
                    PrimaryWeaponDisplay.gameObject.SetActive(false);
                }
                break;
        }
    }

    void UpdateHeight()
    {
        int height = (int)_vehicle.GetVehcileHeight();
        string color = " <color=#ffffff>";
        if (height <= 60)
        {
            color = " <color=red>";
        }

        _heightText.text = _heightLocalize + ": " + color + height + "</color>";
    }

    private void OnMissileWarningChange(bool warning = false)
    {
        MissileWarningText.gameObject.SetActive(warning);
    }

    private void OnAltitudeWarning(bool warning = false)
    {
        AltirudeWarningText.gameObject.SetActive(warning);
    }

    void UpdateSpeed()
    {
        _speedText.text = _speedLocalize + ": " + "<color=#ffffff>" + _vehicle.GetVehicleSpeedInMetrics() + "</color>";
    }

   public float _crosshairSpeed;

   float _crosshairRef;

   float _hitLightning;

   float _targetHLightning;

   void UpdateCrosshair(VehShip Vehicle)
   {
       if (_targetHLightning > 0f)
       {
           _targetHLightning -= Time.deltaTime * 5f;
       }

       float overheat = Vehicle.Vehicle_GetPrimaryOverheat();

       // The crosshair value rises with overheat and afterburner speed and falls with forward
       // speed, smoothed over time by _crosshailSmooth.
       _crosshairSpeed = Mathf.SmoothDamp(_crosshairSpeed, overheat - Vehicle._forwardSpeed / 2f + Vehicle._forsageSpeed / 2f, ref _crosshairRef, _crosshailSmooth * Time.deltaTime);

       _currentCrosshairColor = _defaultCrosshairColor;

       if (Vehicle.GetProximalToSightTarget() != null)
       {
           // When a target is near the sight, the crosshair turns red. Its green and blue follow
           // _targetHLightning and it fades out as the crosshair value grows.
           _currentCrosshairColor = new Color(1f, _targetHLightning, _targetHLightning, 1f - _crosshairSpeed);
       }

       Crosshair.color = _currentCrosshairColor;
       // This reduces to 1 + s/2, so a crosshair value of 0.4 scales the crosshair to 1.2.
       float v = 1f * (1f - _crosshairSpeed / 2f) + 1f * _crosshairSpeed;
       Crosshair.rectTransform.localScale = new Vector3(v, v, 1f);

       Overheat.gameObject.SetActive(overheat > 0);

       if (overheat > 0)
       {
           Overheat.fillAmount = overheat;
           // The overheat color shifts from blue-grey toward red as heat rises; at 0.5 it is
           // (0.79, 0.4, 0.5).
           Overheat.color = new Color(0.58f + 0.42f * overheat, 0.8f * (1f - overheat), 1f * (1f - overheat));

           if (Vehicle.Vehicle_GetPrimaryOverheatState())
           {
               OverheatText.gameObject.SetActive(true);
           }
       }
       else
       {
           OverheatText.gameObject.SetActive(false);
       }
   }

   void UpdateHitEffect()
   {
       // Alpha follows _hitLightning, so once it drops to zero or below the flash is invisible and
       // the rest is skipped.
       HitEffect.color = new Color(1f, 1f, 1f, _hitLightning);

       if (_hitLightning <= 0)
       {
           return;
       }

       // The flash fades at 2 per second, so a hit that sets it to 1 is gone after about half a
       // second.
       _hitLightning -= Time.deltaTime * 2f;

       // The scale follows the flash but never drops below 0.5. Example: at 0.8 it is 0.8, and at
       // 0.3 it stays 0.5.
       HitEffect.rectTransform.localScale = Vector3.one * Mathf.Clamp(_hitLightning, 0.5f, _hitLightning);
   }

   void UpdateSpecialWeaponCrosshair()
   {
       SpecialWeaponReadyStatus.fillAmount = _vehicle.GetSpecialWeaponReadyProcent();

       if (Camera.main != null)
       {
           // The marker is moved only while the special-weapon point is in front of the camera;
           // behind it, the marker keeps its last position.
           if (Camera.main.transform.InverseTransformPoint(_vehicle.SpecFrontal.position).z > 0f)
           {
               Vector2 v = Camera.main.WorldToScreenPoint(_vehicle.SpecFrontal.position);
               // Converts screen pixels to an offset from the screen center, adds the control
               // orientation offsets, and lowers the marker by 10% of the screen height.
               v = new Vector2(v.x - Screen.width / 2 + _vehicle._controlOrientX / 2f, v.y - Screen.height / 2 + _vehicle._controlOrientY - Screen.height * 0.1f);
               SpecialWeaponCrosshair.transform.localPosition = v;
           }
       }
   }

   void UpdateWeapons()
   {
       int missiles = _vehicle.Vehicle_GetSecondaryAmmo();
       // A count of zero or less marks the widget as empty; at full reload that makes its text
       // red.
       MissilesReloading.Input(missiles.ToString(), _vehicle.Vehicle_GetSecondaryReloading(), (missiles <= 0));

       int abilityCount = _vehicle.GetAbilityCnt();
       AbilityReloading.Input(abilityCount.ToString(), _vehicle.Vehicle_AbilityGetProcent(), (abilityCount <= 0));
   }

   public void OnHitTarget()
   {
       _hitLightning = 1f;
   }

   void StartSpecCrosshair()
   {
       if (SpecialWeaponCrosshair != null)
       {
           SpecialWeaponCrosshair.gameObject.SetActive(false);
       }
   }

   public void EnableSpecCrosshair(bool state)
   {
       if (SpecialWeaponCrosshair != null)
       {
           SpecialWeaponCrosshair.gameObject.SetActive(state);
       }
   }

   Color _fuelColorDefault;
}
