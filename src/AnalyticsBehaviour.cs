using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Records game events to the log.
/// </summary>
public class AnalyticsBehaviour : MonoBehaviour {

	public static AnalyticsBehaviour Instance;

	void Awake(){
		Instance = this;
	}

	public void AddEvent(string eventName, Dictionary<string, object> parameters){
		Debug.Log("Analytics: " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value).ToArray()) + "}");
	}
}
