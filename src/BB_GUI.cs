/*
 * Helpers for immediate-mode GUI drawing. SetCustomColor overwrites every channel of GUI.color.
 * The draw methods centre a texture at its native size on a point. Awake publishes the component
 * as instance.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Systems/BB_GUI")]
public class BB_GUI : MonoBehaviour {

	public static BB_GUI instance;

	public void Awake(){
		instance = this;
	}

	public Color SetCustomColor(float r, float g, float b, float a = 1f){
		Color c;
		c = GUI.color;
		c.r = r;
		c.g = g;
		c.b = b;
		c.a = a;
		GUI.color = c;
		return GUI.color;
	}
	
	public void DrawElement(Texture el, int x, int y, float aspect = 1.0f) {
		// Shifting right by one halves each size, which centres the texture. For example, a 64x32
		// texture at (100,50) gets the rect (68,34,64,32).
		GUI.DrawTexture(new Rect((x - (el.width >> 1)), (y - (el.height >> 1)), el.width, el.height), el, ScaleMode.ScaleToFit, true, aspect);
	}

	public void DrawElementCenter(Texture el, int x, int y, float aspect = 1.0f) {
		GUI.DrawTexture(new Rect((x - (el.width >> 1)), (y - (el.height >> 1)), el.width, el.height), el, ScaleMode.ScaleAndCrop, true, aspect);
	}
}
