/*
 * Holds scene-wide game mode state, reachable through the static instance set in Awake. It keeps a
 * duplicate-free list of Targetable objects for lookup and bulk actions, and reads the round type
 * and tournament flag from the Photon room's custom properties. It also returns a team index based
 * on per-team player counts, pauses mission rounds and hands out random respawn points.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("Black Bird/Systems/GameMode")]
public class GameMode : Photon.MonoBehaviour
{
    public const int                BB_DEATHMATCH               = 1;
    public const int                BB_TEAMDEATHMATCH           = 2;
    public const int                BB_MISSION                  = 3;
    public const int                BB_MENU                     = 4;

    public static GameMode          instance;
    public List<Targetable>         Targets                     = new List<Targetable>();
    public Transform[]              RespawnPoint;

    public bool                     InGame                      = false;
    public Player                   GlobalPlayer                = null;
    public GameObject               ExitMessage                 = null;
    private int                     BB_PauseGame                = 0;

    public RoundType                DefaulMode                  = RoundType.BB_TEAMDEATHMATCH;


    /// <summary>
    /// Linear search that returns the first target whose game object matches, or null.
    /// </summary>
    public Targetable FindTargetByGameObject(GameObject target)
    {
        foreach (Targetable item in Targets)
        {
            if (item.gameObject == target)
            {
                return item;
            }
        }

        return null;
    }

    public void AddTarget(Targetable target)
    {
        bool found  = Targets.Any(t => t == target);

        if (found)
        {
            return;
        }

        Targets.Add(target);
    }

    public void RemoveTarget(Targetable target)
    {
        Targets.Remove(target);
    }

    public void Awake()
    {
        instance                = this;
    }

    public System.Collections.IEnumerator PerformActionOnAllTargetable(System.Action<Targetable> action)
    {
        // Iterates a copy, so the action may add or remove targets; the whole loop finishes before
        // the coroutine's only yield.
        foreach (Targetable target in Targets.ToList())
        {
            action(target);
        }
        yield return null;
    }

	// Use this for initialization
	void Start () 
    {
      
	}

	// Update is called once per frame
	void Update () 
    {

	}

    public void InGameMode(bool mode)
    {
        InGame      = mode;
    }
    
    public bool GetInGameMode()
    {
        return InGame;
    }

    public int GetCurrentMode()
    {
        // Returns 0 with no room or no "prop" key; other values are compared against the BB_
        // constants above.
        if (PhotonNetwork.room == null)
        {
            return 0;
        }

        if (!PhotonNetwork.room.customProperties.ContainsKey("prop"))
        {
            return 0;
        }

        return (int)PhotonNetwork.room.customProperties["prop"];
    }

    public int GetBestTeam()
    {
        if (PhotonNetwork.room != null)
        {

            // In a tournament room the scene's TeamHolder decides the team; otherwise, or without
            // a TeamHolder, the team comes from player counts.
            bool tournament = PhotonNetwork.room.customProperties.ContainsKey("tournament") ? true : false;
            TeamHolder team = FindObjectOfType<TeamHolder>();

            if (team != null)
            {
                if (tournament && (bool) PhotonNetwork.room.customProperties["tournament"])
                {
                    Debug.LogError("Team is: " + team.Team);
                    return team.Team;
                }
            }
        }

        int[] teamCounter   = new int[2];

        foreach (PhotonPlayer p in PhotonNetwork.playerList)  
        {
            // Convert.ToInt16 turns a missing team property into 0, so such players count toward
            // team 0.
            teamCounter[ System.Convert.ToInt16(p.customProperties["team"])]      += 1;
        }

        Debug.Log("TEAM CALCULATION #1: " + teamCounter[0].ToString());
        Debug.Log("TEAM CALCULATION #2: " + teamCounter[1].ToString());

        // Team 0 is chosen unless it leads by two or more: counts of 3 and 2 give 0, and counts of
        // 4 and 2 give 1.
        if ((teamCounter[0] - 1) <= teamCounter[1])
        {
            return 0;
        }

        return 1;
    }

    public void BB_Pause(int pause)
    {
        // Only mission rounds outside a cinematic can pause.
        if (GetCurrentMode() != BB_MISSION || BB_Cinematic.instance.InCinematic())
        {
            return;
        }

        BB_PauseGame    = pause;
        // A value of 1 freezes time and audio; any other value resumes both.
        if (BB_PauseGame == 1)
        {
            Time.timeScale                                                                      = 0;
            AudioListener.pause                                                                 = true;
        }
        else
        {
            Time.timeScale                                                                      = 1;
            AudioListener.pause                                                                 = false;
        }

        if (Camera.main.GetComponent<BlurEffect>() != null)
        {
            // Blur follows the pause value, and any nonzero value enables it.
            Camera.main.GetComponent<BlurEffect>().enabled  = System.Convert.ToBoolean(BB_PauseGame);
        }
    }

    public Transform GetRepawnPoint()
    {
        // Returns a random entry, or null when no points are set.
        if (RespawnPoint.Length > 0)
        {
            int index       = UnityEngine.Random.Range(0, RespawnPoint.Length);
            return RespawnPoint[index].transform;
        }

        return null;
    }
}
