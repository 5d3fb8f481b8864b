/*
 * Drives a ground vehicle on top of the base AI. Start passes each turret's Targetable to
 * AddInIgroneTargetList. While the unit is alive, each Update after the base update hands the
 * shared target list to the turrets and starts or stops engine particles by whether the unit
 * moves. UpdateControl turns the current assignment into a NavMesh destination. Found targets are
 * filtered by death, control and team before AddTarget, a target change issues an attack order,
 * and on death the turrets die before the object is destroyed.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class GroundUnitArtifitialIntelegence : AritifitialInteligence
{
    /// <summary>
    /// Own team, compared with the team of each found player or AI; it must be assigned before
    /// targets are found, since GetTeam is called on it directly.
    /// </summary>
    public ArtifitialIntelegenceTeam _teamHolder;

    [Header("Turret list, need to be signed")]
    public List<TurretAritifitialInteligence> _turretList = new List<TurretAritifitialInteligence>();

    [Header("Engine particles")]
	public List<ParticleSystem>               _engineParticleSystems;

    protected override void Start()
    {
        base.Start();

        Setup();
    }

    private void Setup()
    {
        foreach (var turret in _turretList)
        {
            if (turret != null)
            {
                AddInIgroneTargetList(turret.GetComponent<Targetable>());
            }
        }
    }

	protected override void Update()
	{
		base.Update();

		if (_isDead)
		{
			return;
		}

        UpdateTurrets();
		UpdateEngine();
	}

	private void UpdateEngine()
	{
		if (_engineParticleSystems == null || _engineParticleSystems.Count == 0)
		{
			return;
		}

		// DEFAULT movement counts as moving at all times; NAVMESH counts only while the agent is
		// enabled and its speed is above zero, and any other movement type leaves this false so
		// running particles stop.
		var isMoveable = false;
		switch (_movementType)
		{
			case AritifitialInteligenceMovementType.DEFAULT:
				isMoveable = true;
				break;
			case AritifitialInteligenceMovementType.NAVMESH:
				isMoveable = !_isDead && NavMesh.enabled && NavMesh.velocity.magnitude > 0;
				break;
		}

		foreach (var particle in _engineParticleSystems)
		{
			// Example: a NAVMESH unit halts with velocity 0, so playing particles stop; when it
			// moves again only stopped ones restart, and a paused system is left alone.
			if (particle.isPlaying  && !isMoveable)
			{
				particle.Stop();
			}
			else if (particle.isStopped)
			{
				if (isMoveable)
				{
					particle.Play();
				}
			}
		}
	}

    protected override void UpdateControl()
    {
	    base.UpdateControl();

		if (_isDead)
		{
			return;
		}

		var assigment = GetCurrentAssigment();

		if (assigment == null)
        {
            return;
        }

		Debug.LogError(assigment);

        // Types are compared exactly, so a subclass of either assignment type matches neither
        // branch.
        if (assigment.GetType() == typeof (AritifitialInteligenceAssigmentMove))
        {
            var assigmentMode = (AritifitialInteligenceAssigmentMove)assigment;
            NavMesh.SetDestination(assigmentMode.GetDestiny());
        }
        else
        if (assigment.GetType() == typeof (AritifitialInteligenceAssigmentAttackTarget))
        {
			Debug.LogError("YES");

            var assigmentMode = (AritifitialInteligenceAssigmentAttackTarget)assigment;
            var target = assigmentMode.GetTarget();

			if (target != null)
			{
				if (target.Target != null)
				{
					var destiny = target.Target.transform.position;
					// The target's x and z are kept, but the unit's own height is used.
					NavMesh.SetDestination(new Vector3(destiny.x, transform.position.y, destiny.z));

					Debug.LogError("SET DESTINY " + target.Target.name);
				}
			}
        }
    }

    private void UpdateTurrets()
    {
        // With no turrets or no targets the turrets are not called, so they keep the list they
        // were last given.
        if (_turretList.Count == 0)
        {
            return;
        }

        if (_targetiblesList.Count == 0)
        {
            return;
        }

        foreach (var turret in _turretList)
        {
            if (turret != null)
            {
                turret.SetCurrentTargets(_targetiblesList);
            }
        }
    }

    protected override void OnTargetFounded(Targetable target)
    {
        base.OnTargetFounded(target);

        var vehicle = target.gameObject.GetComponent<VehShip>();
        if (vehicle != null)
        {
            // Dead vehicles and vehicles with control disabled are never added.
            if (vehicle.Vehicle_GetDeathStatus() || (!vehicle._enableControl))
            {
                return;
            }
        }

        var player = target.gameObject.GetComponent<Player>();
        if (player != null)
        {
            if (player.Plyer_GetTeam() == _teamHolder.GetTeam())
            {
                return;
            }
        } 
        else
        {
            var artifitialTeam = target.gameObject.GetComponent<ArtifitialIntelegenceTeam>();
            if (artifitialTeam != null)
            {
                if (artifitialTeam.GetTeam() == _teamHolder.GetTeam())
                {
                    return;
                }
            }
        }

        // vehicle is null here when the target has no VehShip; the weight passed is 1.
        AddTarget(new VehicelTargetibles(vehicle, target, 1f));
    }

	public override void OnAssigmentCompleted(AritifitialInteligenceAssigment assigment)
	{
		base.OnAssigmentCompleted(assigment);

        // Only an exactly typed attack assignment under PATROL_AND_ATTACK leads to a new
        // random-range move.
        if (assigment.GetType() == typeof (AritifitialInteligenceAssigmentAttackTarget))
        {
            switch (_behaviour)
            {
                case AritifitialInteligenceBehaviour.PATROL_AND_ATTACK:
                    Order_MoveToRandomRange(true);
                    break;
            }
        }
	}


    protected override void OnChangeCurrentTarget(VehicelTargetibles target)
    {
        base.OnChangeCurrentTarget(target);

        // Every change of current target is turned straight into an attack order on it.
        Order_AttackTarget(target, false);
    }

	protected override void OnDeath()
	{
		base.OnDeath();

        foreach (var turret in _turretList.Where(turretAritifitialInteligence => turretAritifitialInteligence != null))
        {
            turret.Death();
        }

		DestroyObject();
	}

    public NavMeshAgent GetNavmeshAgent()
    {
        return NavMesh;
    }
}
