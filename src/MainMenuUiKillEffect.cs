using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The short kill banner over the pilot HUD: shows the given text (the reward earned or a kill
/// message), plays its animation and hides itself after _showTime seconds; a new kill restarts it.
/// </summary>
public class MainMenuUiKillEffect : MonoBehaviour
{
    public Animator _animator;
    public Text _text;
    public AudioClip _killSound;
    public float _showTime = 1.5f;

    private float _hideTime;

    public void StartEffect(string text)
    {
        if (_text != null)
        {
            _text.text = text;
        }
        if (_animator != null)
        {
            _animator.SetTrigger("KillEffect");
        }
        if (_killSound != null && BB_AudioSys.instance != null && Camera.main != null)
        {
            BB_AudioSys.instance.Play(_killSound, Camera.main.transform, 0.5f, 1f, true, false);
        }

        _hideTime = Time.time + _showTime;
    }

    void Update()
    {
        if (Time.time >= _hideTime)
        {
            gameObject.SetActive(false);
        }
    }
}
