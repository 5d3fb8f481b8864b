using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A characteristic bar: the value fills the slider up to its maxValue and shows as a number; a highlighted bar
/// takes the highlight colour.
/// </summary>
public class UiSlider : MonoBehaviour
{
	public Slider _slider;
	public Text _valueText;
	public Graphic _fill;

	public Color _normalColor = Color.white;
	public Color _highlightColor = Color.green;
	public bool _highlight;

	private float _value;

	public float Value
	{
		get { return _value; }
		set
		{
			_value = value;
			Refresh();
		}
	}

	private void LateUpdate()
	{
		Refresh();
	}

	private void Refresh()
	{
		if(_slider != null)
		{
			_slider.value = _value;
		}
		if(_valueText != null)
		{
			_valueText.text = Mathf.RoundToInt(_value).ToString();
		}
		if(_fill != null)
		{
			_fill.color = _highlight ? _highlightColor : _normalColor;
		}
	}
}
