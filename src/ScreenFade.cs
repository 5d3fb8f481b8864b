/*
 * Draws a full-screen black overlay at a changing opacity through one lazily created Fader object.
 * FadeIn raises opacity from 0 to 1 (to black), and FadeOut lowers it from 1 to 0. Each call sets
 * the shared speed and restarts from the matching end.
 */
using UnityEngine;

public class ScreenFade : MonoBehaviour
{
	private float _alpha = 1.0f;
	private bool _fadeIn;
	private bool _fadeOut;
	private Texture2D _texture;
	private static float _fadeSpeed = 1.5f;
	private static ScreenFade _instance;


	private void Awake()
	{
		// A 1x1 black texture is stretched over the screen, and its opacity comes from GUI.color.
		_texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		_texture.SetPixel(0, 0, Color.black);
		_texture.Apply();
	}


	private void OnGUI()
	{
		// OnGUI runs more than once per frame (layout and repaint events); only the repaint
		// advances the fade.
		if(_fadeIn && Event.current.type == EventType.Repaint)	FadeToBlack();
		if(_fadeOut && Event.current.type == EventType.Repaint) FadeToClear();

		// At alpha 0 nothing is drawn, so after FadeOut the object stays but is invisible.
		if(_alpha > 0.0f)
		{
			Color color = GUI.color;
			GUI.color = new Color(color.r, GUI.color.g, GUI.color.b, _alpha);
			// The very low depth puts the overlay above other GUI.
			GUI.depth = -1000;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _texture, ScaleMode.StretchToFill );
		}
	}


	private void FadeToClear()
	{
		// At speed 1.5 a full fade takes about 1 / 1.5 ≈ 0.67 seconds.
		_alpha -= _fadeSpeed * Time.deltaTime;
		_alpha = Mathf.Clamp01(_alpha);

		//Dont fade it again
		if(_alpha <= 0.01f )
		{
			// Snapping the value and clearing the flag leaves alpha fixed on later repaints.
			_alpha = 0.0f;
			_fadeOut = false;
		}

	}

	private void FadeToBlack()
	{
		_alpha += _fadeSpeed * Time.deltaTime;
		_alpha = Mathf.Clamp01(_alpha);

		//Dont fade it again
		if(_alpha >= 0.99f)
		{
			_alpha = 1.0f;
			_fadeIn = false;
		}
	}


	public static void FadeIn (float speed = 1.5f)
	{
		_fadeSpeed = speed;
		CreateGameObject(true, false);
	}


	public static void FadeOut (float speed = 1.5f)
	{
		_fadeSpeed = speed;
		CreateGameObject(false, true);
	}

	private static void CreateGameObject(bool fadeIn, bool fadeOut)
	{
		// A single Fader is reused, so a new call overrides any fade in progress.
		if(_instance == null)
		{
			GameObject fadeComponent = new GameObject("Fader");
			ScreenFade fadeClass = fadeComponent.AddComponent<ScreenFade>();
			fadeClass._fadeIn = fadeIn;
			fadeClass._fadeOut = fadeOut;
			fadeClass._alpha = fadeIn ? 0 : 1;
			_instance = fadeClass;
		}else
		{
			_instance._fadeIn = fadeIn;
			_instance._fadeOut = fadeOut;
			_instance._alpha = fadeIn ? 0 : 1;
		}
	}
}
