/*
 * Ends a mission on request. LeaveGame starts a coroutine that waits briefly, reads whether the
 * local player's ship is dead, and plays a win or lose effect on the HUD controller found in
 * Start. After a further wait it asks the bBPhotonGame object to end the game.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class LeaveBattleBehaviour : MonoBehaviour
{
    private HudSystemController _hudSystem;

    private void Start()
    {
        _hudSystem = FindObjectOfType<HudSystemController>();
    }

    public void LeaveGame()
    {
        StartCoroutine(ExitFromMission());
    }

    private IEnumerator ExitFromMission()
    {
        // The short wait lets the frame that called LeaveGame finish before the outcome is read.
        yield return new WaitForSeconds(0.3f);

        VehShip playerSelfVehicle = null;

        if (GameMode.instance != null)
        {
            playerSelfVehicle = GameMode.instance.GlobalPlayer.GetComponent<VehShip>();
        }

        var arePlayerDead = playerSelfVehicle.Vehicle_GetDeathStatus();
        
        var roundType = Utilities.GetRounType();
        var playerIsWin = true;

        // In survival and mission rounds a dead player loses; in any other round type the result
        // stays a win.
        switch (roundType)
        {
            case RoundType.BB_SURVIVAL:
                {
                    if (arePlayerDead)
                        playerIsWin = false;
                    break;
                }

            case RoundType.BB_MISSION:
                {
                    if (arePlayerDead)
                        playerIsWin = false;
                    break;
                }

        }

        if (_hudSystem != null)
        {
            _hudSystem.PlayWinEffect(playerIsWin ? MissionStatus.Victory : MissionStatus.Lose);
        }

        // Leaves three seconds for the win or lose effect to play before the game ends.
        yield return new WaitForSeconds(3.0f);
        var loader = FindObjectOfType<bBPhotonGame>();
        loader.EndGame();
    }
}
