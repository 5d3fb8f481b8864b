/*
 * Destroys its object after a countdown while fading an attached lens flare.
 */
using UnityEngine;

[AddComponentMenu("Skyforge Works/Helper/DestructorFx")]

public class TimeOutDestroyFlare : MonoBehaviour {
	
	public float _delaytime;
	LensFlare flr;
	public bool flare = true;
	public float brithnessSpeed =0.01f;

	void Start () {
		if (flare)
			flr = GetComponent<LensFlare> ();
	}

	void Update () 
	{
		_delaytime -= Time.deltaTime;
		
		if (_delaytime <= 0)
		{
			Destroy(gameObject);
		}

		if (flare)
			if (flr.brightness > 0)
				flr.brightness -= brithnessSpeed;

	}
}
