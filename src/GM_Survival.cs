/*
 * Runs a survival round: after a delay and a per-second countdown shown in the UI, it spawns waves
 * of enemies whenever the target list is empty. Wave n spawns min(n, 8) enemies, each picked at
 * random among those whose power equals min(n, highest listed power). Spawned enemies go into
 * _targets, which a background coroutine prunes of destroyed objects every two seconds; that
 * pruning is what lets the list reach zero and start the next wave. The component removes itself
 * when the scene's mode is not survival, and it also plays occasional dialogue lines and records
 * kills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class SurvivalEnemies
{
    public GameObject EnemyGameObject;
    /// <summary>
    /// Power an enemy must match exactly to be chosen for a wave.
    /// </summary>
    public int EnemyPower = 1;
}

public class GameModeSurvival : GameModeBase
{
    public const int                    ENEMIES_MAXIMUM                     = 8;

    private StatisticTracker            _statTracker;
    private GameMode                    _gameMode;
    private UiGameMode                  _gameModeUi;

    [Header("Enemy list")]
    public List<SurvivalEnemies>        Enemies;
    private int                         _wave                               = 0;
    private int                         _gameTick                           = 0;
    private bool                        _waveStarted                        = false;
    private int                         possiblePower                       = 0;
    private int                         _maximumPower                       = 0;
    private bool                        _gameIsStarted                      = false;

  
    [Header("Targets")]
    public List<GameObject>             _targets                            = new List<GameObject>();

    public int                       _preStartDelay                         = 2;
    public int                          _startDelay                         = 5;

    void Awake()
    {
        _statTracker                    = FindObjectOfType<StatisticTracker>();
        _gameModeUi                     = FindObjectOfType<UiGameMode>();
        _gameMode                       = GetComponent<GameMode>();

        // The component is removed so no survival logic stays on the object in other round types.
        if (_gameMode.DefaulMode        != RoundType.BB_SURVIVAL)
        {
            DeleteMe();
            return;
        }
    }

    public override void OnPlayerLaunchMissile()
    {
        base.OnPlayerLaunchMissile();

        // Integer Random.Range excludes its upper bound, so the suffix is always 1; the line then
        // plays only about 15% of the time and never when it is already queued.
        string phraseID         = "MissileLaunch" + UnityEngine.Random.Range(1, 2);
        float percent           = UnityEngine.Random.Range(0.0f, 1.0f);

        if (percent < 0.85f)
        {
            return;
        }

        if (UW_Dialogue.HaveInStack(phraseID))
        {
            return;
        }

        UW_Dialogue.Dialogue(phraseID, true);

    }

    public override void OnPlayerDestroyTarget()
    {
        base.OnPlayerDestroyTarget();

        string phraseID         = "TargetDestroy" + UnityEngine.Random.Range(1, 2);
        float percent           = UnityEngine.Random.Range(0.0f, 1.0f);

        // Passes on about 40% of calls.
        if (percent < 0.6f)
        {
            return;
        }

        if (UW_Dialogue.HaveInStack(phraseID))
        {
            return;
        }

        UW_Dialogue.Dialogue(phraseID, true);
    }

    protected override void Start()
    {
        base.Start();

        // The highest power found caps each wave's requested power; with an empty list it stays 0.
        int maximumEnemiesPower     = 0;

        foreach (SurvivalEnemies A in Enemies)
        {
            if (A.EnemyPower        > maximumEnemiesPower)
            {
                maximumEnemiesPower = A.EnemyPower;
            }
        }

        _maximumPower               = maximumEnemiesPower;

        StartCoroutine(ManageTargetStack());
        StartCoroutine(StartGameRoute());
    }

    IEnumerator StartGameRoute()
    {
        yield return new WaitForSeconds(_preStartDelay);


        // Each second the UI gets the tick index from 0 up to _startDelay - 1, and waves can begin
        // only after OnGameStarted.
        for (int i = 0; i < _startDelay; i++)
        {
            yield return new WaitForSeconds(1.0f);
            OnGameStartTick(i, _startDelay);
        }

        OnGameStarted();
    }

    void OnGameStartTick(int tick, int timeMax)
    {
        _gameModeUi.OnGameStartTick(tick, timeMax);
    }

    void OnGameStarted()
    {
        _gameIsStarted      = true;
    }

    /**
     * manage target stack
     * */ 
    IEnumerator ManageTargetStack()
    {
        while (true)
        {
            yield return new WaitForSeconds(2.0f);

            List<GameObject> list   = _targets.Where(item => item != null).ToList();
            _targets                = list;
        }
    }

    protected override void Update()
    {
        base.Update();

        if (!_gameIsStarted)
        {
            return;
        }

        // StartCoroutine runs StartNewWave up to its first yield at once, so the first enemy is
        // already in _targets before the next Update and the wave does not start twice.
        if (_targets.Count == 0 && !_waveStarted)
        {
            StartCoroutine(StartNewWave());
        }
    }

    /// <summary>
    /// Only exact power matches qualify, and the method returns null when no enemy has that power.
    /// </summary>
    private SurvivalEnemies GetEnemyNearWavePower(int possiblePower)
    {
        List<SurvivalEnemies> a     = new List<SurvivalEnemies>();
        SurvivalEnemies chosedEnemy = null;

        foreach (SurvivalEnemies r in Enemies)
        {
            if (r == null)
            {
                continue;
            }

            if (r.EnemyPower == possiblePower)
            {
                a.Add(r);
            }
        }

        if (a.Count > 0)
        {
            chosedEnemy = a[UnityEngine.Random.Range(0, a.Count)]; 
        }

        return chosedEnemy;
    }

    void OnWaveStarted(int newWave)
    {
        _gameModeUi.OnWaveStarted(newWave);
    }

    IEnumerator StartNewWave()
    {
        if (_waveStarted)
        {
            yield break;
        }

        _wave++;
        // Example: wave 3 with a highest power of 2 spawns three enemies of power 2, while wave 10
        // spawns eight.
        possiblePower       = Mathf.Clamp(_wave, 0, _maximumPower);

        OnWaveStarted(_wave);

        for(int i = 0; i < Mathf.Clamp(_wave, 0, ENEMIES_MAXIMUM); i++)
        {
            SurvivalEnemies enemyInfo       = GetEnemyNearWavePower(possiblePower);
            GameObject enemy                = Instantiate(enemyInfo.EnemyGameObject.gameObject) as GameObject;
            AritifitialInteligence ai       = enemy.GetComponent<AritifitialInteligence>();

            if (ai != null)
            {
                SpawnPoint point            = null;

                // The exact type comparison means subclasses of these AI types get no spawn point
                // and reach the exception below.
                if (ai.GetType() == typeof(BoatAritifitialInteligence))
                {
                BoatAritifitialInteligence boatAI   = ai.GetComponent<BoatAritifitialInteligence>();
                // The agent is disabled while the spawn point moves the boat, then re-enabled and
                // resumed afterwards.
                boatAI.GetNavmeshAgent().enabled    = false;
                    point                           = SpawnPointSystem.Instance.GetRespawnPoint(SpawnPointType.WATER);
                }
                else if (ai.GetType() == typeof(AircraftAritifitialInteligence))
                {
                    AircraftAritifitialInteligence aiPlane      = ai.GetComponent<AircraftAritifitialInteligence>();
                    aiPlane.SetupVehicle();
                    point                                       = SpawnPointSystem.Instance.GetRespawnPoint(SpawnPointType.AIR);
                }



                if (point != null)
                {
                    point.AttachObject(ai.transform);
                }
                else 
                {
                    // Throwing ends the coroutine, so the rest of this wave's enemies are not
                    // spawned.
                    throw new System.NullReferenceException("Spawn point is not founded for! " + ai.name);
                }

                /**
                 * Start engine if this battleship
                 * */ 
                if (ai.GetType() == typeof(BoatAritifitialInteligence))
                {
                    BoatAritifitialInteligence boatAI   = ai.GetComponent<BoatAritifitialInteligence>();
                    boatAI.GetNavmeshAgent().enabled    = true;
                    boatAI.GetNavmeshAgent().Resume();
                }

            }

            _targets.Add(enemy);
            // Spawns one enemy per frame.
            yield return false;
        }

        _waveStarted    = false;
    }

    public override void OnKIllObject()
    {
        base.OnKIllObject();


        if (_statTracker != null)
        {
            // Each kill reported in this mode adds one to the Survival statistic.
            _statTracker.AddStatisticValue("Survival", 1);
        }
    }

    
}
