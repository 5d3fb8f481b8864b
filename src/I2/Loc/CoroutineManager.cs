/*
 * Lazy singleton that holds coroutines. On first access it creates a GameObject marked
 * HideAndDontSave, so the object is hidden from the hierarchy and never saved with the scene. It
 * then adds this component to that object and returns the same instance on every later access.
 */
using UnityEngine;

namespace I2.Loc
{
	public class CoroutineManager : MonoBehaviour
	{
		static CoroutineManager mInstance = null;
		public static CoroutineManager pInstance	{
			get { 
				if (mInstance == null)
				{
					GameObject container = new GameObject ("GoogleTranslation");
					container.hideFlags = container.hideFlags | HideFlags.HideAndDontSave;
					mInstance = container.AddComponent <CoroutineManager>();
				}

				return mInstance; 
			}
		}
 	}
}
