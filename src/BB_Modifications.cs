/*
 * Holds inspector-set upgrade tables: parameter names, price rows for each parameter, and four
 * float arrays that start with five entries each.
 */
using UnityEngine;

public class BB_Modifications : MonoBehaviour {
	
	public string [] params_names;
	
	public PriceClass [] params_prices;
	
	/// <summary>
	/// Wrapping each row in a class lets Unity serialize the table of rows.
	/// </summary>
	[System.Serializable]
	public class PriceClass
	{
		public int[] elements;
		
		public int this[int index]
		{
			get { return elements[index]; }		// Get value from the array
		}
	}
	
	public float [] params_hp_dmg = new float[5];
	public float [] params_regen_dmg = new float[5];
	public float [] params_spd_ammo = new float[5];
	public float [] params_orient_ops = new float[5];

}
