/*
 * Colors a tab's background and label, swapping the two configured colors when the tab is
 * inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomTab : MonoBehaviour
{
    public Image _background;
    public Text _text;

    private bool _active;

    public Color TextColor = Color.black;
    public Color BackgroundColor = Color.white;

    public bool Active
    {
        get { return _active; }

        set
        {
            _active = value;
            OnActiveChanged();
        }
    }

    /// <summary>
    /// Runs on every Active set, even when the value is unchanged. The inactive state uses the
    /// reversed color pair.
    /// </summary>
    public void OnActiveChanged()
    {
        _background.color = _active ? BackgroundColor : TextColor;
        _text.color = _active ? TextColor : BackgroundColor;
    }

    

}
