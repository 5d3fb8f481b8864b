/*
 * Destroys its game object when a countdown set in the inspector runs out, and reports the time
 * and fraction left.
 */
using UnityEngine;

[AddComponentMenu("Skyforge Works/Helper/Destructor")]

public class TimeOutDestroy : MonoBehaviour {
	
	public float _delaytime;
	
	private float _delayTimeMax;

	void Start () {

		_delayTimeMax = _delaytime;
	}

	void Update () 
	{
		_delaytime -= Time.deltaTime;
		
		if (_delaytime <= 0)
		{
			Destroy(gameObject);
		}
	}

	public float GetTimer()
	{
		return _delaytime;
	}

	public float GetProcent()
	{
		// Fraction of the starting delay left; a delay of 4 after 1 second gives 0.75.
		return (_delaytime / (_delayTimeMax));
	}
}
