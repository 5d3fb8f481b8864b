/*
 * Turns mouse and keyboard input, or on mobile the InputHandler's stick, into control values on
 * the owning VehShip each frame, but only for the global player. Start links the pilot, vehicle,
 * input handler and GameMode, and Update then depends on those links. The pointer's offset from
 * the screen centre becomes a steering value in -1..1, which is eased toward its target rather
 * than set directly. TeamInitial picks a team based on the current round type.
 */
using System;
using UnityEngine;

[AddComponentMenu("Black Bird/Game/Player")]
public class Player : MonoBehaviour
{
	public InputHandler _inputHandler;
	public int _Team;
	public bool _enableControl = true;
	public VehShip Vehicle;
	public bool IsGlobalPlayer;
	public bool IsNetPlayer;
	private GameObject p_targ;
	public GameObject Leaderboard;
	public bool noAITargeting;
	protected float InputVelocityX = 0;
	protected float InputVelocityY = 0;
	protected float lastInputVelocityX = 0;
	protected float lastInputVelocityY = 0;
	public bool MobileControls = false;

	// Use this for initialization
	void Start()
	{
		_inputHandler = FindObjectOfType<InputHandler>();
			
		// Links this pilot to a VehShip on the same GameObject. This is separate from the public
		// Vehicle field, which Update drives.
		if (GetComponent<VehShip>() != null)
			gameObject.GetComponent<VehShip>().Pilot = this;
		
		// Only the global player sets up input and registers with GameMode. Update needs
		// _inputHandler to be found here when mobile controls are on.
		if (IsGlobalPlayer)
		{
			_inputHandler.SetupVehicle(Vehicle);
			if (Application.isMobilePlatform)
			{
				MobileControls = true;
			}
			
			GameMode gameMode = GameMode.instance;
			if (gameMode != null)
			{
				gameMode.GlobalPlayer = this;
			}
		}
	}

	private void Update()
	{
		if (!_enableControl)
			return;

		if (Vehicle != null && IsGlobalPlayer)
		{
			// Observers get no input. The last values written to the vehicle stay as they were.
			if (Vehicle.IsObserver)
				return;

			float z;
			float x;
			float mouseX = 0, mouseY = 0;
			
			if (!MobileControls)
			{
				mouseX = Input.mousePosition.x;
				mouseY = Input.mousePosition.y;
								
				Vehicle._controlMoveForward = Convert.ToInt16(Input.GetKey(KeyCode.S));
				Vehicle._controlMoveRLStraif = Convert.ToInt16(Input.GetKey(KeyCode.D)) - Convert.ToInt16(Input.GetKey(KeyCode.A));
				// The cast truncates before clamping, so only a full positive axis value of 1
				// turns the boost on. A value of 0.99 becomes 0.
				Vehicle.Vehicle_Control_Forsage(Mathf.Clamp((int)Input.GetAxis("Vertical"), 0, 1));
				Vehicle._controlFirePrimary = Input.GetMouseButton(0);
				Vehicle._controlFireSecodary = Input.GetMouseButton(1);
				// Bits combine as Shift=1, Space=2, middle button=3. For example, Shift+Space
				// gives 1|2=3.
				Vehicle._controlCameraView = (Convert.ToInt16(Input.GetKey(KeyCode.LeftShift))) | (Convert.ToInt16(Input.GetKey(KeyCode.Space)) * 2) | (Convert.ToInt16(Input.GetMouseButton(2)) * 3);
				// Q gives 1, E gives -1, and X adds 2. Because GetKeyDown is used, these fire only
				// on the frame the key goes down.
				Vehicle._controlRollStates = Convert.ToInt16(Input.GetKeyDown(KeyCode.Q)) - Convert.ToInt16(Input.GetKeyDown(KeyCode.E)) + 2 * Convert.ToInt16(Input.GetKeyDown(KeyCode.X));
				Vehicle._controlAbilityUse = Input.GetKeyDown(KeyCode.F);
				Vehicle._controlConsumableUse = Convert.ToInt16(Input.GetKey(KeyCode.Alpha1)) * 1;
			}
			else
			{
				// Builds a fake pointer from the stick. Movement.x=1 puts it at the right edge,
				// and y is scaled by 0.7 to limit vertical steering.
				mouseX = Screen.width/2f + (Screen.width/2f * _inputHandler.Movement.x);
				mouseY = Screen.height/2f + (Screen.height/2f * (_inputHandler.Movement.y * 0.7f));
				
				// On mobile, the primary weapon fires on its own whenever a target is locked and
				// in range. The camera view switches to 1 at the same time.
				bool tmpb = Vehicle.AnyTargetLocked() && Vehicle.InFireRange();
				Vehicle._controlFirePrimary = tmpb;
				Vehicle._controlCameraView = !tmpb ? 0 : 1;
	
				if (Vehicle._controlFireSecodary)
					Vehicle._controlFireSecodary = false;
				
				Vehicle.Vehicle_Control_Forsage(_inputHandler.ForsageStage);
			}
			
			// Both branches give mouse minus half the screen size. For example, with width 1920
			// and mouseX 1440, x is 480.
			if (mouseX > (Screen.width/2f))
			{
				x = mouseX - (Screen.width/2f);
			}
			else
			{
				x = (-(Screen.width/2f)) + mouseX;
			}
			
			if (mouseY > (Screen.height/2f))
			{
				z = mouseY - (Screen.height/2f);
			}
			else
			{
				z = (-(Screen.height/2f)) + mouseY;
			}
			
			// 480*2/1920 gives 0.5. The Y value is negated, so a pointer above centre gives a
			// negative value unless InverseControls flips it back.
			float outputVelocityX = Mathf.Clamp((x*2)/Screen.width, -1, 1);
			float outputVelocityY = -Mathf.Clamp((z*2)/Screen.height, -1, 1);
			if (ControlSetting.InverseControls)
			{
				outputVelocityY = -outputVelocityY;
			}
			
			// Moves at up to 10 units per second, so a swing from 0 to 1 takes 0.1 s.
			InputVelocityX = Mathf.MoveTowards(InputVelocityX, outputVelocityX, 10 * Time.deltaTime);
			InputVelocityY = Mathf.MoveTowards(InputVelocityY, outputVelocityY, 10 * Time.deltaTime);

			Vehicle.CenterFlying = false;
			Vehicle._controlOrientX = InputVelocityX;
			Vehicle._controlOrientY = InputVelocityY;
		}
	}

	public int TeamInitial()
	{
		// Deathmatch gives a random team from 0 to 64999, so players almost never share a team.
		// Other round types keep the current _Team.
		switch (GameMode.instance.GetCurrentMode())
		{
		case (int)RoundType.BB_DEATHMATCH:
			Plyer_SetTeam(UnityEngine.Random.Range(0, 65000));
			break;
		case (int)RoundType.BB_TEAMDEATHMATCH:
			Plyer_SetTeam(GameMode.instance.GetBestTeam());
			break;
		}
		
		return Plyer_GetTeam();
	}

	// Called when the player has been destroyed
	public void OnDeath()
	{
		if (Vehicle == null)
			return;
		
		Vehicle._controlFirePrimary = false;
		Vehicle._controlFireSecodary = false;
	}

	public void Plyer_SetTeam(int team)
	{
		_Team = team;
	}
	public int Plyer_GetTeam()
	{
		return _Team;
	}

	public void Activate()
	{
		_enableControl = true;
	}
}
