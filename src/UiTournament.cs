/*
 * Shows the team scores stored in the Photon room properties "teamA" and "teamB", re-read every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTournament : MonoBehaviour
{
    public Text _teamA;
    public Text _teamB;

    void Update()
    {
        int scoreA = 0;
        int scoreB = 0;

        // Without a room, or while a key is missing, that team shows 0.
        if (PhotonNetwork.room != null)
        {
            if (PhotonNetwork.room.customProperties.ContainsKey("teamA"))
            {
                 scoreA = (int)PhotonNetwork.room.customProperties["teamA"];
            }

            if (PhotonNetwork.room.customProperties.ContainsKey("teamB"))
            {
                 scoreB = (int)PhotonNetwork.room.customProperties["teamB"];
            }
        }



        _teamA.text = "TEAM ALPHA - " + "<color=white>" + scoreA + " </color>";
        _teamB.text = "TEAM BRAVO - " + "<color=white>" + scoreB + " </color>";
    }
}
