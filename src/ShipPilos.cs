/*
 * Wraps one Transform in a serializable class so it appears as a nested field in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ShipPilos
{
	public Transform Pilon;
}
