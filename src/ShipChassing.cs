/*
 * Drives landing gear through the Chassing property. Setting it stores the value, sets the
 * animator bool and plays the up or down clip; a true value shows the listed renderers at once,
 * while false hides them after a three-second wait. SetStateFast skips sound and delay and jumps
 * the animator to the idle state instead. Ship changes the state through its LandingGear method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipChassing : MonoBehaviour
{
    public const string CHASSING_ANIM_NAME = "Chassing";

    [Header("Animations")] public Animator AnimController;

    /// <summary>
    /// Renderers switched on and off with the gear state.
    /// </summary>
    [Header("Use it for optimisation")] public List<MeshRenderer> ChassingRendersList;

    [Header("Height of landing position")] public Vector3 AircraftLandingGearHeight = new Vector3(0, 0.1f, 0);
    public Vector3 AircraftLandingGearOrientation = Vector3.zero;

    [Header("Audio Clips")] public AudioClip ChassingUpAudio;
    public AudioClip ChassingDownAudio;

    private Ship _ship;

    /// <summary>
    /// Defaults to false, so Start hides the gear renderers unless the state was set earlier.
    /// </summary>
    private bool _chassing;

    public bool Chassing
    {
        get { return _chassing; }
        set
        {
            _chassing = value;

            OnChassingStateChanged(_chassing);
        }
    }

    public void Initialize(Ship ship)
    {
        _ship = ship;
    }

    private void Start()
    {
        StateChassingRenders(Chassing);
    }

    /// <summary>
    /// Drops any hide coroutine that was still pending when the object is re-enabled.
    /// </summary>
    private void OnEnable()
    {
        StopAllCoroutines();
    }

    public void ResetFast()
    {
        StateChassingRenders(false);
    }

    public void OpenChassing()
    {
        // Returns early when the gear is already out, so the sound and animation are not replayed.
        if (Chassing) return; // It is already chassing.

        Chassing = true;
    }

    public void OpenFast()
    {
        SetStateFast(true);
    }

    private void OnChassingStateChanged(bool newState)
    {
        // Cancels a pending hide, so gear reopened within three seconds is not hidden afterwards.
        StopAllCoroutines();

        if (AnimController != null)
        {
            AnimController.SetBool(CHASSING_ANIM_NAME, newState);
        }

        // A true state plays ChassingUpAudio and a false state plays ChassingDownAudio.
        AudioClip sound = !newState ? ChassingDownAudio : ChassingUpAudio;

        if (sound != null)
        {
            BB_AudioSys.instance.Play(sound, transform);
        }

        if (newState)
        {
            StateChassingRenders(Chassing);
        }
        else StartCoroutine(WaitingEndOfAnimation());
    }

    private IEnumerator WaitingEndOfAnimation()
    {
        // Renderers stay visible for three seconds after the gear is set to false.
        yield return new WaitForSeconds(3);
        StateChassingRenders(false);
    }

    /// <summary>
    /// Writes the field directly so no sound or delay runs, then plays ChassingUpIdle whatever the
    /// state is.
    /// </summary>
    public void SetStateFast(bool state)
    {
        _chassing = state;

        if (AnimController != null)
            AnimController.SetBool(CHASSING_ANIM_NAME, _chassing);

        if (AnimController != null)
            AnimController.Play("ChassingUpIdle");

        StateChassingRenders(state);
    }

    /// <summary>
    /// Does nothing for a null or empty list; null entries are skipped.
    /// </summary>
    private void StateChassingRenders(bool state = false)
    {
        if (ChassingRendersList == null) return;
        if (ChassingRendersList.Count == 0) return;

        foreach (var down in ChassingRendersList)
        {
            if (down != null)
                down.gameObject.SetActive(state);
        }
    }
}
