/*
 * Component that only exposes one assignable Material field.
 */
using UnityEngine;

public class ShipMaterial : MonoBehaviour
{
    public Material material;
}
