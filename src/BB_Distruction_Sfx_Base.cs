/*
 * Base component for a damage-driven effect. SetDistruction stores the value and sets the status
 * flag true while the damage is at or below critical_dmg. Lifecycle callbacks forward to virtual
 * hooks. Awake allocates the flag array, so it must run before SetDistruction.
 */
using UnityEngine;

public  abstract class BB_Distruction_Sfx_Base : MonoBehaviour{

    public float critical_dmg;
    bool[] distr_status;
    float distruct_damage;

    void Awake()
    {
        distr_status = new bool [2];
        DistructionSfx_Awake();
    }
    void Start()
    {
        DistructionSfx_Start();
    }

    void FixedUpdate()
    {
        DistructionSfx_Update();
    }
    void OnDestroy()
    {
        DistructionSfx_Stop();
    }

    void Free()
    {
        Destroy(this);
    }

    public void SetDistruction(float cfc)
    {
        distruct_damage = cfc;

        // For example, with critical 0.5, a damage of 0.5 gives true and 0.6 gives false. This is
        // the opposite direction from the part thresholds.
        if (distruct_damage <= critical_dmg)
        {
            distr_status[0] = true;
        }
        else
        {
            distr_status[0] = false;
        }

        // After this check both flags always match; index 1 keeps the status just computed.
        if (distr_status[0] != distr_status[1])
        {
            distr_status[1] = distr_status[0];
        }
    }

    public virtual void DistructionSfx_Awake()
    {

    }

    public virtual void DistructionSfx_Start()
    {

    }

    public virtual void DistructionSfx_Update()
    {

    }

    public virtual void DistructionSfx_Stop()
    {

    }

   
}
