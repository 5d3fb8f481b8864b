/*
 * On Death, spawns the optional death effect at the cruiser's position and rotation; the cruiser
 * itself is not destroyed here.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Game/Cruiser")]
public class VehCruiser : MonoBehaviour 
{	
	
	public GameObject _effectDeath;
	
	void Start () 
	{
	}
	
   
	void Update () 
	{
	}
	

public void  Death()
{
if (_effectDeath != null){ Instantiate(_effectDeath, transform.position, transform.rotation); 
}

}








}
