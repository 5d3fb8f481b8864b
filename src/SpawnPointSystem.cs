using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the scene's active spawn points by type, at random, avoiding the point given last when another
/// one of that type exists.
/// </summary>
public class SpawnPointSystem : MonoBehaviour
{
	private static SpawnPointSystem _instance;

	private Dictionary<SpawnPointType, SpawnPoint> _lastPoints = new Dictionary<SpawnPointType, SpawnPoint>();

	public static SpawnPointSystem Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<SpawnPointSystem>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// Returns null when the scene has no active point of this type.
	/// </summary>
	public SpawnPoint GetRespawnPoint(SpawnPointType type)
	{
		List<SpawnPoint> points = new List<SpawnPoint>();
		foreach (SpawnPoint point in FindObjectsOfType<SpawnPoint>())
		{
			if (point.Type == type)
			{
				points.Add(point);
			}
		}

		if (points.Count == 0)
		{
			return null;
		}

		SpawnPoint last;
		if (points.Count > 1 && _lastPoints.TryGetValue(type, out last))
		{
			points.Remove(last);
		}

		SpawnPoint chosen = points[Random.Range(0, points.Count)];
		_lastPoints[type] = chosen;
		return chosen;
	}
}
