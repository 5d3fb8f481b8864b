/*
 * Serializable settings for one breakable chunk. It holds a GameObject with a Rigidbody that is
 * released once damage reaches distr_CriticalState, plus an optional effect prefab spawned at the
 * chunk. distr_status records whether the chunk has already fallen.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class BB_Distruction_Physical  {

    public GameObject distr_Chunk;
    public GameObject distr_SfxBroke;
    public Vector3 distr_RigidForce;
    public Vector3 distr_RigidPush;
    public float distr_CriticalState = 0.5f;
    /// <summary>
    /// Not serialized, so it starts false on each load.
    /// </summary>
    bool distr_status;

    public GameObject GetDistructionChunk()
    {
        return distr_Chunk;
    }

    /// <summary>
    /// Kinematic mode is turned off and the parent cleared first, so the torque and the push in the
    /// chunk's local axes act on a free body.
    /// </summary>
    public void FallPart()
    {
        distr_Chunk.rigidbody.isKinematic = false;
        distr_Chunk.transform.parent = null;
        distr_Chunk.rigidbody.AddTorque(distr_RigidForce);
        distr_Chunk.rigidbody.AddRelativeForce(distr_RigidPush);
    }

    /// <summary>
    /// The reference body's velocity vector is applied as a force, so the chunk keeps roughly the
    /// motion of the object it left.
    /// </summary>
    public void CopyForces(Rigidbody reference)
    {
        distr_Chunk.rigidbody.rigidbody.AddForce(reference.velocity);
    }

    public void SetStatus(bool state)
    {
        distr_status = state;
    }

    public Transform GetDistructionSfxTransform()
    {
        return distr_Chunk.transform;
    }

    public GameObject GetDistructionSfxBrokeReference()
    {
        return distr_SfxBroke;
    }

    public bool GetStatus()
    {
        return distr_status;

    }

    public float GetCritical()
    {
        return distr_CriticalState;
    }
}
