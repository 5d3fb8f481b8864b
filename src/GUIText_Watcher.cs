/*
 * Exposes the watcher through a static instance, and its AddString takes text, duration and colour
 * components.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/HUD/Gui text watcher")]
public class GUIText_Watcher : MonoBehaviour 
{
    /// <summary>
    /// Each Awake overwrites this, so the last watcher to wake is the one kept.
    /// </summary>
    public static GUIText_Watcher instance;

    public GameObject _fontPrefab = null;

    public void Awake()
    {
        instance = this;
    }

    void Update ()
    {
    }

    public void AddString(string s, float time, float r = 1, float g = 1, float b = 1, float a = 1)
    {
		if(_fontPrefab)
		{
		}
    }
}
