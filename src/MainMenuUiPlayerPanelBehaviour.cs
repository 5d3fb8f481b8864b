using UnityEngine;

/// <summary>
/// The hangar's player panel. Its play button goes on to the game choice only when every equipped item is owned and
/// the tank is full; otherwise the customizer shows why and offers the fix.
/// </summary>
public class MainMenuUiPlayerPanelBehaviour : MonoBehaviour
{
	private MainMenuUiState _uiState;

	private void Awake()
	{
		_uiState = FindObjectOfType<MainMenuUiState>();
	}

	public void PlayGame()
	{
		BB_Customizer customizer = BB_Customizer.instance;
		if(customizer != null)
		{
			if(!customizer.CheckPlayerInventory()) return;
			if(!customizer.CheckPlayerAircraft()) return;
		}

		if(_uiState == null) _uiState = FindObjectOfType<MainMenuUiState>();
		if(_uiState == null)
		{
			Debug.LogError("No menu state to open the game choice");
			return;
		}
		_uiState.ChangeState(MainMenuUiState.UserInterfaceState.PlayGame, true);
	}
}
