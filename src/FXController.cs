/*
 * Plays an optional sound once, at a slightly randomized pitch, when spawned, and dims any
 * attached light every frame.
 */
using UnityEngine;

public class FxController : MonoBehaviour
{
	//Light
	private Light light;
	//Sound
	public AudioClip Sound;

	public float FadeSpeed = 1.0f;

	void Start()
	{
		//Get the light
		light = GetComponent<Light>();
		// Without a sound nothing is added or played, but the light still fades in Update.
		if(Sound == null) return;

		if(audio == null)
		{
			gameObject.AddComponent<AudioSource>();
		}

		if(audio != null)
		{
			// Pitch between 0.95 and 1.05 keeps repeated effects from sounding identical.
			audio.pitch = Random.Range(0.95f, 1.05f);
			audio.PlayOneShot(Sound);
		}
	}

	void Update()
	{
		//Fade the light
		if(light != null) light.intensity -= 1.0f * FadeSpeed * Time.deltaTime;

	}
}
