/*
 * Each frame, reads the menu state from the MainMenuUiState found at Awake and maps it to a panel
 * ID. It then opens that panel from PanelsList while it closes or keeps the others. A state with
 * no mapped name leaves the ID empty, so that frame changes nothing. The controller's fade flag
 * decides whether opening a panel may fade the screen. After one pass without fade the flag is set
 * back to true, so later state changes fade.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainMenuUiBehaviour : MonoBehaviour {
	/// <summary>
	/// Speed passed to ScreenFade.FadeOut when a panel is opened with fading enabled.
	/// </summary>
	public const float FADEOUTSPEED=1.0f;

	private MainMenuUiPanel _currentPanel;

	//standart panels list
	public List<MainMenuUiPanel> PanelsList;

	private MainMenuUiState _uiStateBehaviour;

	protected void Awake(){
		// Looked up once here; if none is in the scene, UpdateState throws on every frame.
		_uiStateBehaviour=FindObjectOfType<MainMenuUiState>();
	}

	void Update () {
		UpdateState();

	}

	private void UpdateState(){
		if(_uiStateBehaviour==null){
			throw new System.NullReferenceException("MainMenuUiState controller is missed");
		}

		bool isFadeout = _uiStateBehaviour.GetFadeoutChangeState();
		string panelName=string.Empty;

		switch (_uiStateBehaviour.UiState) {
		case MainMenuUiState.UserInterfaceState.Connection:
			panelName = "LoadingMain";	
			break;


		case MainMenuUiState.UserInterfaceState.MainMenu:
			panelName = "MainMenu";
			break;
		case MainMenuUiState.UserInterfaceState.PlayGame:
			panelName = "PlayGame";
			break;
		case MainMenuUiState.UserInterfaceState.Multiplayer:
			panelName = "Multiplayer";
			break;
		case MainMenuUiState.UserInterfaceState.WeaponCustomization:
			panelName = "WeaponCustomization";
			break;
		case MainMenuUiState.UserInterfaceState.WeaponShop:
			panelName = "WeaponShop";
			break;
		case MainMenuUiState.UserInterfaceState.WeaponPreview:
			panelName = "WeaponPreview";
			break;
		case MainMenuUiState.UserInterfaceState.Inventory:
			panelName = "Inventory";
			break;
 		case MainMenuUiState.UserInterfaceState.Settings:
			panelName = "Settings";
			break;
		case MainMenuUiState.UserInterfaceState.Statistics:
			panelName = "Statistics";
			break;
		case MainMenuUiState.UserInterfaceState.PremiumMenu:
			panelName = "PremiumMenu";
			break;
		case MainMenuUiState.UserInterfaceState.PlayerInfo:
			panelName = "PlayerInfo";
			break;

		case MainMenuUiState.UserInterfaceState.DailyReward:
			panelName = "DailyReward";
			break;

		
		case MainMenuUiState.UserInterfaceState.CustomGames:
			panelName="CustomGames";
			break;
		case MainMenuUiState.UserInterfaceState.Packages:
			panelName="Packages";
			break;

		
		}

		// Runs every frame, not only when the state changes; an already shown panel does not fade
		// again because the fade starts only when its GetPanelState() is false.
		OpenPanel(panelName,true,isFadeout);

		if(!isFadeout){
			_uiStateBehaviour.SetFadeoutChangeState(true);
		}


	}

	private void CloseAllPanels(bool force=true){
		foreach(var panel in PanelsList){
			panel.ClosePanel(force);
		}
	}

	/// <summary>
	/// Linear search, so with duplicate IDs the first panel in the list wins; logs an error and
	/// returns null when nothing matches.
	/// </summary>
	public MainMenuUiPanel GetPanelById(string panelId){
		foreach(var panel in PanelsList){
			if(panel.GetPanelId()==panelId){
				return panel;
			}
		}

		Debug.LogError("Cant find ui panel by name: "+panelId);
		return null;
	}

	/// <summary>
	/// Walks every panel once: the target is opened and becomes current, and any other panel is
	/// opened if it is listed in the target's AdditionPanels, else closed. With closeAllOtherPanels
	/// false, every panel takes the else branch, so all are opened and the last in the list becomes
	/// current.
	/// </summary>
	private MainMenuUiPanel OpenPanel(string panelId,bool closeAllOtherPanels=true,bool fadeOut=true,bool force=false){
		
		if(string.IsNullOrEmpty(panelId)){
			return null;
		}
		
		var panelToOpen=GetPanelById(panelId);
		
		// An unknown ID is fatal here, after GetPanelById has already logged it.
		if(panelToOpen==null){
			throw new System.NullReferenceException("Currend panel by ID: "+panelId+" is null");
		}

		foreach(var panel in PanelsList){
			if(panel.GetPanelId()!=panelId && closeAllOtherPanels==true){
				bool isOpenInAdditional=false;

				foreach(var additionalPanelObj in panelToOpen.AdditionPanels){
					// Matched on the GameObject behind the panel's Panel field, not on the panel
					// component itself.
					if(additionalPanelObj.gameObject == panel.Panel.gameObject){
						panel.OpenPanel(force);
						isOpenInAdditional=true;
					}
				}

				if(!isOpenInAdditional){
					panel.ClosePanel(force);
				}

			}else{

				if(fadeOut){

					if(panel.GetPanelState()==false){
						ScreenFade.FadeOut(FADEOUTSPEED);
					}
				}

				panel.OpenPanel(force);
				_currentPanel=panel;
			}

		}

		if(panelToOpen==null){
			Debug.LogError("Cant find ui panel by name: "+panelId);
			return null;
		}

		return panelToOpen;


	}

	public MainMenuUiPanel GetCurrentPanel(){
		return _currentPanel;
	}
	
}
