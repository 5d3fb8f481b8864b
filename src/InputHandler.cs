/*
 * Bridges touch sticks and UI buttons to gameplay. Each frame it copies the left stick's value
 * into Movement and the right stick's value, times the aiming sensitivity, into Aiming. Button
 * handlers set control flags on the VehShip given to SetupVehicle and do nothing before that call.
 * It also shows the landing button only while the vehicle reports a detected landing, and it
 * switches the two ForsageStateButton objects by ForsageStage.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputHandler : MonoBehaviour
{
    [SerializeField]
    private float _aimingSensivity;

    [SerializeField]
    private Vector2 _pcAxesSencivity;

    [SerializeField]
    private StickControl _left;
    [SerializeField]
    private StickControl _right;

    public bool WeaponActionEnded
    {
        get;
        set;
    }
    public float WeaponButtonSlidePercent
    {
        get;
        set;
    }
    public Button ForsageStateButton1;
    public Button ForsageStateButton2;
    public Button PressTolandingButton;
    private VehShip _vehice;
    private NetworkPlayer _player;
    public Vector2 Movement { get; private set; }
    public Vector2 Aiming { get; private set; }

    public float Sensivity
    {
        get
        {
            return _aimingSensivity;
        }
        set
        {
            _aimingSensivity = value;
        }
    }
    private bool isEnabled = true;
    public bool IsEnabled
    {
        get
        {
            return isEnabled;
        }
        // Setting this pushes the state to both sticks at once; the sticks also copy it in Start
        // through SetupJoystick.
        set
        {
            isEnabled = value;
            ChangeEnableSticks();
        }
    }
    /// <summary>
    /// Runs the button update once so the buttons match the stage before any press.
    /// </summary>
    private void Start()
    {
        _left.SetupJoystick(this);
        _right.SetupJoystick(this);
        UpdateForsageButtonInteractibles();
    }

    public void SetupVehicle(VehShip vehicle)
    {
        _vehice = vehicle;
    }

    public void OnMissilesFire()
    {
        if (_vehice != null)
            _vehice._controlFireSecodary = true;
    }

    public void OnFlaresFire()
    {
        if (_vehice != null)
            _vehice._controlAbilityUse = true;
    }

    public void OnBackupFire()
    {
        if (_vehice != null)
            _vehice._controlRollStates = 2;
    }

    private void ChangeEnableSticks()
    {
        _left.OnInputControllerEnableStateChange(isEnabled);
        _right.OnInputControllerEnableStateChange(isEnabled);
    }

    private void Update()
    {
        Movement = _left.ControlValue;
        Aiming = _right.ControlValue;

        Aiming *= _aimingSensivity;

        if (_vehice != null)
        {
            if (PressTolandingButton.gameObject.activeSelf != _vehice._landingDetected)
                PressTolandingButton.gameObject.SetActive(_vehice._landingDetected);
        }
    }
    /// <summary>
    /// Stage 0 hides button 1 and shows button 2, stage 1 does the reverse, and any other value
    /// shows both.
    /// </summary>
    public int ForsageStage;

    /// <summary>
    /// Without an argument, as from a parameterless UI event, the stage goes back to 0.
    /// </summary>
    public void OnChangeForsageSpeed(int stage = 0)
    {
        ForsageStage = stage;

        UpdateForsageButtonInteractibles();
    }

    private void UpdateForsageButtonInteractibles()
    {
        ForsageStateButton1.gameObject.SetActive(!(ForsageStage == 0));
        ForsageStateButton2.gameObject.SetActive(!(ForsageStage == 1));
    }

    public void OnLandingPressed()
    {
        if (_vehice != null)
        {
            _vehice._landingPresed = true;
        }
    }
}
