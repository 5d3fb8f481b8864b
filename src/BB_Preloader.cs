/*
 * Switches to the MainMenu scene on every Update call.
 */
using UnityEngine;

[AddComponentMenu("Grey Finch/Systems/BB_Preloader")]
public class BB_Preloader : MonoBehaviour {

	//Start First scene
	private void Update () {
		Application.LoadLevel("MainMenu");
	}
}
