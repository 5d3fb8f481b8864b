/*
 * Scripts a tutorial as one coroutine. The player starts docked on the _skat mothership, flies the
 * _way1 waypoints, destroys the training warships, and then lands back. Each stage adds a task,
 * shows a tutorial page and waits on a condition before the next stage begins. Start hides the
 * warships until the second stage, OnPlayerStarted docks the player, and pausing the application
 * ends the mission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MissionTraining : MissionBase
{
    public Mothership _skat;
    public Transform _skatLandingPoint;
    public NavigationPointWay _way1;
    public NavigationPointWay _returnWay;
    public UiTurotial _tutrorial;
    public List<BoatAritifitialInteligence> _trainingWarship = new List<BoatAritifitialInteligence>();

    private bool _wayReached;
    protected override void Start()
    {

        BB_LodoutData loadout = FindObjectOfType<BB_LodoutData>();
        Destroy(loadout.gameObject);
        foreach (BoatAritifitialInteligence ship in this._trainingWarship)
        {
            if (ship != null)
            {
                ship.gameObject.SetActive(false);
            }
        }
        // The warships are deactivated before base.Start and stay inactive until the destroy task
        // begins.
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
    IEnumerator Mission()
    {
        _tutrorial.gameObject.SetActive(true);
        _way1.HideAllWaypoints();
        // Finishing the last waypoint sets _wayReached, which ends the wait for the first task.
        _way1.OnAllPathReachedEvent = OnWayReachedEvent;
        _returnWay.HideAllWaypoints();
        while (true)
        {
            // Polls once per frame until the player is ready; the whole sequence then runs once,
            // and break ends the coroutine.
            if (PlayerIsReady())
            {
                Debug.Log("Start mission");

                // The mothership's speeds are saved before they are zeroed and restored after the
                // first wait, so it holds still and level during the opening.
                float skatSpeedOrient = _skat._orientSpeed;
                float skatSpeedForward = _skat._forwardSpeed;
                _skat._orientSpeed = 0;
                _skat._forwardSpeed = 0;
                _skat._dontChangeAltitude = true;
                yield return new WaitForSeconds(3.0f);
                _tutrorial.EnableTutorial(0);
                // The ship was docked by OnPlayerStarted, so the sequence waits here until
                // GetLandingProcess reports false.
                while (_playerVehShip.GetLandingProcess())
                {
                    yield return null;
                }
                FireableObjects playerDamage = _playerVehShip.GetComponent<FireableObjects>();
                // Nothing shown resets this, so the player stays invincible for the rest of the
                // tutorial.
                playerDamage.Invincible = true;
                MissionTask task1 = AddTask("Task1", "Move to NAV-POINTS");
                _way1.Initialization();
                _skat._orientSpeed = skatSpeedOrient;
                _skat._forwardSpeed = skatSpeedForward;
                _skat._dontChangeAltitude = false;
                _playerVehShip.SetLandingTimeBlock(false);
                yield return new WaitForSeconds(3.0f);
                _tutrorial.EnableTutorial(1, true);
                Debug.LogError("On landing up");
                while (_wayReached == false)
                {
                    yield return null;
                }
                ChangeTaskStatus(task1, MissionStatusType.COMPLETED);
                Debug.LogError("Reached");
                MissionTask task2 = AddTask("Task2", "Destroy all enemy ships");
                foreach (BoatAritifitialInteligence ship in this._trainingWarship)
                {
                    if (ship != null)
                    {
                        ship.gameObject.SetActive(true);
                    }
                }
                yield return new WaitForSeconds(3.0f);
                _tutrorial.EnableTutorial(2, true);
                bool noShip = false;
                // A destroyed Unity object compares equal to null, so this loop ends only when
                // every listed warship has been destroyed; deactivating one does not count.
                while (!noShip)
                {
                    noShip = true;
                    foreach (BoatAritifitialInteligence ship in this._trainingWarship)
                    {
                        if (ship != null)
                        {
                            noShip = false;
                        }
                    }
                    if (!noShip)
                    {
                        yield return null;
                    }
                }

                ChangeTaskStatus(task2, MissionStatusType.COMPLETED);
                Debug.LogError("All killed");
                _playerVehShip.UnlockLandingBlock();
                _returnWay.Initialization();
                MissionTask task3 = AddTask("Task3", "Land your aircraft on flying fortress");
                // The final task completes on the first frame that GetLandingProcess returns true.
                while (!_playerVehShip.GetLandingProcess())
                {
                    yield return null;
                }
                ChangeTaskStatus(task3, MissionStatusType.COMPLETED);
                Debug.LogError("Mission complete");
                _returnWay.HideAllWaypoints();
                yield return new WaitForSeconds(3.0f);
                MissionCompleted();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Pausing the application, for example when it is sent to the background, counts as completing
    /// the mission.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            MissionCompleted();
    }

    protected override void OnPlayerStarted(VehShip playerShip)
    {
        base.OnPlayerStarted(playerShip);
        Debug.Log("On Player Started");
        LandingPlayer();
    }


    private void LandingPlayer()
    {

        _playerVehShip.FastLandingToMothership(_skat, _skatLandingPoint, true);
    }
}
