using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One panel of the main menu: its root object and the panels that stay open beside it.
/// </summary>
[System.Serializable]
public class MainMenuUiPanel {

	public string PanelId;
	public GameObject Panel;
	public bool MainPanel;
	public List<GameObject> AdditionPanels;

	public string GetPanelId(){
		return PanelId;
	}

	public bool IsMainPanel(){
		return MainPanel;
	}

	public bool GetPanelState(){
		return Panel.activeSelf;
	}

	public void OpenPanel(bool force=false){
		if(force || !Panel.activeSelf){
			Panel.SetActive(true);
		}
	}

	public void ClosePanel(bool force=false){
		if(force || Panel.activeSelf){
			Panel.SetActive(false);
		}
	}
}
