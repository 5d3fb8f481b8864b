/*
 * Objective that completes when the Actor comes within Radius world units of this object's
 * position.
 */
using UnityEngine;

public class BB_Mission_MoveToPoint : BB_MissionObjectiveBase {
	
	public int Radius = 100;
	
	void Start () {
		
	}

	/// <summary>
	/// The comparison is strict, so at exactly Radius units it does not complete.
	/// </summary>
	public override void MissionUpdate(){if(GetActor() != null){ if(Vector3.Distance(GetActor().transform.position, this.transform.position) < Radius){SetCompleted(true);return;}}}
	public override GameObject GetObjectiveLocation(){return gameObject;}
}
