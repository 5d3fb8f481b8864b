/*
 * Drives engine-streak visuals each physics step from a power value that combines the set force,
 * the frame time and the current stage. It scales every Fx object and pushes particle start speed
 * and colour up from their captured defaults. Outside code feeds it through SetForces,
 * SetEngineRoll and ChangeStage. ChangeStage also spawns a stage prefab at each Fx position, and
 * UseOverheavy does the same with its own prefab. Other methods remove the Fx objects, their lens
 * flare children or the distortion objects, and in the main menu the particles are switched off
 * and no stage prefabs spawn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("Black Bird/FX/Engine Streak")]
public class EffectStreak : MonoBehaviour
{
    public GameObject[]             Fx;
    public GameObject[]             Distort;
    public List<ParticleSystem>     EngineParticles;
    public GameObject               _FxStage;
    public GameObject OverheadvyEngineSfx;

    public float                    _force = 1;

    private float                   _vehicleForce;
    private int                     curStag = 0;
    public bool useScale            = true;
    public bool useParticleSpeed    = true;
    public bool useEngineRoll       = false;
    private float engineRollX;
    private float engineRollY;
    public bool _useOverheavy       = true;

    public bool _useColorControl    = true;
    private Color _defaultColor     = new Color(1.0f, 1.0f, 1.0f);
    private float _defaultParticleSpeed;

    /// <summary>
    /// Defaults come from the first listed particle system only and are then applied to every
    /// system in FixedUpdate; with an empty list, speed stays 0 and colour stays white.
    /// </summary>
    private void Start ()
    {
        PrepareForHangar();

        if (EngineParticles.Count > 0)
        {
            ParticleSystem ps = EngineParticles.First();
            _defaultParticleSpeed = ps.startSpeed;
            _defaultColor = ps.startColor;
        }
    }

    void PrepareForHangar()
    {
        if (Utilities.IsMainMenu())
        {
            DisableAllEffects();
        }
    }

    void DisableAllEffects()
    {
        foreach (ParticleSystem ps in EngineParticles)
        {
            ps.gameObject.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        // Worked example: with _force 1 and a 0.02 s step (Time.deltaTime returns the fixed step
        // here) the first term is 0.5; at stage 3 power is 0.5 + 2 = 2.5.
        float power     = _force * 25 * Time.deltaTime + ( curStag / 1.50f);

        foreach (GameObject go in Fx)
        {

            if (go != null)
            {
                if (useScale)
                {
                    // Z stretches 1.4 times X and Y: power 0.5 with _vehicleForce 2 gives scale
                    // (1, 1, 1.4), and a zero vehicle force collapses the streak to nothing.
                    go.transform.localScale = new Vector3(power * _vehicleForce * 1.0f, power * _vehicleForce * 1.0f,
                                                              power * 1.4f * _vehicleForce);
                }

                if (useEngineRoll)
                {
                    go.transform.localRotation = Quaternion.Euler(new Vector3(engineRollX, engineRollY, 0));
                }

                if (EngineParticles != null && EngineParticles.Count > 0)
                {
                    foreach (ParticleSystem s in EngineParticles)
                    {
                        if (s == null)
                        {
                            continue;
                        }

                        // Speed grows by a third of power over the default: a default of 10 at
                        // power 0.5 gives about 11.67.
                        s.startSpeed = _defaultParticleSpeed + _defaultParticleSpeed * (power / 3);

                        if (_useColorControl)
                        {
                            s.startColor = _defaultColor * (power * 1.0f);
                        }

                    }
                }
            }
        }
    }

    public void SetEngineRoll(float x,float y)
    {
        engineRollX = x;
        engineRollY = y;
    }

    public void ChangeStage(int stage, bool useParent = true)
    {
        if (stage != curStag)
        {
            // The stage is stored before the early returns, so power in FixedUpdate follows the
            // new stage even when no prefab is spawned.
            curStag         = stage;

            if (_FxStage == null)
            {
                return;
            }

            if (Utilities.IsMainMenu())
            {
                return;
            }

            foreach (GameObject go in Fx)
            {
                GameObject newFx    = Instantiate(_FxStage, go.transform.position, go.transform.rotation) as GameObject;
                if (useParent)
                {
                    newFx.transform.parent = transform;
                }
            }
        }
    }

    public void UseOverheavy()
    {
        if (!_useOverheavy)
        {
            return;
        }

        foreach (GameObject go in Fx)
        {
            GameObject newFx = Instantiate(OverheadvyEngineSfx, go.transform.position, go.transform.rotation) as GameObject;
            newFx.transform.parent = transform;
        }
    }

    public void SetSereakActive(bool state)
    {
        foreach (GameObject go in Fx)
        {
            go.SetActive(state);
        }
    }

    public void DestroyFx()
    {
        foreach (GameObject go in Fx)
        {
            Destroy(go);
        }

        DestroyDistots();
    }

    public void DestroyLens()
    {
        foreach (GameObject go in Fx)
        {
            for(int i = 0; i < go.transform.childCount; i++)
            {
                LensFlare found = go.transform.GetChild(i).GetComponent<LensFlare>();
                if (found != null)
                {
                    Destroy(found.gameObject);
                }
            }
        }

        DestroyDistots();
    }

    public void DestroyDistots()
    {
        foreach(GameObject go in Distort)
        {
            Destroy(go);
        }
    }

    public void SetForces(float force = 0.0f)
    {
        _vehicleForce   = force;
    }
}
