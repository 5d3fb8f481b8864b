using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of maps the menu offers, looked up by scene name or picked at random for a kind of game.
/// </summary>
public class LevelSystem : MonoBehaviour
{
	public List<Level> LevelList = new List<Level>();

	/// <summary>
	/// Returns null when no level has this scene name.
	/// </summary>
	public Level GetLevelByName(string levelName)
	{
		foreach (Level level in LevelList)
		{
			if (level != null && level._levelName == levelName)
			{
				return level;
			}
		}

		return null;
	}

	/// <summary>
	/// A random level among those that serve the given kind of game, or null when none does.
	/// </summary>
	public Level GetRandomLevelByCategoy(GameTypeMode mode)
	{
		List<Level> levels = new List<Level>();
		foreach (Level level in LevelList)
		{
			if (level != null && level._gameModes != null && System.Array.IndexOf(level._gameModes, mode) >= 0)
			{
				levels.Add(level);
			}
		}

		if (levels.Count == 0)
		{
			Debug.LogError("No level for " + mode);
			return null;
		}

		return levels[Random.Range(0, levels.Count)];
	}
}
