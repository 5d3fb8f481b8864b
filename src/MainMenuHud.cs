using UnityEngine;

public class MainMenuHud : MonoBehaviour
{
	public static MainMenuHud instance;

	/// <summary>
	/// Shown when the game server does not answer.
	/// </summary>
	public GameObject phpDownWindow;

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void PhpDown()
	{
		Debug.LogError("MainMenuHud: game server is down");
		if (phpDownWindow != null)
			phpDownWindow.SetActive(true);
	}
}
