/*
 * Drives an Animator's "Highlight" bool from a boolean state, and pushes it to the animator only
 * when the state changes.
 */
using UnityEngine;

/// <summary>
/// Animated highlighter UI image.
/// </summary>
public class HighlighterUi : MonoBehaviour {

	public bool _stateAsDefault;
	public Animator _animator;

	bool _state;

	public bool State{
		get{
			return _state;
		}
		set{
			if(_state == value) return;

			_state = value;

			SetHighLight(_state);
		}
	}

	void Start()
	{
		// State starts false, so a false default makes the setter below return early; this direct
		// call makes the animator match the default either way.
		SetHighLight(_stateAsDefault);

		State = _stateAsDefault;
	}

	void SetHighLight(bool state)
	{
		if (_animator == null)
			return;
		
		_animator.SetBool ("Highlight", state);
	}
}
