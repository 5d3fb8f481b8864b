/*
 * Fades out and then destroys a GUIText object. Start schedules destruction after _textTimer
 * seconds, while FixedUpdate lowers alpha and recolours the cached GUIText's material.
 */
using UnityEngine;

public abstract class GUIText_Base : MonoBehaviour
{
    GUIText _textCmp = null;
    float _textAlpha = 1.0f;
    public float _textTimer = 0.0f;

    void Awake()
	{
        _textCmp = GetComponent<GUIText>();
    }

    void Start()
	{
        Destroy(gameObject, _textTimer);
    }

    void FixedUpdate()
    {
        // Alpha falls by 0.5 per second, so it reaches zero two seconds after start.
        _textAlpha -= Time.deltaTime / 2;
        Color color = GUI.color;
        color.r = Random.value;
        color.g = Random.value;
        color.b = 1;
        color.a = _textAlpha;
        _textCmp.material.color = color;
        GUI.color = color;
    }

    void OnDestroy() 
	{
    }
}
