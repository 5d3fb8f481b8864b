/*
 * Fills one scoreboard row each frame from a Photon player's custom properties: rank, points,
 * frags and deaths, plus the nickname and colors that depend on whether the player is local.
 * Nothing is updated until Data is assigned, and the row hides itself when the player's "observer"
 * property is true.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ScoreUiTableElement : MonoBehaviour {

    public Color currentPlayerColor;
    public Color otherPlayersColor;
    public Image rankImage;
    public Text rankText;
    public Text nicknameTextField;
    public Text pointsScoreTextField;
    public Text fragScoreTextField;
    public Text deathScoreTextField;
    public Image rowBackground;

    public PhotonPlayer Data { get; set; }

    void Update() {
        if(Data != null) {
            int rank = GetScore(CustomProperties.PLAYER_RANK.ToString());

            if(BB_PlayerInfo.instance != null) {
                // The rank also picks the icon sprite. The icon object is hidden when no sprite
                // comes back.
                Sprite sp = BB_PlayerInfo.instance.GetRankIconSprite(rank);
                rankImage.sprite = sp;
                rankImage.gameObject.SetActive(sp != null);
            }

            rankText.text = rank.ToString();

            pointsScoreTextField.text = GetScore(CustomProperties.POINTS_SCORE.ToString()).ToString();
            fragScoreTextField.text = GetScore(CustomProperties.FRAG_SCORE.ToString()).ToString();
            deathScoreTextField.text = GetScore(CustomProperties.DEATH_SCORE.ToString()).ToString();

            nicknameTextField.text = Data.name;
            // The local player's row gets currentPlayerColor as its background and other rows get
            // otherPlayersColor.
            rowBackground.color = (!Data.isLocal ? this.otherPlayersColor : currentPlayerColor);
            float f = 1f;
            // The text takes the color opposite to its background, so the local row's text uses
            // otherPlayersColor. Multiplying by f = 1 leaves the color unchanged.
            Color color = ((!Data.isLocal ? currentPlayerColor : otherPlayersColor) * f);
            this.pointsScoreTextField.color = color;
            this.nicknameTextField.color = color;
            this.fragScoreTextField.color = color;
            this.deathScoreTextField.color = color;

            bool isObserver = Data.customProperties.Contains("observer");
            if(isObserver) {
                bool enable = (bool)Data.customProperties["observer"];
                // An inactive object stops receiving Update, so once hidden, this row can only be
                // shown again by other code.
                this.gameObject.SetActive(!enable);
            }
        }
    }

    /// <summary>
    /// Returns the int stored under the given key. When the key is missing, it logs an error and
    /// returns 0. The cast throws if the stored value is not a boxed int.
    /// </summary>
    private int GetScore(string propertyName) {
        System.Collections.Hashtable p = Data.customProperties;
        if(p.ContainsKey(propertyName)) {
            return (int)p[propertyName];
        }

        Debug.LogError("NOT CONTAIN PROPERTY: " + propertyName);
        return 0;
    }

}
