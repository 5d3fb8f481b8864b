/*
 * Inspector-set data only: a shader, a texture list, a padding and a maximum size.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtlasHelper : MonoBehaviour
{
    public Shader customShader;

    public List<Texture2D> sprites;

    public int padding = 2;

    public int maxSize = 2048;
}
