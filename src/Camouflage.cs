/*
 * Serializable wrapper holding one Texture so it can be set in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Camouflage
{
    public Texture Texture;
}
