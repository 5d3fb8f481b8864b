/*
 * Objective that completes once every entry in killActors is destroyed (null), checked only while
 * an Actor is assigned; its location is the first surviving target.
 */
using UnityEngine;

public class BB_Mission_DestroyObjects : BB_MissionObjectiveBase {
	
	public GameObject[] killActors;
	
	void Start () {
		
	}
	
	public override void MissionUpdate(){if(GetActor() != null){if(GetObjectiveTarget() != null){return;}else{SetCompleted(true);}}}
	
	public override GameObject GetObjectiveLocation(){
		return GetObjectiveTarget();
	}
	
	public GameObject GetObjectiveTarget(){
		for(int a = 0; a < killActors.Length; a++){
			if(killActors[a] != null){
				return killActors[a];
			}
		}
		return null;
	}	
	
}
