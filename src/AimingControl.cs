/*
 * Turns the right-stick aiming value from InputHandler into yaw and pitch for two transforms each
 * frame. UpdateTargetRotation builds up a target azimuth/elevation pair from manual input, which
 * is boosted quadratically and nudged by AimingHelper's auto-aim pull. SmoothRotateTowardsTarget
 * then eases the current pair toward that target and writes it out. Start must create the helper
 * and find the InputHandler before the first Update, while Reset, run from Awake, seeds both pairs
 * from the azimuth node's current yaw.
 */
using System;
using UnityEngine;

	public class AimingControl : MonoBehaviour
	{
		[Range(0, 1)]
		public float _smoothSpeed = 1f;
		public float _accelerationBase = 30f;

		[Range(1, 25)]
		public float _horizontAngleDegrees = 5f;
		[Range(0.03f, 1)]
		public float _horizontSpeed = 0.3f;
		public float _horizontTimeSeconds = 5;

		public Transform _azimuthNode;
		public Transform _elevationNode;
		public float _elevetaionMinimumDegress;
		public float _elevetaionMaximumDegress;

		[Range(0, 0.5f)]
		public float _autoAimingRadius;
		[Range(0.1f, 1f)]
		public float _autoAimingSpeed;

		/// <summary>
		/// x is the azimuth in degrees and is never wrapped; y is the elevation and stays clamped
		/// to the minimum and maximum fields.
		/// </summary>
		private Vector2 _targetRotationEuler = Vector2.zero;
		private Vector2 _currentRotationEuler = Vector2.zero;
		private InputHandler _input;
		private AimingHelper _autoAiming;
		private float _lastInputTime;

		public float AimingSpeedFactor { get; set; }

		private void Awake()
		{
			Reset();
		}

		private void Start()
		{
			_autoAiming = new AimingHelper(Screen.width * _autoAimingRadius);
			_input = FindObjectOfType<InputHandler>();
			AimingSpeedFactor = 1;
		}

		private void Update()
		{
			UpdateTargetRotation();
			SmoothRotateTowardsTarget();
		}

		private void UpdateTargetRotation()
		{
			Vector2 preaccelarated = _input.Aiming * AimingSpeedFactor;
			float accelerationModifier = CalculateAccelerationModifier(preaccelarated.magnitude);

			Vector2 accelarated = preaccelarated * accelerationModifier;

			// The auto-aim term is a unit vector or zero, so auto-aim adds at most
			// _autoAimingSpeed degrees to each frame's step, whatever the input.
			accelarated += _autoAiming.CalculateAutoaim() * _autoAimingSpeed;

			if (accelarated == Vector2.zero)
			{
				return;
			}

			float x = _targetRotationEuler.x + accelarated.x;
			// Input y is subtracted, so a positive stick y lowers the stored elevation; only
			// elevation is clamped.
			float y = _targetRotationEuler.y - accelarated.y;
			y = Mathf.Clamp(y, _elevetaionMinimumDegress, _elevetaionMaximumDegress);

			_targetRotationEuler = new Vector2(x, y);

			if (_input.Aiming != Vector2.zero)
			{
				_lastInputTime = Time.time;
			}
		}

		/// <summary>
		/// Returns 1 + (input / _accelerationBase)^2. With the default base of 30, an input of 15
		/// gives 1.25 and an input of 30 gives 2, so small motions stay nearly linear while large
		/// ones grow faster.
		/// </summary>
		private float CalculateAccelerationModifier(float input)
		{
			float ration = input / _accelerationBase;
			float exponent = 2f;

			float modifier = 1f + Mathf.Pow(ration, exponent);

			return modifier;
		}

		private bool NeedToHorizont()
		{
			float deltaTime = Time.time - _lastInputTime;

			return deltaTime > _horizontTimeSeconds
				&& (_targetRotationEuler.y < -_horizontAngleDegrees || _targetRotationEuler.y > _horizontAngleDegrees);
		}

		private Vector2 GetHorizontDirection()
		{
			if (_targetRotationEuler.y < -_horizontAngleDegrees)
			{
				return -Vector2.up;
			}

			if (_targetRotationEuler.y > _horizontAngleDegrees)
			{
				return Vector2.up;
			}

			return Vector2.zero;
		}

		private void SmoothRotateTowardsTarget()
		{
			// Each call covers the fraction _smoothSpeed of the remaining gap: 1 snaps at once,
			// 0.5 halves the gap every frame, and 0 never moves; writes stop once the gap is
			// within 0.01 degrees.
			if ((_currentRotationEuler - _targetRotationEuler).magnitude > 0.01f)
			{
				_currentRotationEuler = Vector2.Lerp(_currentRotationEuler, _targetRotationEuler, _smoothSpeed);
				SetRotation(_currentRotationEuler);
			}
		}

		private void SetRotation(Vector2 azimuthElevation)
		{
			_azimuthNode.localRotation = Quaternion.Euler(0, azimuthElevation.x, 0);
			_elevationNode.localRotation = Quaternion.Euler(azimuthElevation.y, 0, 0);
		}

		public void Reset()
		{
			// Elevation always restarts at 0; only the local yaw of the azimuth node is kept.
			Vector2 current = new Vector2(_azimuthNode.localEulerAngles.y, 0);

			_currentRotationEuler = current;
			_targetRotationEuler = current;

			SetRotation(current);
		}
	}
