/*
 * Drives the observer HUD. Each frame it reads the player that ObserverKillCameraBehaviour is
 * following and shows that player's name, team and death state. It also sums FRAG_SCORE per team
 * over GameMode targets. The team totals are published to the Photon room properties "teamA" and
 * "teamB", which UiTournament reads, so this component hides UiTournament while it runs. Buttons
 * cycle the followed player, move that player to the other team after a confirmation box, and
 * toggle the local vehicle's fire block.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class UiObserver : MonoBehaviour
{
    public Text _playerNameText;
    public Text _team;
    public Text _teamA;
    public Text _TeamB;
    public Text _block;

    private ObserverKillCameraBehaviour _killCamera;
    private UiTournament _uiTournament;

    private int _teamAScores = 0;
    private int _teamBScores = 0;

    private int _teamAScoresLast = 0;
    private int _teamBScoresLast = 0;

    /// <summary>
    /// The setter writes to the room properties only when the value changes, so repeated equal
    /// assignments from Update cause no network traffic.
    /// </summary>
    int TeamAScores
    {
        get { return _teamAScores; }
        set
        {
            if (_teamAScores != value)
            {
                _teamAScores = value;
                if (!PhotonNetwork.room.customProperties.ContainsKey("teamA"))
                {
                    PhotonNetwork.room.customProperties.Add("teamA", _teamAScores);
                }
                else
                {
                    PhotonNetwork.room.customProperties["teamA"] = _teamAScores;
                }

                PhotonNetwork.room.SetCustomProperties(PhotonNetwork.room.customProperties);
            }
        }
    }

    int TeamBScores
    {
        get { return _teamBScores; }
        set
        {
            if (_teamBScores != value)
            {
                _teamBScores = value;
                if (!PhotonNetwork.room.customProperties.ContainsKey("teamB"))
                {
                    PhotonNetwork.room.customProperties.Add("teamB", _teamBScores);
                }
                else
                {
                    PhotonNetwork.room.customProperties["teamB"] = _teamBScores;
                }

                PhotonNetwork.room.SetCustomProperties(PhotonNetwork.room.customProperties);
            }
        }
    }

    /// <summary>
    /// Any change in either direction resets CameraBright to full brightness and zero damage tint;
    /// setting the same value does nothing.
    /// </summary>
    public bool IsDead
    {
        get
        {
            return _isDead;
        }
        set
        {
            bool changed = _isDead != value;
            _isDead = value;

            if (changed && CameraBright.instance != null)
            {
                CameraBright.instance.BB_SetBright(1f, 0f, 150f);
                CameraBright.instance.BB_SetDamageMin(0f);
            }
        }
    }

    private bool _isDead = false;

    void Start()
    {
        _killCamera = FindObjectOfType<ObserverKillCameraBehaviour>();
        _uiTournament = FindObjectOfType<UiTournament>();
        // Fire is blocked as soon as the observer HUD starts, and the label is refreshed to match.
        BlockFire();
        UdpateBlockButton();
    }

    void Update()
    {
        // UiTournament would show the same room totals, so it is kept hidden for as long as this
        // HUD is active.
        if (_uiTournament != null)
        {
            _uiTournament.gameObject.SetActive(false);
        }

        // Both player and vehicle come from the same kill-camera target, so either both are null
        // or both refer to one player.
        PhotonPlayer player = _killCamera._currentPlayerTarger != null ? _killCamera._currentPlayerTarger.photonView.owner : null;

        VehShip vehicle = _killCamera._currentPlayerTarger;
        if (vehicle != null)
        {
            IsDead = vehicle.Vehicle_GetDeathStatus();
        }

        string pName = player != null ? player.name : string.Empty;
        _playerNameText.text = pName;
        
        string alphaTeamText = "<color=green>Team Alpha</color>";
        string bravoTeamText = "<color=red>Team Bravo</color>";
        // A player without a "team" property, or with team 0, is shown as Alpha; any non-zero team
        // value is shown as Bravo.
        string team = alphaTeamText;
        if (player != null && player.customProperties.ContainsKey("team"))
        {
            int currentTeam = (int)player.customProperties["team"];
            if (currentTeam != 0)
            {
                team = bravoTeamText;
            }
        }

        _team.text = team;

        // These are fresh sums for this frame; a target is counted only if its owner has
        // FRAG_SCORE, and a target with FRAG_SCORE but no "team" adds to neither team.
        int _currentScoreA = 0;
        int _currentScoreB = 0;
        foreach (Targetable target in GameMode.instance.Targets)
        {
            VehShip targetVehicle = target.GetVehicle();
            if (targetVehicle == null)
            {
                continue;
            }

            // The local player's own vehicle, and one whose owner has left, are left out of both
            // team sums.
            if (targetVehicle._isGlobalPlayer || targetVehicle.photonView.owner == null)
            {
                continue;
            }

            Hashtable hashTable = targetVehicle.photonView.owner.customProperties;

            if (!hashTable.ContainsKey(CustomProperties.FRAG_SCORE.ToString()))
            {
                continue;
            }

            int score = (int)hashTable[CustomProperties.FRAG_SCORE.ToString()];
            if (hashTable.ContainsKey("team"))
            {
                if ((int)hashTable["team"] == 0)
                {
                    _currentScoreA += score;
                }
                else
                {
                    _currentScoreB += score;
                }
            }
        }

        // Published totals never follow a drop in the live sum; while below them they only gain 1
        // when the sum rises since last frame. Example: stored 5, last sum 2, sum 3 gives 6; a sum
        // of 7 then sets 7.
        if (_currentScoreA < _teamAScores)
        {
            if (_currentScoreA > _teamAScoresLast)
            {
                TeamAScores += 1;
            }
        }
        else
        {
            TeamAScores = _currentScoreA;
        }

        if (_currentScoreB < _teamBScores)
        {
            if (_currentScoreB > _teamBScoresLast)
            {
                TeamBScores += 1;
            }
        }
        else
        {
            TeamBScores = _currentScoreB;
        }

        // The previous-frame sums are kept so the next frame can tell whether the live sum rose.
        _teamAScoresLast = _currentScoreA;
        _teamBScoresLast = _currentScoreB;

        _teamA.text = alphaTeamText + " " + TeamAScores.ToString(CultureInfo.InvariantCulture);
        _TeamB.text = bravoTeamText + " " + TeamBScores.ToString(CultureInfo.InvariantCulture);
    }

    public void NextPlayer()
    {
        _killCamera.NextPlayerTarget();
    }

    public void PrevPlayer()
    {
        _killCamera.NextPlayerTarget(-1);
    }

    public void ChangeToOtherTeam()
    {
        var messageBox = FindObjectOfType<MainMenuUiMessageBox>();
        if (messageBox != null)
        {
            // OnChoose runs only if the user confirms in the message box; without a message box in
            // the scene nothing happens.
            messageBox.ShowMessageBox(I2.Loc.ScriptLocalization.Get("WARNING"), "Перекинуть этого игрока в противоположную команду?", MainMenuUiMessageBoxType.MessageChoose, OnChoose, null);
        }
    }

    public void OnChoose()
    {
        PhotonPlayer player = _killCamera._currentPlayerTarger != null ? _killCamera._currentPlayerTarger.photonView.owner : null;
        VehShip vehicle = _killCamera._currentPlayerTarger;
        if (vehicle != null)
        {
            // Team values 0 and 1 swap through 1 - team; this reads the owner's "team" property,
            // so it expects it to be set.
            vehicle.ChangeTeam((1 - (int)player.customProperties["team"]));
        }
    }

    public void BlockFire()
    {
       VehShip vehicle = GameMode.instance.GlobalPlayer.Vehicle;
       // Unlike ChangeBlock, this only ever turns the block on and leaves an already blocked
       // vehicle as it is.
       if (!vehicle.IsBlockedFire())
       {
           vehicle.BlockFire();
       }
       UdpateBlockButton();
    }

    public void ChangeBlock()
    {
        // Toggles the local player's fire block and refreshes the label so it shows the new state.
        VehShip vehicle = GameMode.instance.GlobalPlayer.Vehicle;
        if (!vehicle.IsBlockedFire())
        {
            vehicle.BlockFire();
        }
        else
        {
            vehicle.UnBlockFire();
        }

        UdpateBlockButton();
    }

    private void UdpateBlockButton()
    {
        VehShip vehicle = GameMode.instance.GlobalPlayer.Vehicle;
        if (vehicle.IsBlockedFire())
        {
            _block.text = "БЛОК ОРУЖИЯ: " + "<color=green>ВКЛЮЧЕН</color>";
        }
        else
        {
            _block.text = "БЛОК ОРУЖИЯ: " + "<color=red>ВЫКЛЮЧЕН</color>";
        }
    }
}
