/*
 * A scene-wide audio helper that Awake publishes as a static instance. Play spawns a child
 * GameObject with an AudioSource on an emitter, scales its volume by _soundVolume, and destroys
 * non-looping sources after the clip's length. FixedUpdate starts one random looping soundtrack on
 * the main camera when the soundtrack is enabled, settings allow music, and no track is held.
 * EnableSoundTrack(false) stops that track and clears it so a new one can start later.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Systems/BB_Audio")]
public class BB_AudioSys : MonoBehaviour {

    public const int BB_MAXTARGETLIST = 10;

    /// <summary>
    /// The last component to run Awake becomes the instance.
    /// </summary>
    public static BB_AudioSys instance;

    public bool _soundTrackEnable;
    public bool _soundVoicesEnable;

    public AudioClip[] _soundTrack;

    public AudioSource _soundTrackCurrent;

    public float _soundVolume = 0.6f;
    public float _soundTrackVolume = 1.0f;
    public float _soundVoiceVolume = 0.4f;

    void Awake() {
        instance = this;
    }

    void FixedUpdate() {
        if (!_soundTrackEnable) return;
        
        bool isSoundTrackEnable = true;
        if (BB_Settings.instance != null) {
            isSoundTrackEnable = BB_Settings.instance.GetMusicState();
        }

        if (!isSoundTrackEnable) return;

        // A looping track is never destroyed automatically, so once one is set no new track is
        // chosen until EnableSoundTrack(false) clears it. The int Random.Range excludes its upper
        // bound: 3 clips give indices 0 to 2.
        if (_soundTrackCurrent == null && _soundTrack.Length > 0) {
            int _index = Random.Range(0, _soundTrack.Length);
            // The track follows the main camera. With the defaults its final volume is 1.0 × 0.6 =
            // 0.6.
            _soundTrackCurrent = instance.Play(_soundTrack[_index], Camera.main.transform, _soundTrackVolume, 1.0f, true, false);
        }
    }

    /// <summary>
    /// Play the sound.
    /// </summary>
    /// <param name="clip">sound.</param>
    /// <param name="emitter">transform.</param>
    /// <param name="volume">sound volume.</param>
    /// <param name="pitch">sound pitch.</param>
    public AudioSource Play(AudioClip clip, Transform emitter, float volume = 1.0f, float pitch = 1.0f, bool play = true, bool loop = false) {
        GameObject go = new GameObject("Audio: " + clip.name);
        go.transform.position = emitter.position;
        // Parenting keeps the world position, so the source starts on the emitter and then moves
        // with it.
        go.transform.parent = emitter;

        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        // Example: a volume of 0.5 with the default _soundVolume of 0.6 plays at 0.3.
        source.volume = volume * _soundVolume;
        source.pitch = pitch;

        if (play) {
            source.Play();
        }

        source.loop = loop;

        if (!loop) {
            // The object is destroyed clip.length seconds after creation.
            Destroy(go, clip.length);
        }

        return source;
    }

    /// <summary>
    /// Enable sound.
    /// </summary>
    /// <param name="state">true - enable state, false - disable state</param>
    public void EnableSound(bool state) {
        // A global setting that pauses or resumes every AudioSource.
        AudioListener.pause = !state;
    }

    /// <summary>
    /// Enable sound track.
    /// </summary>
    /// <param name="state">true - enable, false - disable</param>
    public void EnableSoundTrack(bool state) {
        if (!state && _soundTrackCurrent != null) {
            _soundTrackCurrent.Stop();
            Destroy(_soundTrackCurrent);
            // Clearing the reference lets FixedUpdate pick a new track once the soundtrack is
            // enabled again.
            _soundTrackCurrent = null;
        }

        _soundTrackEnable = state;
    }
}
