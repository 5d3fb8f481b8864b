using UnityEngine;

/// <summary>
/// A place where an enemy of its type (boat on the water, aircraft in the air) enters the battle.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
	public SpawnPointType Type = SpawnPointType.AIR;

	/// <summary>
	/// Puts the object at this point, facing the point's forward.
	/// </summary>
	public void AttachObject(Transform target)
	{
		target.position = transform.position;
		target.rotation = transform.rotation;
	}
}
