using UnityEngine;

/// <summary>
/// Mission sub mode; it adds no behaviour of its own.
/// </summary>
public class GameModeMission : GameModeBase
{
	// Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
