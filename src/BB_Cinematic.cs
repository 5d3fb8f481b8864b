/*
 * Runs a timed camera cinematic. While it is active, it plays a named animation on the main
 * camera, hides the HUD, takes control away from the global player and ship, and draws black
 * letterbox bars with an optional fading credits texture. Update starts or stops the scene
 * whenever the public _bB_Cinematic flag differs from the applied state in _cinemaTrue.
 * Cinematic(bool) makes the switch and brings both flags back into line. The countdown starts from
 * _maxTime, and pressing escape ends the scene early.
 */
using UnityEngine;
using System.Collections;

public class BB_Cinematic : MonoBehaviour
{
	public static BB_Cinematic instance;
	public string bb_CinematicName;
	public float _cinemaTime = 14.0f;
	public bool _bB_Cinematic = true;
	public int cinemaRectHeight = 10;
	public GameObject _hudObject;
	private float _maxTime;
	private bool _cinemaTrue = false;
	private Texture2D rgb_texture;
	private int _alphastate = 0;
	private float _alpha = 0.0f;
	public bool _drawAuthors = true;
	public Texture _theText;
	public ArrayList _blockControlled;

	void Awake()
	{
		instance = this;
		_blockControlled = new ArrayList();
	}

	void Start ()
	{
		// When a cinematic name is set and a settings object exists, the saved intro state
		// replaces the inspector value of _bB_Cinematic.
		if (bb_CinematicName != string.Empty && BB_Settings.instance != null)
		{
			_bB_Cinematic = BB_Settings.instance.GetIntroState();
		}
		
		// _maxTime keeps the full length before any countdown runs, so every restart gets the
		// whole duration, for example 14 s again.
		_maxTime = _cinemaTime;
		GenRectangle ();
	}

	public void StartCinematic(string name, bool authors = false)
	{
		bb_CinematicName = name;
		Cinematic(true);
		// Cinematic(true) has already set both flags equal, so Update will not start the scene a
		// second time. Resetting the timer here gives the scene its full length.
		_cinemaTime = _maxTime;
		_drawAuthors = authors;
	}

	void Update ()
	{
		if (_cinemaTrue != _bB_Cinematic) {
			// If other code sets _bB_Cinematic to true while no scene is running, the timer is
			// refilled before the start. A stop needs no refill.
			if (_bB_Cinematic) _cinemaTime = _maxTime;
			Cinematic(_bB_Cinematic);
				}

		if (_cinemaTrue) {
			_cinemaTime -= Time.deltaTime;

			if (_cinemaTime <= 0.0f) {
				Cinematic(false);
			}

			if (Input.GetKeyDown("escape"))
			{
				SkipCinematic ();
			}
		}
	}

	private void Cinematic(bool isStatus)
	{
		if (isStatus) {
			CameraBright.instance.BB_SetBright (1.0f, 0.0f, 300.0f, false);
			Camera.main.animation.Play(bb_CinematicName);
			Camera.main.GetComponent<CameraControl>()._cinimatic = isStatus;
			Camera.main.GetComponent<CameraControl>().SetContrastStr(10.0f);
			CameraControl.instance.FOvSet(35.0f);
			_hudObject.GetComponent<Hud>().SetEnableDraw(false, true, false);
			StateObjects(false);
		} else {
			CameraBright.instance.BB_SetBright (1.0f, 0.0f, 150.0f, false);
			Camera.main.animation.Stop();
			Camera.main.GetComponent<CameraControl>()._cinimatic = isStatus;
			_hudObject.GetComponent<Hud>().SetEnableDraw(true, true, false);
			StateObjects(true);
		}

		// Both flags are set to the same value so that Update's mismatch check stays quiet until
		// something changes _bB_Cinematic again.
		_cinemaTrue = isStatus;
		_bB_Cinematic = isStatus;
	}

	void OnGUI()
	{
		if (_bB_Cinematic) {
			// Heights use integer division. At 1080 px the top bar is 1080/10 = 108 px high, and
			// the bottom bar starts at 972 px with a height of 1080/9 = 120 px.
			Render_Colored_Rectangle (0, 0, Screen.width, Screen.height / cinemaRectHeight, 0.0f, 0.0f, 0.0f);
			Render_Colored_Rectangle (0, Screen.height - Screen.height / cinemaRectHeight, Screen.width, Screen.height / 9 , 0.0f, 0.0f, 0.0f);
						
			if (_drawAuthors)
			{
				// State 0 raises alpha by deltaTime/10 on each call until it reaches 1. State 1
				// lowers it by deltaTime/5 until it reaches 0. State -1 matches no case, so alpha
				// stays where it ended.
				switch(_alphastate)
				{
					case 0:
					if (_alpha < 1.0f)
					{
						_alpha += Time.deltaTime / 10;
					}
					else
					{
						_alphastate = 1;
					}
					break;
					
					case 1:
					if (_alpha > 0.0f)
					{
						_alpha -= Time.deltaTime / 5;
					}
					else
					{
						_alphastate = -1;
					}
					break;
				}

					BB_GUI.instance.SetCustomColor(1.0f, 1.0f, 1.0f, _alpha);
					BB_GUI.instance.DrawElementCenter(_theText, (Screen.width / 6), Screen.height - (Screen.height / 2), 1.0f);
				}
		}
	}

	private void StateObjects(bool state)
	{
		if (!state) {
			// Blocking scans every GameObject. A player loses control only if it is the global
			// player and control is currently on. A ship must be alive and global, has its fire
			// stopped, and is recorded for later release.
			object[] objs = FindObjectsOfType(typeof(GameObject));
			
			foreach(object ob in objs)
			{
				GameObject o = (GameObject)ob;
				
				if (o.GetComponent<Player>() != null && o.GetComponent<Player>()._enableControl && o.GetComponent<Player>().IsGlobalPlayer) {
					o.GetComponent<Player>()._enableControl = state;
				}

				if (o.GetComponent<VehShip>() != null && !o.GetComponent<VehShip> ().Vehicle_GetDeathStatus () && o.GetComponent<VehShip> ()._isGlobalPlayer) {
					o.GetComponent<VehShip>()._enableControl = state;
					o.GetComponent<VehShip>().Vehicle_Weapons_StopFire();
					_blockControlled.Add(o);

					if(state)
					{
						o.GetComponent<VehShip>().Respawn();
					}
				}
			}
		} else {
			// Only the ships blocked for this scene get control back; the list is then emptied.
			foreach(GameObject o in _blockControlled) {

				if (o != null && o.GetComponent<Player>() != null && o.GetComponent<Player>().IsGlobalPlayer) {
					o.GetComponent<Player>()._enableControl = state;
				}
				
				if (o != null && o.GetComponent<VehShip>()._isGlobalPlayer) {
					o.GetComponent<VehShip>()._enableControl = state;
				}
			}
			_blockControlled.Clear();
		}
	}

	private void GenRectangle()
	{
		rgb_texture = new Texture2D(Screen.width, Screen.height / cinemaRectHeight);
		
		Color rgb = new Color(0.0f, 0.0f, 0.0f);
		
		for (int i=0; i < Screen.width; i++ ) {
			for (int j=0; j < Screen.height / cinemaRectHeight; j++) {
				rgb_texture.SetPixel(i, j, rgb);
			}
		}	
		
		rgb_texture.Apply ();
	}
	
	private void Render_Colored_Rectangle(int x, int y, int w, int h, float r, float g, float b)
	{
		GUIStyle thisStyle = new GUIStyle();
		
		// Replacing the box style with an empty one makes the box draw only the black texture,
		// with no default skin background.
		GUI.skin.box = thisStyle;
		GUI.Box(new Rect(x, y, w, h), rgb_texture);
	}

	public bool InCinematic()
	{
		// Returns the applied state, not the requested flag.
		return _cinemaTrue;
	}

	private void SkipCinematic ()
	{
		Cinematic (false);
	}
}
