/*
 * Queues voice clips for the player's aircraft and plays them one at a time. AddVoice appends a
 * clip only when the vehicle is the global player and the clip is set. VoiceRoute, started by
 * StartVoiceComputer, checks the queue every half second, plays the first entry at the main
 * camera, waits for it to finish plus VOICE_DELAY, then removes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class AircraftVoice
{
	public AudioClip _voice;
}

public class AircraftVoiceComputer : MonoBehaviour
{
	public const int VOICE_PULL_UP = 1;
	public const int VOICE_MISSILE = 0;
	public const int VOICE_CAUTION = 2;
	public const int VOICE_ENEMYDEAD = 3;
	public const float VOICE_DELAY = 1f;

	public List<AircraftVoice> VoicesReference;

	private List<AircraftVoice> Voices = new List<AircraftVoice>();
	private VehShip Vehicle;

	/// <summary>
	/// Starts the voice computer.
	/// </summary>
	public void StartVoiceComputer(VehShip vehicle)
	{
		Vehicle = vehicle;
		StartCoroutine(VoiceRoute());
	}

	/// <summary>
	/// Voices the route.
	/// </summary>
	/// <returns>The route.</returns>
	IEnumerator VoiceRoute()
	{
		if(Voices != null)
		{
			Voices.Clear();
		}

		while(true)
		{
			yield return new WaitForSeconds(0.5f);

			if(Voices.Count > 0)
			{
				AircraftVoice av = Voices.First();
				if(av != null)
				{
					AudioClip audio = av._voice;
					if(audio != null)
					{
						AudioSource source = BB_AudioSys.instance.Play(av._voice, Camera.main.transform);
						while(source != null && source.isPlaying)
						{
							yield return null;
						}
						yield return new WaitForSeconds(VOICE_DELAY);
					}
					Voices.Remove(av);
				}
			}
		}
	}

	/// <summary>
	/// Gets the voice.
	/// </summary>
	/// <returns>The voice.</returns>
	/// <param name="id">Identifier.</param>
	public AircraftVoice GetVoice(int id)
	{
		// The id indexes VoicesReference directly, so the VOICE_ constants and the enum values
		// must match the list order, and an out-of-range id throws.
		return VoicesReference[id];
	}
	public AircraftVoice GetVoice(AircraftVoiceType type) { return GetVoice((int)type); }

	/// <summary>
	/// Adds the voice.
	/// </summary>
	/// <param name="voice">Voice.</param>
	public void AddVoice(AircraftVoice voice)
	{
		// Reading Vehicle here needs StartVoiceComputer to have run first.
		if(Vehicle._isGlobalPlayer == false) return;
		if(voice._voice == null) return;
		Voices.Add(voice);
	}
}
