/*
 * Adds boat behaviour to the shared AI base class. At start, the boat's own turrets are put on the
 * ignore list so it never targets them. Each Update while alive, the boat passes its target list
 * to its turrets and switches engine particles on or off. UpdateControl steers the NavMeshAgent
 * toward the current move point or attack target. Found targets are filtered by death, control and
 * team before they are added; a change of current target issues an attack order, and finishing an
 * attack orders a move to a random range. On death, the turrets die too, the Death animation flag
 * is set and the object is destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BoatAritifitialInteligence : AritifitialInteligence
{
    [Header("Animations")]
    public Animator _BoatAnimator;

    [Header("Engine particles")]
    public List<ParticleSystem> _engineParticleSystems;

    /// <summary>
    /// Turrets have to be assigned here; null entries are skipped everywhere.
    /// </summary>
    [Header("Turret list, need to be signed")]
    public List<TurretAritifitialInteligence> _turretList = new List<TurretAritifitialInteligence>();

    /// <summary>
    /// Team used when the boat has no ArtifitialIntelegenceTeam component.
    /// </summary>
    public int _team;

    protected override void Start()
    {
        base.Start();
        Setup();
    }

    private void Setup()
    {
        foreach (TurretAritifitialInteligence turret in _turretList)
        {
            if (turret == null)
                continue;
            AddInIgroneTargetList(turret.GetComponent<Targetable>());
        }
    }

    protected override void Update()
    {
        base.Update();
        if (this._isDead)
            return;
        UpdateTurrets();
        UpdateEngine();
    }

    private void UpdateEngine()
    {
        if (_engineParticleSystems.Count == 0)
            return;

        bool shouldBeActive = false;
        // DEFAULT movement always runs the engines. NAVMESH runs them only while the agent is
        // enabled and moving; any other type leaves them off.
        switch (_movementType)
        {
            case AritifitialInteligenceMovementType.DEFAULT:
                shouldBeActive = true;
                break;
            case AritifitialInteligenceMovementType.NAVMESH:
                shouldBeActive = !_isDead && NavMesh.enabled && NavMesh.velocity.magnitude > 0;
                break;
        }

        foreach (ParticleSystem particle in _engineParticleSystems)
        {
            // A system is only switched when its state differs, so Play is not restarted on every
            // frame.
            if (particle.isPlaying && !shouldBeActive)
            {
                particle.Stop();
            }
            else if (particle.isStopped && shouldBeActive)
            {
                particle.Play();
            }
        }
    }

    public override void OnAssigmentCompleted(AritifitialInteligenceAssigment assigment)
    {
        base.OnAssigmentCompleted(assigment);
        // The type must match exactly; a subclass of the attack assignment would not trigger the
        // new move.
        if (assigment.GetType() == typeof(AritifitialInteligenceAssigmentAttackTarget))
            Order_MoveToRandomRange(true);
    }

    protected override void UpdateControl()
    {
        base.UpdateControl();
        if (_isDead)
            return;

        AritifitialInteligenceAssigment currentAssigment = GetCurrentAssigment();
        if (currentAssigment == null)
            return;

        if (currentAssigment.GetType() == typeof(AritifitialInteligenceAssigmentMove))
        {
            AritifitialInteligenceAssigmentMove moveAssigment = (AritifitialInteligenceAssigmentMove)currentAssigment;
            NavMesh.SetDestination(moveAssigment.GetDestiny());
        }
        else if (currentAssigment.GetType() == typeof(AritifitialInteligenceAssigmentAttackTarget))
        {
            AritifitialInteligenceAssigmentAttackTarget attackAssigment = (AritifitialInteligenceAssigmentAttackTarget)currentAssigment;
            VehicelTargetibles target = attackAssigment.GetTarget();
            if (target != null && target.Target != null)
            {
                Vector3 pos = target.Target.transform.position;
                // The target's height is replaced by the boat's own, so the destination stays at
                // the boat's level.
                NavMesh.SetDestination(new Vector3(pos.x, transform.position.y, pos.z));
            }
        }
    }

    private void UpdateTurrets()
    {
        if (_turretList.Count == 0)
            return;

        // When there are no targets, SetCurrentTargets is not called at all.
        if (_targetiblesList.Count == 0)
            return;

        foreach (TurretAritifitialInteligence turret in _turretList)
        {
            if (turret != null)
                turret.SetCurrentTargets(_targetiblesList);
        }
    }

    protected override void OnTargetFounded(Targetable target)
    {
        base.OnTargetFounded(target);

        // A target without VehShip skips this check and may still be added, with a null vehicle.
        VehShip vehicle = target.gameObject.GetComponent<VehShip>();
        if (vehicle != null)
        {
            if (vehicle.Vehicle_GetDeathStatus() || !vehicle._enableControl) return;
        }
        if (target.gameObject == gameObject)
            return;
        Player player = target.gameObject.GetComponent<Player>();
        ArtifitialIntelegenceTeam army = target.gameObject.GetComponent<ArtifitialIntelegenceTeam>();
        // A target with a Player component is judged only by the player's team; otherwise an
        // ArtifitialIntelegenceTeam team is compared. A target with neither is always added.
        if (player != null)
        {
            if (player.Plyer_GetTeam() == GetTeam())
                return;
        }
        else if (army != null && army.GetTeam() == GetTeam())
            return;
        AddTarget(new VehicelTargetibles(vehicle, target, 1f));
    }

    /// <summary>
    /// A boat in an army takes its team from ArtifitialIntelegenceTeam, otherwise from _team.
    /// </summary>
    private int GetTeam()
    {
        ArtifitialIntelegenceTeam army = GetComponent<ArtifitialIntelegenceTeam>();
        return army != null ? army.GetTeam() : _team;
    }

    protected override void OnChangeCurrentTarget(VehicelTargetibles target)
    {
        base.OnChangeCurrentTarget(target);
        // Each new current target replaces the assignment with an attack order on it.
        Order_AttackTarget(target, false);
    }

    protected override void OnDeath()
    {
        base.OnDeath();
        // Turrets are told to die before the boat object is destroyed.
        foreach (TurretAritifitialInteligence turretAritifitialInteligence in _turretList.Where(turretAritifitialInteligence => turretAritifitialInteligence != null))
        {
            turretAritifitialInteligence.Death();
        }
        if (_BoatAnimator != null)
            _BoatAnimator.SetBool("Death", true);
        DestroyObject();
        return;
    }

    public NavMeshAgent GetNavmeshAgent()
    {
        return NavMesh;
    }
}
