/*
 * Draws full-screen overlays in OnGUI: a fading texture, a damage flash and, while loading, an
 * icon with a progress bar. Start sets the fade fully opaque with a target of 0, so the scene
 * fades in. FixedUpdate then eases the fade alpha toward its target and reduces the damage alpha
 * toward _damageAlphaMin.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Camera/CameraBright")]
public class CameraBright : MonoBehaviour
{
    private const float _BRGHTDEST = 0.0f;
    private const float _BRGHTSPEED = 150f;
    public static CameraBright instance;
    public Texture _brightTexture;
    private float _brightAlpha;
    private float _brightAlphaDest = CameraBright._BRGHTDEST;
    private float _brightAlphaRef;
    private float _brightAlphaSpeed = CameraBright._BRGHTSPEED;
    public Texture _damageTexture;
    public float _damageAlphaMin;
    private float _damageAlpha;
    public Texture _loading;
    private bool _loadingProc;
    public float _loadingPrecent = 0;
    public void Awake()
    {
        instance = this;
    }

    void Start()
    {
        BB_SetBright(1f, _BRGHTDEST, _BRGHTSPEED);
    }

    void FixedUpdate()
    {
        BB_UpdateBright();
    }

    public void BB_SetBright(float values = 1, float dest = CameraBright._BRGHTDEST, float speed = CameraBright._BRGHTSPEED, bool loading = false)
    {
        _brightAlpha = values;
        _brightAlphaDest = dest;
        _brightAlphaSpeed = speed;
        _loadingProc = loading;
    }

    public float BB_GetBright()
    {
        return _brightAlpha;
    }

    public void BB_SetDamage(float values = 1)
    {
        _damageAlpha = values;
    }

    public void BB_SetDamageMin(float values = 0)
    {
        _damageAlphaMin = values;
    }

    void BB_UpdateBright()
    {
        // The smoothing time is the step time multiplied by the speed. With a fixed step of 0.02 s
        // and speed 150, that gives 3 seconds.
        _brightAlpha = Mathf.SmoothDamp(_brightAlpha, _brightAlphaDest, ref _brightAlphaRef, Time.deltaTime * _brightAlphaSpeed);

        // Damage alpha drops by 5 per second of game time until it reaches the minimum.
        if (this._damageAlpha > this._damageAlphaMin)
            this._damageAlpha -= Time.deltaTime * 5;

    }

    void BB_DrawBright()
    {
        if (_brightTexture && this._brightAlpha > 0)
        {
            Color cl = GUI.color;
            cl.a = _brightAlpha;
            GUI.color = cl;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _brightTexture);
        }

        if (_damageTexture && this._damageAlpha > 0)
        {
            Color cl = GUI.color;
            cl.a = _damageAlpha;
            GUI.color = cl;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _damageTexture);
        }

    }

    public float GetBright()
    {
        return _brightAlpha;
    }

    void OnGUI()
    {
        BB_DrawBright();

        if (_loadingProc)
        {
            // The loading icon fades with the overlay alpha.
            BB_GUI.instance.SetCustomColor(1, 1, 1, _brightAlpha);
            BB_GUI.instance.DrawElement(_loading, Screen.width / 2, Screen.height / 2, 20);
            // The bar width is the screen width times the progress fraction, so 0.5 fills half the
            // screen.
            GUIHelper.DrawRect(new Rect(0, Screen.height / 2 + 20, Screen.width * _loadingPrecent, 10), new Color(0.2f, 0.5f, 1, 0.15f));
        }
    }
}
