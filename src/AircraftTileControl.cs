/*
 * Every quarter second, casts a ray straight down from this object and shows the water particle
 * effect at the hit point only while the ray hits a collider tagged Water and the vehicle is not
 * dead.
 */
using UnityEngine;
using System.Collections;

public class AircraftTileControl : MonoBehaviour {
	public VehShip _vehicle;
	public LayerMask _shootrayMask;
	private int _shootrayDistance = 20;
	public ParticleSystem WaterTile;

	public bool EnableTile = true;
	
	void Start () {
		StartCoroutine(Tiling());
	}

	IEnumerator Tiling()
	{
		while(true)
		{
			bool status = false;
			if(EnableTile)
			{
				if(_vehicle != null)
				{
					RaycastHit raycast = Probe();
					if(raycast.collider != null && raycast.collider.gameObject != null)
					{
						bool onWater = raycast.collider.tag == "Water";
						status = (onWater && _vehicle.Vehicle_GetDeathStatus() == false);
						WaterTile.transform.position = raycast.point;
					}else{
						status = false;
					}
				}
			}

			// With no vehicle or with EnableTile off, status stays false, so the effect is hidden.
			WaterTile.gameObject.SetActive(status && EnableTile);
			yield return new WaitForSeconds(0.25f);
		}
	}

	RaycastHit Probe()
	{
		RaycastHit raycast;
		if(Physics.Raycast(transform.position, -Vector3.up, out raycast, _shootrayDistance, _shootrayMask))
		{
			Debug.DrawLine(transform.position, raycast.point, Color.cyan);
		}
		return raycast;
	}
}
