using UnityEngine;

/// <summary>
/// Keeps the team the player chose for a tournament room from the menu into the battle scene. The first one
/// stays across scene loads; a later copy destroys itself.
/// </summary>
public class TeamHolder : MonoBehaviour
{
	private int _team = 0;

	public int Team
	{
		get { return _team; }
	}

	void Awake()
	{
		TeamHolder[] holders = FindObjectsOfType<TeamHolder>();
		foreach (TeamHolder holder in holders)
		{
			if (holder != this)
			{
				Destroy(gameObject);
				return;
			}
		}

		DontDestroyOnLoad(gameObject);
	}

	public void SetTean(int team)
	{
		_team = team;
	}
}
