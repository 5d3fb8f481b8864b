/*
 * Holds a level's panel name, display name and icon material, which other code reads through
 * simple getters.
 */
using UnityEngine;

public class GameLevel : MonoBehaviour
{
    public string       _levelPanelName;
    public string       _levelName;
    public Material     _levelIcon;

    void Start()
    {
    
    }

    public Material GetLevelIcon()
    {
        return _levelIcon;
    }

    public string GetLevelPanelName()
    {
        return _levelPanelName;
    }


    public string GetLevelName()
    {
        return _levelName;
    }
}
