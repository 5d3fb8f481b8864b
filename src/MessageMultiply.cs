/*
 * On Start, sends _message with _parametr1 to every receiver and, unless Activate is -1, sets
 * their active state.
 */
using UnityEngine;

public class MessageMultiply : MonoBehaviour {

	public GameObject[] ReciverList;
	public string _message;
	public string _parametr1;
	
	public int Activate = -1;
	
	void Start () {
		foreach(GameObject go in ReciverList){
			if(_message != string.Empty)
				go.SendMessage(_message, _parametr1);
			if(Activate != -1){
				// Convert.ToBoolean maps 0 to false and any other value to true.
				go.active = System.Convert.ToBoolean(Activate);
				go.SetActiveRecursively(System.Convert.ToBoolean(Activate));
			}
		}
	}
}
