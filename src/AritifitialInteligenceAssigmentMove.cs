using UnityEngine;

public class AritifitialInteligenceAssigmentMove : AritifitialInteligenceAssigment {

	/// <summary>
	/// Until SetDestiny is called the target is the world origin.
	/// </summary>
	private Vector3 _destiny = Vector3.zero;
	private float _distanceToTarget;

	/// <summary>
	/// Updates the assigment.
	/// </summary>
	public override void UpdateAssigment ()
	{
		base.UpdateAssigment ();
		_distanceToTarget = Vector3.Distance(_aritifitialInteligence.transform.position, _destiny);
		// The completed flag makes the callback fire only once even if the actor stays inside the
		// radius.
		if(_distanceToTarget <= _aritifitialInteligence._movementTargetReachRadius && !IsCompleted)
		{
			IsCompleted = true;
			_aritifitialInteligence.OnAssigmentCompleted(this);
		}
	}

	/// <summary>
	/// Gets the destiny.
	/// </summary>
	/// <returns>The destiny.</returns>
	public Vector3 GetDestiny()
	{
		return _destiny;
	}

	/// <summary>
	/// Gets the distance to the target.
	/// </summary>
	/// <returns>The distance to target.</returns>
	public float GetDistanceToTarget()
	{
		return _distanceToTarget;
	}

	/// <summary>
	/// Sets the assigment destiny.
	/// </summary>
	/// <param name="dest">Destiny.</param>
	public void SetDestiny(Vector3 dest)
	{
		_destiny = dest;
		// Checks at once, so a destination already within reach completes right away.
		UpdateAssigment();
	}
}
