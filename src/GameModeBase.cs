using UnityEngine;

/// <summary>
/// Base for sub game modes; the hooks are empty so subclasses override only what they need.
/// </summary>
public class GameModeBase : MonoBehaviour
{
	// Use this for initialization
	protected virtual void Start ()
    {
	
	}
	
	// Update is called once per frame
	protected virtual void Update ()
    {
	
	}

    protected void DeleteMe()
    {
        // Removes only this component and leaves the GameObject in place.
        Destroy(this);
    }

    public virtual void OnKIllObject()
    {

    }

    public virtual void OnPlayerDestroyTarget()
    {

    }

    public virtual void OnPlayerLaunchMissile()
    {

    }
}
