/*
 * Shows one player's name and frag score, colouring the name by team.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLogLine : MonoBehaviour
{
    public Text PlayerName;
    public Text PlayerScores;

    /// <summary>
    /// Write-only, and a null player is ignored. The score defaults to "0" when FRAG_SCORE is
    /// absent, giving "- 0". Team 0 is green and any other team red; without a team key the colour
    /// is left unchanged.
    /// </summary>
    public PhotonPlayer Player
    {
        set
        {
            var photonPlayer = value;
            if (photonPlayer == null) return;

            this.PlayerName.text = photonPlayer.name;
            string scores = "0";

            if (photonPlayer.customProperties.ContainsKey(CustomProperties.FRAG_SCORE.ToString()))
            {
                object fragScore = photonPlayer.customProperties[CustomProperties.FRAG_SCORE.ToString()];
                scores = fragScore.ToString();
            }

            if (photonPlayer.customProperties.ContainsKey("team"))
            {
                int team = (int)photonPlayer.customProperties["team"];
                if (team == 0)
                {
                    this.PlayerName.color = Color.green;
                }
                else
                {
                    this.PlayerName.color = Color.red;
                }
            }

            PlayerScores.text = "- " + scores;
        }
    }
}
