// Stand-in for uGUI (UnityEngine.UI), UnityEngine.Events, UnityEngine.EventSystems and RectTransform.
// Widgets keep their state; a Button or Toggle reacts to a pointer click as the real ones do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The size comes from sizeDelta alone. In Unity, anchors that are apart add the parent's
		/// span, so this matches only while anchorMin equals anchorMax.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
		internal void CopyFrom(RectTransform o) { sizeDelta = o.sizeDelta; anchorMin = o.anchorMin; anchorMax = o.anchorMax; pivot = o.pivot; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public int clickCount { get; set; } = 1;
	}
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
		public virtual void Select() { }
		public bool IsInteractable() { return interactable; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public Graphic graphic { get; set; }
		ToggleGroup _group;
		bool _isOn;

		public ToggleGroup group
		{
			get { return _group; }
			set
			{
				if (_group != null) _group.toggles.Remove(this);
				_group = value;
				if (_group != null && !_group.toggles.Contains(this)) _group.toggles.Add(this);
				if (_group != null && _isOn) _group.NotifyToggleOn(this);
			}
		}

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn == value) return;
				if (!value && _group != null && !_group.allowSwitchOff && _group.toggles.Count(t => t.isOn) == 1) return;
				_isOn = value;
				if (_isOn && _group != null) _group.NotifyToggleOn(this);
				// The check mark's GameObject is switched on or off here, while Unity fades the
				// graphic's alpha and keeps it active.
				if (graphic != null) graphic.gameObject.SetActive(_isOn);
				onValueChanged.Invoke(_isOn);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable) isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();
		public bool allowSwitchOff { get; set; }
		internal void NotifyToggleOn(Toggle on)
		{
			bool allow = allowSwitchOff;
			allowSwitchOff = true;
			foreach (var t in toggles.ToArray()) if (t != on) t.isOn = false;
			allowSwitchOff = allow;
		}
		public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
		public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
		public void SetAllTogglesOff()
		{
			bool allow = allowSwitchOff;
			allowSwitchOff = true;
			foreach (var t in toggles.ToArray()) t.isOn = false;
			allowSwitchOff = allow;
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public int characterLimit { get; set; }
		public bool isFocused { get; set; }
		string _text = "";
		public string text
		{
			get { return _text; }
			set
			{
				var v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == _text) return;
				_text = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }
		float _value;
		public float value
		{
			get { return _value; }
			set
			{
				var v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == _value) return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue { get { return Mathf.InverseLerp(minValue, maxValue, _value); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
		public float size { get; set; } = 0.2f;
		float _value;
		public float value { get { return _value; } set { var v = Mathf.Clamp01(value); if (v == _value) return; _value = v; onValueChanged.Invoke(v); } }
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
		public Scrollbar verticalScrollbar { get; set; }
		public Scrollbar horizontalScrollbar { get; set; }
		/// <summary>
		/// Setting these only stores the number. Unity moves the content and updates the
		/// scrollbars.
		/// </summary>
		public float verticalNormalizedPosition { get; set; }
		public float horizontalNormalizedPosition { get; set; }
	}
}
