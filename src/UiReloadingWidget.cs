/*
 * Shows a count and a fill bar for one reloadable weapon. Input sets the text and the empty flag,
 * then sets the fill fraction, which redraws the colors. Default colors are captured in Start, so
 * they must be read before the first Input call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiReloadingWidget : MonoBehaviour
{
    public Text ReloadingTextTitle;
    public Image ReloadingImageFilled;

    Color ReloadingImageDefaultColor;
    Color ReloadingTextDefaultColor;

    private float _reloadProcent;

    private bool _isEmpty = false;

    void Start()
    {
        if (ReloadingImageFilled != null)
        {
            ReloadingImageDefaultColor = ReloadingImageFilled.color;
        }

        if (ReloadingTextTitle != null)
        {
            ReloadingTextDefaultColor = ReloadingTextTitle.color;
        }
    }

    public float ReloadProcent
    {
        get { return _reloadProcent; }
        set 
        { 
            _reloadProcent = value;
            UpdateReloading();
        }
    }

    void UpdateReloading()
    {
        ReloadingImageFilled.fillAmount = _reloadProcent;
        Color imageColor = ReloadingImageDefaultColor;
        // The red empty color applies only at full reload; below 1 the text color is replaced by
        // the default color at reduced alpha.
        Color textColor = !_isEmpty ? ReloadingTextDefaultColor : Color.red;

        if (_reloadProcent < 1f)
        {
            // The alpha is always 0.3; for example, a fill of 0.5 draws half the bar at 30%
            // opacity.
            float alpha = Mathf.Clamp(0.3f, 0.3f, 1f);
            imageColor = new Color(ReloadingImageDefaultColor.r, ReloadingImageDefaultColor.g, ReloadingImageDefaultColor.b, alpha);
            textColor = new Color(ReloadingTextDefaultColor.r, ReloadingTextDefaultColor.g, ReloadingTextDefaultColor.b, alpha);
        }

        ReloadingImageFilled.color = imageColor;
        ReloadingTextTitle.color = textColor;
    }

    public void Input(string text, float procent, bool empty)
    {
        ReloadingTextTitle.text = text;
        _isEmpty = empty;
        // The empty flag is stored before the fill is set, because the ReloadProcent setter
        // redraws using it.
        ReloadProcent = procent;
    }
}
