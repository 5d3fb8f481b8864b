using UnityEngine;

/// <summary>
/// The hangar's slot for the asset loader of levels; the levels load as scenes, so it holds nothing.
/// </summary>
public class LevelLoader : MonoBehaviour
{
}
