/*
 * Every spawnTime seconds while _activated is true, clones the prefab with the spawner's rotation.
 * Each clone is placed at a random point inside a cube extending ±randomizepos from the spawner's
 * position.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/FX/Random Spawner")]
public class Random_PointSpawner : MonoBehaviour
{
	public bool _activated = true;
	public GameObject spawnObjectPref;
	public float spawnTime = 5f;
	public float randomizepos = 25f;

	float spawnTimeCur = 0;

	void Update()
	{
		if (!_activated)
			return;

		spawnTimeCur += Time.deltaTime;
		if(spawnTimeCur>=spawnTime)
		{
			Vector3 pSpawnPos = transform.position;
			pSpawnPos.x += UnityEngine.Random.Range(-randomizepos, randomizepos);
			pSpawnPos.y += UnityEngine.Random.Range(-randomizepos, randomizepos);
			pSpawnPos.z += UnityEngine.Random.Range(-randomizepos, randomizepos);
			
			Instantiate(spawnObjectPref, pSpawnPos, this.transform.rotation);

			// Resetting to zero drops any overshoot past spawnTime, so the intervals drift
			// slightly longer than spawnTime.
			spawnTimeCur = 0;
		}
	}
}
