/*
 * Opens the premium menu on a chosen tab. Each public method starts a coroutine that switches
 * MainMenuUiState to PremiumMenu and waits for the end of two frames. The coroutine then finds the
 * "PremiumMenu" panel through MainMenuUiBehaviour and opens tab 0 (OpenGCPacks) or tab 1
 * (OpenCCPacks) on its TabPanel.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using I2.Loc;


public class MainMenuUiTransfer : MonoBehaviour {

  public void OpenGCPacks() {
      StartCoroutine(OpenGCPackEnumerator());
  }

  public void OpenCCPacks() {
      StartCoroutine(OpenCCPackEnumerator());
  }

  private IEnumerator OpenGCPackEnumerator() {
	    MainMenuUiState state = FindObjectOfType<MainMenuUiState>();
	    state.ChangeState(MainMenuUiState.UserInterfaceState.PremiumMenu, true);
		// The panel lookups run only after these two waits; moving them earlier would query the
		// panel in the same frame as the state change.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		MainMenuUiBehaviour uiBehaviour = FindObjectOfType<MainMenuUiBehaviour>();
	    MainMenuUiPanel powerUpMenu = uiBehaviour.GetPanelById ("PremiumMenu");
	    MainMenuUiPremiumMenuBehaviour powerUpMenuBehaviour =
	      powerUpMenu.Panel.gameObject.GetComponent<MainMenuUiPremiumMenuBehaviour> ();

		CaltaTix.Legion.UI.TabPanel localTabPanel = powerUpMenuBehaviour.GetComponent<CaltaTix.Legion.UI.TabPanel>();

		localTabPanel.OpenCustomTab (0);
	}

  private IEnumerator OpenCCPackEnumerator() {
	    MainMenuUiState state = FindObjectOfType<MainMenuUiState>();
	    state.ChangeState(MainMenuUiState.UserInterfaceState.PremiumMenu, true);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		MainMenuUiBehaviour uiBehaviour = FindObjectOfType<MainMenuUiBehaviour>();
	    MainMenuUiPanel powerUpMenu = uiBehaviour.GetPanelById ("PremiumMenu");
	    MainMenuUiPremiumMenuBehaviour powerUpMenuBehaviour =
	      powerUpMenu.Panel.gameObject.GetComponent<MainMenuUiPremiumMenuBehaviour> ();

		CaltaTix.Legion.UI.TabPanel localTabPanel = powerUpMenuBehaviour.GetComponent<CaltaTix.Legion.UI.TabPanel>();

		localTabPanel.OpenCustomTab (1);
	}
  }
