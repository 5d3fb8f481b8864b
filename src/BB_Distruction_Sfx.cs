/*
 * Serializable effect slot. It holds a persistent effect prefab, a one-off broken prefab, the
 * transform both spawn at, and a damage threshold. distr_sfx holds the live instance made from
 * distr_Sfx so the owner can destroy it later.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class BB_Distruction_Sfx {

    public GameObject distr_Sfx;
    public GameObject distr_SfxBroke;
    public Transform distr_Position;
    public float distr_CriticalState = 0.5f; 
    bool distr_status;
    /// <summary>
    /// The runtime instance, which is not serialized. Null means none has been spawned.
    /// </summary>
    GameObject distr_sfx;


    public Transform GetDistructionSfxTransform()
    {
        return distr_Position;
    }

    public GameObject GetDistructionSfxBrokeReference()
    {
        return distr_SfxBroke;
    }

    public GameObject GetDistructionSfxReference()
    {
        return distr_Sfx;
    }

    public void SetDistructionSfx(GameObject sfx)
    {
        distr_sfx = sfx;
    }

    public GameObject GetDistructionSfx()
    {
        return distr_sfx;
    }

    public void SetStatus(bool state)
    {
        distr_status = state;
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
