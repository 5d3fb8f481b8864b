/*
 * Reveals the text of a Text on the same GameObject one character at a time. StartEffect, run from
 * Start when PlayOnStart is set, saves and clears the text. It then starts a coroutine that
 * appends one character, plays sound if one is set, and waits letterPause seconds before the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiTypewriteEffect : MonoBehaviour {

    private AudioSource _audio;
	public AudioClip sound ;
    /// <summary>
    /// Finds or adds an AudioSource on first use, so one is added only when a sound actually plays.
    /// </summary>
    private AudioSource Audio {
        get {
            if (_audio == null) {
              _audio = GetComponent<AudioSource>();
              if (_audio == null) {
                  _audio = gameObject.AddComponent<AudioSource>();
              }
            }
            return _audio;
        }
    }
    public float letterPause = 0.03f;
    public bool PlayOnStart = true;
    private string message;
    /// <summary>
    /// Looks up the component on every access.
    /// </summary>
    private Text TextField {
        get { return GetComponent<Text>(); }
    }

    // Use this for initialization
    void Start() {
        if (PlayOnStart) StartEffect();
    }

    public void StartEffect() {
        // Whatever the field holds now is taken as the full message.
        message = TextField.text;
        TextField.text = string.Empty;
        StartCoroutine(TypeText());
    }

    IEnumerator TypeText() {
        var currArray = message.ToCharArray();
        foreach (var curr in currArray) {
            char letter = curr;
            TextField.text += letter;

            if (sound != null ) {
				Audio.PlayOneShot(sound);
		    }
            // For example, 100 characters at 0.03 s take about 3 s, including a final wait after
            // the last character.
            yield return new WaitForSeconds(letterPause);
            
        }
    }

}
