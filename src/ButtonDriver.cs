/*
 * When clicked, optionally sends a named message with one string argument to a target object, then
 * toggles the active state of up to three objects.
 */
using UnityEngine;


public class ButtonDriver : MonoBehaviour
{
		public GameObject _sendTo;
		public string _message;
		public string _parametr1;
		public int Activate = -1;
	
		public bool autoDeactivate;
		public GameObject autoDeactivateGO;
		public bool autoActivate;
		public GameObject autoActivateGO;
	
		void Start ()
		{
		}
		/////////////////////////////////////
		private void OnClick ()
		{
				if (_sendTo != null) {
						// An empty message name skips the send, so the component can be used just
						// for toggling.
						if (_message != string.Empty) {
								_sendTo.SendMessage (_message, _parametr1);
						}
						if (Activate == 1) {
								// Flips the target's own flag, then applies that new value to the
								// object and all its children.
								_sendTo.active = !_sendTo.active;
								_sendTo.SetActiveRecursively (_sendTo.active);
						}
				}
				if (autoDeactivate == true) {
						autoDeactivateGO.active = !autoDeactivateGO.active;
						autoDeactivateGO.SetActiveRecursively (autoDeactivateGO.active);
						
				}
				if (autoActivate == true) {
						autoActivateGO.active = !autoActivateGO.active;
						autoActivateGO.SetActiveRecursively (autoActivateGO.active);
						
				}
		}
	
	
}
