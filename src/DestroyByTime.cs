using UnityEngine;

//Уничтожение объекта через время
public class DestroyByTime : MonoBehaviour
{

	public float time = 1;

	void Start()
	{
		// Destroy is scheduled once, at Start, so changing time afterwards has no effect.
		Destroy(gameObject, time);
	}
}
