/*
 * Runs a survival mission. A dialogue starts three seconds in, and a once-per-second check
 * completes the mission when the player's ship reports a finished landing, which then asks a
 * LeaveBattleBehaviour, if one exists, to leave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionSurvival : MissionBase
{
    protected override void Start()
    {
        base.Start();
        StartCoroutine(Dialog());
        StartCoroutine(Mission());
    }

    private IEnumerator Dialog()
    {
        yield return new WaitForSeconds(3.0f);
        // The integer Random.Range excludes its upper bound, so the key always ends in 1.
        UW_Dialogue.Dialogue("SurvivalDialog" + Random.Range(1, 2), true);
    }

    private IEnumerator Mission()
    {
        bool playerLanded = false;
        // The loop never exits, so MissionCompleted is called on each tick while the landing stays
        // complete.
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (_playerVehShip != null)
            {
                playerLanded = _playerVehShip.GetLandingComplete();
                if (playerLanded)
                {
                    MissionCompleted();
                }
            }
        }
    }
    protected override void MissionCompleted()
    {
        base.MissionCompleted();

        if (_missionCompleted)
        {
            return;
        }

        var leaveBehaviour = FindObjectOfType<LeaveBattleBehaviour>();
        if (leaveBehaviour != null)
        {
            leaveBehaviour.LeaveGame();
        }
    }
}
