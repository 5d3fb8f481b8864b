/*
 * Drives an animator layer from a flag: setting Folding stores it and sets layer 6's weight to 1
 * or 0, and the main menu starts folded.
 */
using UnityEngine;

public class AircraftFoldingWings : MonoBehaviour {
	[Header("Animations")]
	public Animator AnimController;
	private bool _folding;

	public bool Folding
	{
		set { 
			_folding = value; 
			OnFoldingStateChanged(_folding);
		}
		get {
			return _folding;
		}
	}

	void Start () {
		if(Utilities.IsMainMenu())
		{
			Folding = true;
		}
	}

	void OnFoldingStateChanged(bool value)
	{
		if(AnimController == null) return;
		AnimController.SetLayerWeight(6, value == false ? 0 : 1);
	}
}
