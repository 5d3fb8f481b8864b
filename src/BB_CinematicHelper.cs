/*
 * Shows or hides an actor made of child meshes. Activating it turns on the renderers and colliders
 * of mesh children and plays the object's animation; deactivating it reverses both. Awake hides
 * the actor at load, and BB_CinematicController activates it by array index.
 */
using UnityEngine;

public class BB_CinematicHelper : MonoBehaviour
{
	public bool _activated;
	private float TimeOut;

	void Awake ()
	{
		DeactivateHelper (false);
	}

	// Use this for initialization
	void Start ()
	{
		TimeOut = 1.0f;
	}
	
	void FixedUpdate ()
	{
		TimeOut -= Time.fixedDeltaTime;
	}

	public void ActivateHelper(bool state)
	{
		_activated = state;
	
		RenderStatus (state);
		
		this.gameObject.animation.Play ();
	}

	public void DeactivateHelper(bool state)
	{
		_activated = state;
		
		RenderStatus (state);
		
		this.gameObject.animation.Stop ();
	}

	public void RenderStatus (bool state)
	{		
		// The list includes this object itself. Colliders are toggled only on transforms that also
		// have a MeshRenderer.
		Transform[] childs = this.GetComponentsInChildren<Transform>();
		
		foreach(Transform o in childs)
		{
			if(o.GetComponent<MeshRenderer>() != null)
			{
				o.renderer.enabled = state;

				if(o.collider != null)
				{
					o.collider.enabled = state;
				}
			}
		}
	}
}
