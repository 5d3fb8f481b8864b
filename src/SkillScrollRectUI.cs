using UnityEngine;

/// <summary>
/// Carries no logic; it only marks scroll areas listed by SkillUIBehaviour.
/// </summary>
public class SkillScrollRectUI : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
