/*
 * When the mouse is released over this object's collider, it sends OnClick to the components of
 * the same GameObject.
 */
using UnityEngine;

namespace I2.Loc
{
	public class SimpleButton : MonoBehaviour
	{
		public void OnMouseUp ()
		{
			gameObject.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
