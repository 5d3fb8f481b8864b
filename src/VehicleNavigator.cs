/*
 * Points this object each fixed step at a goal: the current mission objective's location when a
 * mission is set, otherwise the first GameMode target that is not its own target. Activate shows
 * or hides the object's meshes and turns their colliders on or off.
 */
using UnityEngine;

public class VehicleNavigator : MonoBehaviour {
    //target in mode
    public Targetable target;
    public BB_Mission Mission;
    //target in mission
    public GameObject g;
    public bool isActivated = true;


    void FixedUpdate() {
        // Runs when there is a mission, or otherwise only in game modes up to team deathmatch.
        if (Mission != null || GameMode.instance.GetCurrentMode() <= (int)RoundType.BB_TEAMDEATHMATCH)
        {
            if (isActivated)
            {
                // A mission takes priority, and its objective location may leave g null, which
                // skips the turn.
                if (Mission != null)
                {
                    g = Mission.GetCurrentObjective().GetObjectiveLocation();
                }
                else
                {
                    // If every target equals the own target, g keeps its previous value.
                    foreach (Targetable t in GameMode.instance.Targets)
                    {
                        if (target != t)
                        {
                            g = t.gameObject;
                            break;
                        }
                    }
                }
                if (g != null)
                {
                    this.transform.LookAt(g.transform);
                }
            }
        }
    }

    public void Activate(bool state)
    {
        isActivated = state;
        // GetComponentsInChildren includes this object's own transform, and colliders are toggled
        // only on objects that also have a MeshRenderer.
        Transform[] ChildTr = this.GetComponentsInChildren<Transform>();
        foreach (Transform ch in ChildTr)
        {
            if (ch.GetComponent<MeshRenderer>() != null)
            {
                ch.renderer.enabled = state;
                if (ch.collider != null)
                {
                    ch.collider.enabled = state;
                }
            }
        }
    }

    /// <summary>
    /// Delete
    /// </summary>
    public void DeleteSelf()
    {
        Destroy(this.gameObject);
    }
    public GameObject GetTarget()
    {
        return g;
    }
}
