using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiRewardItemReachWindow : MonoBehaviour
{
    // The animator used to trigger the item unlock animation.
    public Animator _animator;

    public RectTransform _windowRectTransform;

    public Text _titleText;
    public Text _descriptionText;
    public Image _icon;

    public AudioClip _unlockAudioClip;

    private System.Action OnEndEvent;

    public void StartMessage(RewardMessage message, System.Action onEndEvent)
    {
        StartMessage(message._title, message._description, message._ImageSprite, onEndEvent);
    }

    public void StartMessage(string title, string description, Sprite image, Action onEndEvent)
    {
        // Shows the window before filling it; the window must be active again after a previous
        // message hid it.
        _windowRectTransform.gameObject.SetActive(true);

        _titleText.text = title;
        _descriptionText.text = description;
        _icon.sprite = image;
        
        if(_animator != null)
        {
            _animator.SetTrigger("Effect");
        }

        if(_unlockAudioClip != null)
        {
            BB_AudioSys.instance.Play(_unlockAudioClip, Camera.main.transform, 1f, 1f, true, false);
        }

        // Stored before the coroutine starts so the delayed hide can call it; a second call inside
        // two seconds replaces the first callback.
        OnEndEvent = onEndEvent;

        // The coroutine runs on this component, so it stops if this object is disabled, and the
        // callback is then never called.
        StartCoroutine(UpdateEnumerator());
    }
    private IEnumerator UpdateEnumerator()
    {
        // wait 2 sec
        yield return new WaitForSeconds(2f);

        // Hides the window before the callback, so the callback can open the next message in the
        // same window.
        _windowRectTransform.gameObject.SetActive(false);

        // Cleared before the call so a later coroutine cannot run the same callback twice, and a
        // next message that the callback opens keeps its own callback.
        System.Action onEndEvent = OnEndEvent;
        OnEndEvent = null;
        if(onEndEvent != null)
        {
            onEndEvent();
        }
    }
}
