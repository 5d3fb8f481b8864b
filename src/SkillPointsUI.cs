using UnityEngine;
using UnityEngine.UI;

public class SkillPointsUI : MonoBehaviour {

	public Text SkillPointCountText;
	private SkillSystemPointsCollector _pointsCollector;

	// Use this for initialization
	void Start () {
		// Assumes a points collector exists in the scene; if none is found, Update will throw
		// every frame.
		_pointsCollector=FindObjectOfType<SkillSystemPointsCollector>();
	}
	
	// Update is called once per frame
	void Update () {
		// Refreshed every frame so the label follows any change to the points.
		SkillPointCountText.text=_pointsCollector.SkillPoints.ToString();
	}
}
