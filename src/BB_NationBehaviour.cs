/*
 * Builds a lookup from NationType to Nation data out of the inspector list in Awake; GetNation
 * returns null for types not listed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BB_NationBehaviour : MonoBehaviour {
	
	public List<Nation> NationList;

	private Dictionary<NationType, Nation> _nationDictionary = new Dictionary<NationType, Nation>();
	void Awake () 
	{
		if(_nationDictionary == null) { _nationDictionary = new Dictionary<NationType, Nation>();}
		_nationDictionary.Clear();
		
		foreach(Nation nat in NationList)
		{
			// Dictionary.Add throws on a repeated NationType, so each type may appear only once in
			// NationList.
			_nationDictionary.Add(nat.NationType,nat);	
		}
	}
	public Nation GetNation(NationType nationType)
	{
		Nation t = null;
		
		_nationDictionary.TryGetValue(nationType,out t);
		
		return t;
	}
}
