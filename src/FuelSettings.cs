/*
 * Global fuel-use switch held as an ObscuredBool, off by default.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class FuelSettings 
{
    public static ObscuredBool _useFuel    = false;
}
