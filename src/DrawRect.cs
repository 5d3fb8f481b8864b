using UnityEngine;

[AddComponentMenu("Black Bird/Test/Rect")]
public class DrawRect : MonoBehaviour {

	public static DrawRect instance;

	void Awake()
	{
		instance = this;
		
	}

	void OnGUI() {
	}
	

	
	/// <summary>
	/// Uses GUI calls, so it must be called from OnGUI. w and h must be positive.
	/// </summary>
	public void	Render_Colored_Rectangle(int x, int y, int w, int h, float r, float g, float b)
	{
		// A new texture is built and filled pixel by pixel on every call, and destroyed once drawn.
		Texture2D texture = new Texture2D(w, h);
		Color col = new Color(r, g, b);
		int i, j;
		for (i = 0; i < w; i++)
			for (j = 0; j < h; j++)
			texture.SetPixel(i, j, col);
		
		texture.Apply();
		
		
		GUIStyle guiStyle = new GUIStyle();
		
		// Tell GUI system to draw your texture
		GUI.skin.box = guiStyle;
		GUI.Box(new Rect(x, y, w, h), texture);
		Destroy(texture);
		GUI.color = (Color.white);
		// Positioned from w and h only, not offset by x and y.
		GUI.Label(new Rect(w/2, h/2, 200, 20), "Mouse Click");
	}
}
