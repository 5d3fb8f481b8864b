using UnityEngine;

public class MainMenuUiPremiumMenuBehaviour : MainMenuUiPanelBase {

	private MainMenuUiState _uiStateBehaviour;

	private void Awake(){
		_uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
	}

	public override void ReturnBack(){
		base.ReturnBack();
		// Passing true sets the state's fade-out flag for this return to the main menu.
		_uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu, true);
	}

	public override void OnTryReturnByEscape(){
		base.OnTryReturnByEscape();
		ReturnBack();
	}
}
