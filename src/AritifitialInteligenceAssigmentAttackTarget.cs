using UnityEngine;

public class AritifitialInteligenceAssigmentAttackTarget : AritifitialInteligenceAssigment {

	public VehicelTargetibles _target;

	private float _distanceToTarget;

	/// <summary>
	/// Gets the distance to the target.
	/// </summary>
	/// <returns>The distance to target.</returns>
	public float GetDistanceToTarget()
	{
		return _distanceToTarget;
	}

	/// <summary>
	/// Sets the target.
	/// </summary>
	/// <param name="target">Target.</param>
	public void SetTarget(VehicelTargetibles target)
	{
		_target = target;
		// Checks at once, so a null target or one already in range completes immediately.
		UpdateAssigment();
	}

	/// <summary>
	/// Gets the target.
	/// </summary>
	/// <returns>The target.</returns>
	public VehicelTargetibles GetTarget()
	{
		return _target;
	}

	/// <summary>
	/// Updates the assigment.
	/// </summary>
	public override void UpdateAssigment ()
	{
		base.UpdateAssigment ();
		bool isCompleted = false;
		if(_target != null && _target.Target != null)
		{
			_distanceToTarget = Vector3.Distance(_aritifitialInteligence.transform.position, _target.Target.transform.position);
			if(_distanceToTarget <= _aritifitialInteligence._attackTargetReachRadius)
			{
				isCompleted = true;
			}
		}else{
			// A missing target or target object counts as done, so the actor is not left chasing
			// nothing.
			isCompleted = true;
		}


		// The callback fires only on the first update that finds the task done.
		if(isCompleted && !IsCompleted)
		{
			IsCompleted = true;
			_aritifitialInteligence.OnAssigmentCompleted(this);
		}
	}

	/// <summary>
	/// Raises the time expired event.
	/// </summary>
	protected override void OnTimeExpired ()
	{
		base.OnTimeExpired ();
		// Expiry marks the task done without calling OnAssigmentCompleted.
		IsCompleted = true;
	}
}
