/*
 * Panel that shows live Photon counts of players online, players inside rooms and open rooms,
 * refreshed every frame. It goes back to the main menu on either the back action or Escape.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiCustomGames : MainMenuUiPanelBase
{
    private MainMenuUiMessageBox _messageBox;
    private MainMenuUiState _uiStateBehaviour;

    public Text OnlineCountLabel;
    public Text OnlineCountInBattleLabel;
    public Text OnlineBattles;
    // Use this for initialization
    private void Awake()
    {
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
        _messageBox = FindObjectOfType<MainMenuUiMessageBox>();
    }


    public override void ReturnBack()
    {
		base.ReturnBack();	
		_uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu, true);
    }

    /// <summary>
    /// Escape runs the base handling, then the same path to the main menu as the back action.
    /// </summary>
    public override void OnTryReturnByEscape()
    {
        base.OnTryReturnByEscape();
        ReturnBack();
        
    }

    public void PrepareCounters()
    {
        // Each label is optional; unassigned labels are skipped.
        if (OnlineCountLabel != null)
        {
            OnlineCountLabel.text = PhotonNetwork.countOfPlayers.ToString();
        }

        if (OnlineCountInBattleLabel != null)
        {
            OnlineCountInBattleLabel.text = PhotonNetwork.countOfPlayersInRooms.ToString();
        }

        if (OnlineBattles != null)
        {
            OnlineBattles.text = PhotonNetwork.countOfRooms.ToString();
        }
    }

    // Update is called once per frame
	void Update ()
	{
	    PrepareCounters();
	}


}
