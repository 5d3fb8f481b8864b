using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A selector with a left and a right arrow that steps through its choices, wrapping at both ends, and shows
/// the chosen one's text.
/// </summary>
public class ArrowButton : MonoBehaviour
{
	public Button	PrevButton;
	public Button	NextButton;
	public Text		Label;

	public List<ArrowButtonContent>		Content			= new List<ArrowButtonContent>();
	public Action<ArrowButtonContent>	OnContenChanged;

	private int _selectedIndex = -1;

	void Awake()
	{
		if (PrevButton != null)
		{
			PrevButton.onClick.AddListener(SelectPrev);
		}

		if (NextButton != null)
		{
			NextButton.onClick.AddListener(SelectNext);
		}
	}

	public void SelectFirst()
	{
		Select(0);
	}

	public void SelectLast()
	{
		Select(Content.Count - 1);
	}

	public void SelectNext()
	{
		if (Content.Count == 0)
		{
			return;
		}

		Select((_selectedIndex + 1) % Content.Count);
	}

	public void SelectPrev()
	{
		if (Content.Count == 0)
		{
			return;
		}

		Select((_selectedIndex - 1 + Content.Count) % Content.Count);
	}

	/// <summary>
	/// The chosen content, or null when there is nothing to choose.
	/// </summary>
	public ArrowButtonContent GetSelectedContent()
	{
		if (_selectedIndex < 0 || _selectedIndex >= Content.Count)
		{
			return null;
		}

		return Content[_selectedIndex];
	}

	private void Select(int index)
	{
		if (index < 0 || index >= Content.Count)
		{
			_selectedIndex = -1;
			if (Label != null)
			{
				Label.text = string.Empty;
			}
			return;
		}

		_selectedIndex = index;
		ArrowButtonContent content = Content[index];

		if (Label != null)
		{
			Label.text = string.IsNullOrEmpty(content.DisplayName) ? content.Name : content.DisplayName;
		}

		if (OnContenChanged != null)
		{
			OnContenChanged(content);
		}
	}
}
