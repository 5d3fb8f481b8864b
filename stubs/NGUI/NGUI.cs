// Stand-in for NGUI's widgets (labels, buttons, checkboxes, popup lists, inputs, panels, grids, scroll bars, sprites).
// They keep their state and send NGUI's messages: OnClick to the clicked object, and a checkbox's or popup list's
// functionName to its eventReceiver when its value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	/// <summary>
	/// Empty in this stub; in NGUI this flags the widget so its panel rebuilds its geometry.
	/// </summary>
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}
public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool startsChecked;
	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Awake() { mChecked = startsChecked; }
	void OnClick() { if (enabled) isChecked = !isChecked; }
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public UILabel textLabel;
	string mSelectedItem = "";

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (textLabel != null) textLabel.text = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int maxChars;
	public bool selected;
	string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
			if (label != null) label.text = mText;
		}
	}
}

public class UIPanel : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public float cellHeight = 200f;
	public bool sorted;
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }
	/// <summary>
	/// This stub always stacks children in one column down the y axis; NGUI's UIGrid lays them out
	/// by its arrangement, horizontal by default.
	/// </summary>
	public void Reposition()
	{
		var children = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) children.Add(t);
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++) children[i].localPosition = new Vector3(0f, -i * cellHeight, 0f);
	}
}

public class UITable : UIGrid { }

public class UIScrollBar : MonoBehaviour
{
	float mScroll;
	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
	public float barSize = 1f;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}
