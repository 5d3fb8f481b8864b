/*
 * Base component for breakable objects. A damage level from 0 to 1 is set through SetDistruction,
 * and it drives two lists of parts. An effect entry whose threshold has been reached has its
 * effect spawned and parented here, and an entry above the damage loses any effect it holds, so
 * lowering the damage removes effects again. A physical entry at or past its threshold is detached
 * once, given its preset torque and push plus this body's velocity, and then flagged. Unity
 * lifecycle callbacks forward to virtual hooks that subclasses override.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat;


public abstract class BB_Distruction_Base : MonoBehaviour {

    /// <summary>
    /// The current damage, kept in 0..1 by SetDistruction. Entries compare their threshold with
    /// &lt;=, so a threshold of 0.5 triggers at exactly 0.5.
    /// </summary>
    public float distruct_damage;

    /// <summary>
    /// Serialized entries. Null elements are skipped in both loops.
    /// </summary>
    public BB_Distruction_Sfx[] SfxList;
    public BB_Distruction_Physical[] PxList;

    void Awake()
    {
        Distruction_Awake();
    }
    void Start()
    {
        Distruction_Start();
    }

    void FixedUpdate()
    {
        Distruction_Update();
    }
    void OnDestroy()
    {
        Distruction_Stop();
    }

    /// <summary>
    /// Destroys only this component. The GameObject and any spawned effects remain.
    /// </summary>
    void Free()
    {
        Destroy(this);
    }

    /// <summary>
    /// Effects are updated first, then the optional random explosion, then physical chunks. Each
    /// call runs over every entry again.
    /// </summary>
    void DistructionDetailed(bool explode = false )
    {
        if (SfxList.Length != 0)
        {	
	        for (int sfxIndex = 0; sfxIndex < SfxList.Length; sfxIndex++)
	        {
	            BB_Distruction_Sfx s = SfxList[sfxIndex];
	            if (s == null)
	            {
	                continue;
	            }
	            // The threshold is reached. Effects spawn only while no instance is held, so
	            // repeated calls at the same damage find one recorded and skip this block.
	            if (s.GetCritical() <= distruct_damage)
	            {
	                if (s.GetDistructionSfx() == null)
	                {
	                    if (s.GetDistructionSfxReference() != null)
	                    {
	                        GameObject sfx = Instantiate(s.GetDistructionSfxReference(), s.GetDistructionSfxTransform().position, s.GetDistructionSfxTransform().rotation) as GameObject;
	                        sfx.transform.parent = this.transform;
	                        // Recording the instance lets the branch below destroy it if the
	                        // damage later falls under this entry's threshold.
	                        s.SetDistructionSfx(sfx);
	                    }

	                    if (s.GetDistructionSfxBrokeReference() != null)
	                    {
	                        // This one-off instance is not recorded, so it is never removed by the
	                        // branch below.
	                        GameObject sfx = Instantiate(s.GetDistructionSfxBrokeReference(), s.GetDistructionSfxTransform().position, s.GetDistructionSfxTransform().rotation) as GameObject;
	                        sfx.transform.parent = this.transform;
	                    }
	                }
	            }
	            else if(s.GetDistructionSfx() != null)
	            {
	                // The damage is below the threshold, for example 0.3 against 0.5. The held
	                // effect is destroyed and cleared, so it can spawn again if the damage rises.
	                Destroy(s.GetDistructionSfx());
	                s.SetDistructionSfx(null);
	            }
	        }
		}

        // The random explosion picks one of the SfxList entries, so an empty list has none.
        if(explode && SfxList.Length != 0)
        {
            Distruction_GenerateRandomExplosion();
        }

        if (PxList.Length == 0)
        {
            return;
        }

        for (int pxIndex = 0; pxIndex < PxList.Length; pxIndex++)
        {
            BB_Distruction_Physical p = PxList[pxIndex];
            if (p == null)
            {
                continue;
            }
            if (p.GetCritical() <= distruct_damage)
            {

                // A false status means the chunk has not fallen yet. Setting it true below stops
                // it from being released twice.
                if (p.GetStatus() == false)
                {
                    if (p.GetDistructionSfxBrokeReference() != null)
                    {
                        // Not parented, so this effect stays in the world at the chunk's position.
                        GameObject sfx = Instantiate(p.GetDistructionSfxBrokeReference(), p.GetDistructionSfxTransform().position, p.GetDistructionSfxTransform().rotation) as GameObject;
                    }
                    p.FallPart();
                    p.SetStatus(true);

                    // The chunk must already be non-kinematic for this force to act. It uses this
                    // object's Rigidbody, which must exist.
                    p.CopyForces(this.rigidbody);

				}
			} 
		}

    }



    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
    /// Length-1. A null pick spawns nothing.
    /// </summary>
    void Distruction_GenerateRandomExplosion()
    {
        BB_Distruction_Sfx s = SfxList[UnityEngine.Random.Range(0, SfxList.Length)];

        if (s != null)
        {
            if (s.GetDistructionSfxBrokeReference() != null)
            {
                GameObject sfx = Instantiate(s.GetDistructionSfxBrokeReference(), s.GetDistructionSfxTransform().position, s.GetDistructionSfxTransform().rotation) as GameObject;
                sfx.transform.parent = this.transform;
            }
        }
    }

    /// <summary>
    /// The input is clamped before evaluation. For example, 1.4 is stored as 1 and -0.2 as 0, and
    /// then every entry is re-checked.
    /// </summary>
    public void SetDistruction(float cfc, bool explode = false)
    {
        distruct_damage = Mathf.Clamp(cfc, 0, 1);
        DistructionDetailed(explode);
    }

    public float GetDistruction()
    {
        return distruct_damage;
    }


    /// <summary>
    /// These empty hooks are called from Awake, Start, FixedUpdate and OnDestroy, so the update
    /// hook runs at the physics rate.
    /// </summary>
    public virtual void Distruction_Awake()
    {

    }

    public virtual void Distruction_Start()
    {

    }

    public virtual void Distruction_Update()
    {

    }

    public virtual void Distruction_Stop()
    {

    }
}
