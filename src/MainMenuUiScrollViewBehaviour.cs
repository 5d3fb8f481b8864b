using UnityEngine;

/// <summary>
/// Base of the menu lists that build their entries from the game's items; GenerateScrollView rebuilds them.
/// </summary>
public class MainMenuUiScrollViewBehaviour : MonoBehaviour
{
	public virtual void GenerateScrollView()
	{
	}
}
