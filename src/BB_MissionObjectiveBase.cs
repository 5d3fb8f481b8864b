/*
 * Base component for mission objectives. Each frame it runs the subclass's MissionUpdate only
 * while the objective is active and not yet completed, and while active it draws an on-screen
 * marker. SetActive(true) shows the objective name, sends "Activate" to the linked actors and can
 * start a cinematic. SetCompleted(true) with freeOnComplete destroys the objective object five
 * seconds later.
 */
using UnityEngine;

public abstract class BB_MissionObjectiveBase : MonoBehaviour {
	
	public string ObjectiveName;
	public string ObjectiveDesc;
	public string CinematicName;
	
	public GameObject Actor;
	
	public GameObject[] ActivateActors;
	
	public Texture DebugDrawTexture;
	
	bool isCompleted;
	bool isActive;
	public bool freeOnComplete;
	Vector2 _targetPosition;
	/// <summary>
	/// Only handed out through GetTimer; nothing in this class counts it down.
	/// </summary>
	public float delayTimer = 3;
	
	public bool isVisualizate = true;
	
	// Overridable methods
	public virtual void MissionUpdate(){}
	/// <summary>
	/// By default the objective points at its own object, but only while active; otherwise it
	/// returns null.
	/// </summary>
	public virtual GameObject GetObjectiveLocation(){ if(isActive){return gameObject;}else{return null;} }
	
	void Start () {
	}
	
	void Update() {
		if(IsActive() && !IsCompleted()){
			MissionUpdate();
		}
	}
	
	void OnGUI() {
		if(IsActive()){
			DebugDraw();
		}
	}
	
	// Mission methods
	public GameObject GetActor(){return Actor;}
		
	public void SetActive(bool state){
		isActive = state;
		if(isActive){
			GUIText_Watcher.instance.AddString(ObjectiveName,2f,1,1,1,1);
			foreach(GameObject go in ActivateActors){
				if(go != null) go.SendMessage("Activate", true);
			}
			// A cinematic starts only when CinematicName is non-empty, right after the actors are
			// activated.
			if(CinematicName != string.Empty)
				BB_Mission.instance.StartCinematic(CinematicName);
		}
	}
	
	public void SetCompleted(bool state){
		isCompleted = state;
		if(isCompleted && freeOnComplete){
			Debug.Log("SetCompleted 1!");
			Free();
		}
	}
	
	public bool IsActive(){return isActive;}
		
	public bool IsCompleted(){return isCompleted;}
		
	public string Name(){return ObjectiveName;}
		
	public string Desc(){return ObjectiveDesc;}
		
	public void DebugDraw(){
		
		if(BB_Cinematic.instance._bB_Cinematic){return;}
		
		// The marker colour is set even when isVisualizate is false and nothing else is drawn.
		BB_GUI.instance.SetCustomColor(0, 1, 0, 1);
		
		if(!isVisualizate){return;}
		
		GameObject _target = gameObject;
		if(_target!=null){
			// The screen position is recomputed only while the object is in front of the camera
			// (positive camera-space z); otherwise the last stored _targetPosition is drawn again.
			if(Camera.main.transform.InverseTransformPoint(_target.transform.position).z > 0)
	        {
	            Vector3 targetPositionBuf = Camera.main.WorldToScreenPoint(_target.transform.position);
	            // GUI coordinates grow downward, so y is flipped: on a 1080-pixel screen a screen
	            // y of 200 becomes 880.
	            _targetPosition = new Vector2(targetPositionBuf.x, Screen.height - targetPositionBuf.y);
	        }
			
			BB_GUI.instance.DrawElement(DebugDrawTexture, (int)_targetPosition.x, (int)_targetPosition.y, 1);
			GUI.Label (new Rect(_targetPosition.x - 25, _targetPosition.y + 18, 100, 30), ObjectiveName);
		}
	}
		
	public void Free(){
		// The five-second delay means the object still exists for those seconds after completion.
		Destroy(gameObject, 5);
	}
	
	public float GetTimer(){return delayTimer;}
}
