/*
 * Daily reward panel whose reset button exists only in the editor. OnEnable shows it there and
 * hides it elsewhere, and Update hides it again in builds if anything re-enables it. Back and
 * Escape both go to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiDialyRewardBehaviour : MainMenuUiPanelBase
{
    private MainMenuUiState _uiStateBehaviour;
	public Button ResetButton;

    private void Awake()
    {
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
    }

	private void OnEnable()
	{
		if(ResetButton != null)
		{
			ResetButton.gameObject.SetActive(Application.isEditor);
		}
	}

	void Update () 
	{
		if(Application.isEditor || ResetButton == null) return;
		if(ResetButton.gameObject.activeSelf)
		{
			ResetButton.gameObject.SetActive(false);
		}
	}

    public override void ReturnBack()
    {
		base.ReturnBack();	
		_uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu, true);
    }

    public override void OnTryReturnByEscape()
    {
        base.OnTryReturnByEscape();
        ReturnBack();
    }
}
