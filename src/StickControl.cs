/*
 * Provides a touch control for one screen region, read through ControlValue. A finger whose touch
 * begins inside the region while no finger is held is claimed, and its later phases are followed
 * anywhere on screen until it ends. In stick mode the value is the finger's offset from its start
 * divided by a maximum travel, so its length is at most 1, and a stick image is drawn. In slide
 * mode the value is the per-frame finger movement, smoothed and scaled for screen density. The
 * enable flag only affects drawing.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickControl : MonoBehaviour
{
	public enum ShowMode
	{
		Always,
		OnActivation,
		Never
	}

	private const float DELTA_BASIC_MODIFIER = 0.9f;

	public GameObject _stick;
	public GameObject _socle;

	public bool _slideMode;

	[Header("stick control")]
	public float _deadZone;
	[Range(0.01f, 0.5f)]
	public float _screenHeightRelativeMaxTravel;

	[Header("slide control")]
	public Vector2 _sensivity;
	public float _slideSmoothing;

	public bool _debug;

	private RectTransform _uiTransform;

	/// <summary>
	/// -1 means no finger is claimed; any other value is the fingerId being followed.
	/// </summary>
	private int _touchId = -1;

	private Vector2 _touchOrigin;

	private bool _isTouchCatched;

	private float _previousSlideMagnitude;

	private float _dpiSensivityModifier;
	private float _absoluteMaxStickTravel;

	private bool _isEnabled = true;
    public Vector2 ControlValue { get; private set; }

	private bool IsEnabled
	{
		get
		{
			return _isEnabled;
		}
		set
		{
			_isEnabled = value;
		}
	}

	private void Start()
	{
		_uiTransform = GetComponent<RectTransform>();
		_absoluteMaxStickTravel = Screen.height * _screenHeightRelativeMaxTravel;
		// 150 / dpi gives 0.5 on a 300 dpi screen, and 1 when the platform reports a dpi of 0.
		_dpiSensivityModifier = 150 / (Screen.dpi != 0 ? Screen.dpi : 150);
	}

	public void SetupJoystick(InputHandler input)
	{
		IsEnabled = input.IsEnabled;
	}

	public void OnInputControllerEnableStateChange(bool _enabled)
	{
		_isEnabled = _enabled;
	}

	private void Update()
	{
		if (Input.touchCount > 0)
		{
			HandleTouches();
		}

		DrawStick();
	}

	private void HandleTouches()
	{
		Touch[] touches = Input.touches;
		// Rect takes width and height as its last two arguments: the span between the anchors.
		Rect uiRect = new Rect(_uiTransform.anchorMin.x * Screen.width,
			_uiTransform.anchorMin.y * Screen.height,
			(_uiTransform.anchorMax.x - _uiTransform.anchorMin.x) * Screen.width,
			(_uiTransform.anchorMax.y - _uiTransform.anchorMin.y) * Screen.height);

		// The region comes from the anchors alone, so offsets do not move it. Only Began touches
		// can claim, and only the claimed finger's other phases are processed.
		foreach (var touch in touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				if (uiRect.Contains(touch.position) && _touchId == -1)
				{
					RegisterTouch(touch);
				}
			}
			else if (touch.fingerId == _touchId)
			{
				ProcessTouch(touch);
			}
		}
	}

	private void RegisterTouch(Touch touch)
	{
		_touchId = touch.fingerId;
		_touchOrigin = touch.position;
	}

	private void ProcessTouch(Touch touch)
	{
		// A Stationary touch zeros slide mode but leaves stick mode at its last value, since the
		// stick is still held away from its origin.
		if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
		{
			_touchId = -1;
			ControlValue = Vector2.zero;
		}
		else if (touch.phase == TouchPhase.Moved)
		{
			if (_slideMode)
			{
				ControlValue = GetSlideControlValue(touch);
			}
			else
			{
				ControlValue = GetRelativeStickControlValue(touch);
			}
		}
		else if (touch.phase == TouchPhase.Stationary && _slideMode)
		{
			ControlValue = Vector2.zero;
		}
	}

	private Vector2 GetSlideControlValue(Touch touch)
	{
		if (touch.deltaTime == 0)
		{
			return Vector2.zero;
		}

		// deltaPosition / deltaTime is a speed in pixels per second, which smoothDeltaTime and 0.9
		// turn into a frame step. For example, 20 px over 0.02 s with a smoothed frame of 0.016 s
		// gives 14.4.
		Vector3 rawSlideValue = (Vector3)touch.deltaPosition * Time.smoothDeltaTime * DELTA_BASIC_MODIFIER / touch.deltaTime;
		float inputSmoothingModifier = CalculateInputSmoothingModifier(rawSlideValue.magnitude);

		Vector3 sensedSlide = new Vector3(rawSlideValue.x * _sensivity.x, rawSlideValue.y * _sensivity.y);
		return (sensedSlide * inputSmoothingModifier * _dpiSensivityModifier);
	}

	/// <summary>
	/// Returns the factor that damps sudden speed changes. With a previous value of 10, a current
	/// value of 20 and a smoothing of 1, the change is 100 %, the ratio is 0.5, the adjusted value
	/// is 15 and the factor is 0.75. The raw magnitude is stored; a zero input returns 1 and resets
	/// it, and the 0.01 floor keeps the next division defined.
	/// </summary>
	private float CalculateInputSmoothingModifier(float currentInputMagnitude)
	{
		float ajustedMagnitudeRation = 1f;

		if (currentInputMagnitude != 0)
		{
			if (_previousSlideMagnitude == 0)
			{
				_previousSlideMagnitude = 0.01f;
			}

			float magnitudeDelta = currentInputMagnitude - _previousSlideMagnitude;
			float magnitudePercent = Mathf.Abs(magnitudeDelta) / _previousSlideMagnitude;
			float smoothRatio = 1 / (magnitudePercent * _slideSmoothing + 1);

			float ajustedMagnitude = _previousSlideMagnitude + magnitudeDelta * smoothRatio;

			ajustedMagnitudeRation = ajustedMagnitude / currentInputMagnitude;
		}

		_previousSlideMagnitude = currentInputMagnitude;

		return ajustedMagnitudeRation;
	}

	/// <summary>
	/// With a maximum travel of 108 px, a 54 px drag right gives (0.5, 0), a 200 px drag is clamped
	/// to length 1, and drags shorter than _deadZone give zero.
	/// </summary>
	private Vector2 GetRelativeStickControlValue(Touch touch)
	{
		if (_absoluteMaxStickTravel == 0)
		{
			return Vector2.zero;
		}

		Vector2 relative = touch.position - _touchOrigin;
		float magnitude = relative.magnitude;

		if (magnitude < _deadZone)
		{
			return Vector2.zero;
		}

		relative = Vector2.ClampMagnitude(relative, _absoluteMaxStickTravel);

		Vector2 res = relative / _absoluteMaxStickTravel;

		return res;
	}

	private void DrawStick()
	{
		// The base sits at the touch origin and the knob at the finger's offset, clamped to the
		// same travel used for the value.
		bool stickIsVisible = _touchId != -1 && !_slideMode && _isEnabled;

		_socle.SetActive(stickIsVisible);
		_stick.SetActive(stickIsVisible);

		if (!stickIsVisible)
		{
			return;
		}

		RectTransform u = _socle.GetComponent<RectTransform>();
		RectTransform s = _stick.GetComponent<RectTransform>();

		u.position = _touchOrigin;

		Touch t = GetTouchById(_touchId);

		Vector2 p = t.position;

		Vector2 fromOrigin = p - _touchOrigin;
		fromOrigin = Vector2.ClampMagnitude(fromOrigin, _absoluteMaxStickTravel);

		s.position = _touchOrigin + fromOrigin;
		u.position = _touchOrigin;
	}

	private Touch GetTouchById(int touchId)
	{
		Touch[] ts = Input.touches;

		for (int i = 0; i < ts.Length; i++)
		{
			if (ts[i].fingerId == touchId)
			{
				return ts[i];
			}
		}

		throw new System.InvalidOperationException("No touch found with id = " + touchId);
	}
}
