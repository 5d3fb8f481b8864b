using UnityEngine;

/// <summary>
/// Base of the panels that go back on Escape. LateUpdate runs after MainMenuUiExitFromMessageBox has seen the key, so
/// one press goes back one step only.
/// </summary>
public class MainMenuUiPanelBase : MonoBehaviour {

	protected void LateUpdate(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			OnTryReturnByEscape();
		}
	}

	public virtual void ReturnBack(){
	}

	public virtual void OnTryReturnByEscape(){
	}
}
