/*
 * Concrete distruction component with empty start and update hooks, so the base damage and part
 * logic runs unchanged.
 */
using UnityEngine;


[AddComponentMenu("Black Bird/Ability/IK")]
public class Distruction_Aircraft : BB_Distruction_Base
{

    public override void Distruction_Start()
    {
        
    }

    public override void Distruction_Update()
    {
    }
}
