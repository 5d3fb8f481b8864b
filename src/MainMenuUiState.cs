using UnityEngine;

/// <summary>
/// The main menu's current state; MainMenuUiBehaviour opens the panel of that state.
/// </summary>
public class MainMenuUiState : MonoBehaviour {

	public enum UserInterfaceState {
		Connection,
		MainMenu,
		PlayGame,
		Multiplayer,
		WeaponCustomization,
		WeaponShop,
		WeaponPreview,
		Inventory,
		Settings,
		Statistics,
		PremiumMenu,
		PlayerInfo,
		DailyReward,
		CustomGames,
		Packages
	}

	/// <summary>
	/// Serialized, so the starting state can be set in the Inspector.
	/// </summary>
	[SerializeField]
	private UserInterfaceState _uiState = UserInterfaceState.MainMenu;
	private bool _fadeoutChangeState = true;

	public UserInterfaceState UiState {
		get { return _uiState; }
	}

	public void ChangeState(UserInterfaceState state, bool fadeout = false){
		_uiState = state;
		// Every change overwrites the fade-out flag, so leaving fadeout out clears it, although
		// the field starts true.
		_fadeoutChangeState = fadeout;
	}

	public bool GetFadeoutChangeState(){
		return _fadeoutChangeState;
	}

	public void SetFadeoutChangeState(bool fadeout){
		_fadeoutChangeState = fadeout;
	}
}
