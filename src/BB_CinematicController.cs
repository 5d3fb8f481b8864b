using UnityEngine;

public class BB_CinematicController : MonoBehaviour
{
	public GameObject[] ActorsHelpers;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Shows and animates the helper at idx; idx must be a valid index into ActorsHelpers.
	/// </summary>
	public void Cinematic_StartHelper(int idx)
	{
		ActorsHelpers [idx].GetComponent<BB_CinematicHelper> ().ActivateHelper (true);
	}
}
