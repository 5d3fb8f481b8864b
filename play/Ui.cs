using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Play
{
	/// <summary>Builds the widgets of the scene set-ups, as the engine's editor would lay them out.</summary>
	public static class Ui
	{
		public static GameObject Node(string name, Transform parent, bool active = true)
		{
			var go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}

		public static Text Label(string name, Transform parent, string term)
		{
			var text = Node(name, parent).AddComponent<Text>();
			if (term != null) text.gameObject.AddComponent<Localize>().Term = term;
			return text;
		}

		public static Button Button(string name, Transform parent, string term, UnityAction onClick)
		{
			var button = Node(name, parent).AddComponent<Button>();
			if (term != null) Label("Text", button.transform, term);
			if (onClick != null) button.onClick.AddListener(onClick);
			return button;
		}

		public static Toggle Toggle(string name, Transform parent, ToggleGroup group, bool on)
		{
			var toggle = Node(name, parent).AddComponent<Toggle>();
			toggle.group = group;
			toggle.isOn = on;
			return toggle;
		}

		public static UICheckbox Checkbox(string name, Transform parent, string functionName)
		{
			var box = Node(name, parent).AddComponent<UICheckbox>();
			box.functionName = functionName;
			return box;
		}

		public static UIPopupList Popup(string name, Transform parent, string functionName, params string[] items)
		{
			var popup = Node(name, parent).AddComponent<UIPopupList>();
			popup.functionName = functionName;
			popup.items.AddRange(items);
			popup.textLabel = Node("Label", popup.transform).AddComponent<UILabel>();
			return popup;
		}
	}
}
