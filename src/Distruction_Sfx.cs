/*
 * Concrete subclass of BB_Distruction_Sfx_Base with empty start and update hooks, so only the base
 * damage-status logic runs.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Ability/IK")]
public class Distruction_Sfx : BB_Distruction_Sfx_Base
{

    public override void DistructionSfx_Start()
    {

    }


    public override void DistructionSfx_Update()
    {       
    }
}
