/*
 * Lazily builds one cached 4×4 opaque white texture and tints it through GUI.color to draw
 * solid-colour rectangles with immediate-mode GUI.
 */
using UnityEngine;

public static class GUIHelper {

    private static Texture2D _whiteTexture;

    public static Texture2D whiteTexture 
    {
        get
        {
            // Unity's null check is also true for a destroyed texture, so the texture is rebuilt
            // in that case.
            if (_whiteTexture == null)
            {
                _whiteTexture = new Texture2D(4, 4, TextureFormat.RGBA32, false);

                // 16 pixels for the 4×4 texture; Apply uploads them after they are set to white.
                Color32[] pixels = _whiteTexture.GetPixels32();
                for (int i = 0; i < pixels.Length; i++)
                {
                    pixels[i] = new Color32(255, 255, 255, 255);
                }

                _whiteTexture.SetPixels32(pixels);
                _whiteTexture.Apply();
            }

            return _whiteTexture;
        }
    }

    public static void DrawRect(Rect rect, Color color)
    {
        // Tinting white gives exactly the requested colour, and restoring the old colour keeps
        // later GUI calls untinted.
        Color origional = GUI.color;
        GUI.color = color;
        GUI.DrawTexture(rect, GUIHelper.whiteTexture, ScaleMode.StretchToFill, false);
        GUI.color = origional;
    }
}
