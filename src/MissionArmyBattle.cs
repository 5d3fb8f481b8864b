/*
 * Scripted battle mission run as one coroutine. It waits for the player, holds the mothership
 * still while the player lands on it, then restores its motion. Next it adds a task to kill every
 * AI outside the player's team and, once that is done, a task to land again, then ends the
 * mission. Pausing the application also ends it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionArmyBattle : MissionBase
{
    public Mothership _skat;
    public Transform _skatLandingPoint;

    public NavigationPointWay _way1;
    public NavigationPointWay _returnWay;
    private bool _wayReached;

    private List<AritifitialInteligence> _allObjects = new List<AritifitialInteligence>();

    protected override void Start()
    {
        // Snapshot taken once at Start, so AI spawned later is never checked by the kill loop.
        var all = FindObjectsOfType<AritifitialInteligence>();
        _allObjects = all.ToList();

        base.Start();
        StartCoroutine(Mission());
    }

    protected override void Update()
    {
        base.Update();
    }


    public void OnWayReachedEvent()
    {
        _wayReached = true;
    }

    private IEnumerator Mission()
    {
        _way1.HideAllWaypoints();
        // This way's completion sets _wayReached through OnWayReachedEvent.
        _way1.OnAllPathReachedEvent = OnWayReachedEvent;
        _returnWay.HideAllWaypoints();

        while (!PlayerIsReady())
        {
            yield return null;
        }

        Debug.Log("Start mission");

        // Speeds are saved so they can be restored exactly after the landing wait.
        var skatSpeedOrient = _skat._orientSpeed;
        var skatSpeedHorizont = _skat._forwardSpeed;
        _skat._orientSpeed = 0;
        _skat._forwardSpeed = 0;
        _skat._dontChangeAltitude = true;

        yield return new WaitForSeconds(3f);

        // Blocks until the landing started in OnPlayerStarted has finished.
        while (_playerVehShip.GetLandingProcess())
            yield return null;

        _way1.Initialization();
        _skat._orientSpeed = skatSpeedOrient;
        _skat._forwardSpeed = skatSpeedHorizont;
        _skat._dontChangeAltitude = false;

        _playerVehShip.SetLandingTimeBlock(false);

        yield return new WaitForSeconds(3f);

        #region Mission from scratch

        Debug.LogError("On landing up");

        var task1 = AddTask("Task2", "Help your ally army");

        yield return new WaitForSeconds(3f);

        _wayReached = false;

        bool allKilled = true;

        yield return new WaitForSeconds(3f);

        // Polled once per frame. Destroyed units compare equal to null and are skipped, so the
        // loop ends once every remaining tracked AI is on the player's team.
        while (true)
        {
            allKilled = true;
            
            foreach (var ai in _allObjects)
            {
                if (ai != null && ai.GetComponent<ArtifitialIntelegenceTeam>().GetTeam() !=
                    _playerVehShip.Pilot.Plyer_GetTeam())
                {
                    allKilled = false;
                }
            }

            if (allKilled) break;

            yield return null;
        }

        ChangeTaskStatus(task1, MissionStatusType.COMPLETED);
        
        Debug.LogError("All killed");
        _playerVehShip.UnlockLandingBlock();

        _returnWay.Initialization();
        
        var task2 = AddTask("Task3", "Land your aircraft on flying fortress");

        // Waits until the player begins landing on the mothership, which counts as finishing the
        // second task.
        while (!_playerVehShip.GetLandingProcess())
            yield return null;

        ChangeTaskStatus(task2, MissionStatusType.COMPLETED);

        Debug.LogError("Mission complete");

        _returnWay.HideAllWaypoints();
        
        yield return new WaitForSeconds(3f);

        MissionCompleted();

        #endregion
    }


    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // MissionCompleted ignores repeat calls, so pausing after the mission has ended does
            // nothing more.
            MissionCompleted();
        }
    }

    protected override void OnPlayerStarted(VehShip playerShip)
    {
        base.OnPlayerStarted(playerShip);
        Debug.Log("On Player Started");
        LandingPlayer();
    }

    private void LandingPlayer()
    {
        // The player is placed straight onto the mothership's landing point as soon as it spawns.
        _playerVehShip.FastLandingToMothership(_skat, _skatLandingPoint, true);
    }
}
