/*
 * Stores the scene's size and its height error value, and exposes them through getters for other
 * code to read.
 */
using UnityEngine;

public class SceneBehaviour : MonoBehaviour
{
	public float SceneHeightError = 120f;

	//Scene sizes
	[Header("Scene sizes")] public Vector3 SceneSizes = new Vector3(1000, 200, 1000);
	public float GetSceneHeightError()
	{
		return SceneHeightError;
	}
	
	public Vector3 GetSceneSizes()
	{
		return SceneSizes;
	}
}
