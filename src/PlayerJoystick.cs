/*
 * Drives the global player's VehShip from joystick axes and buttons, overwriting its steering,
 * fire, speed and boost each frame. The component removes itself when no such ship or no joystick
 * is present.
 */
using UnityEngine;

public class PlayerJoystick : MonoBehaviour
{
	private VehShip _player;
	private void Awake()
	{
		string [] joystickNames = Input.GetJoystickNames();
	}
	
	private void Start()
	{
		_player = GetComponent<VehShip>();
		
		// Removing the component here keeps Update from running with a null _player or without a
		// joystick.
		if (_player == null || !_player._isGlobalPlayer || Input.GetJoystickNames().Length == 0)
		{
			Destroy(this);
		}
	}
	
	private void Update()
	{
		float ForwBackAxis = Input.GetAxis("Vertical");
		float LeftRightAxis = Input.GetAxis("Horizontal");
		float SpeedAxis = Input.GetAxis("Speed");
		
		_player._controlOrientY = ForwBackAxis;
		_player._controlOrientX = LeftRightAxis;
		_player._controlFirePrimary = Input.GetAxis("Fire1") >= 1;
		_player._controlFireSecodary = Input.GetAxis("Fire2") >= 1;
		// Speed axis 1 gives 0, axis 0 gives 1, and axis -1 gives 2, because the cast truncates
		// toward zero.
		_player._controlMoveForward = 1 - (int)SpeedAxis;
		_player.Vehicle_Control_Forsage((int)Mathf.Clamp(SpeedAxis < 0 ? 0 : SpeedAxis, 0, 1));
		// Toggles once per press of the button.
		if (Input.GetButtonDown("Fire3"))
		{
			_player.Vehicle_ToogleSpecial_MP(!_player.GetSpecialStatus());
		}
	}
	
	void DebugLogJoystickButtonPresses()
	{
		int joystick=1;
		int button=0;
		// Scans 60 key codes upward from Joystick1Button0 and counts 20 buttons per joystick, so
		// index 25 is logged as joystick 2, button 5.
		int start=(int)KeyCode.Joystick1Button0;
		for (int i=0; i<20*3; i++)
		{
			if (Input.GetKeyDown( (start+i).ToString() ))
			{
				Debug.Log("Pressed! Joystick "+joystick+" Button "+button+" @ "+Time.time);
			}
			button++;
			if (button==20)
			{
				button=0;
				joystick++;
			}
		}
	}
}
