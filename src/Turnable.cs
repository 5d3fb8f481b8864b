/*
 * Spins its object by a fixed Euler rotation every frame, around its local axes.
 */
using UnityEngine;

public class Turnable : MonoBehaviour {

	public Vector3 vec;
	
	void Update () 
	{
		transform.Rotate(vec);
	}
}
