/*
 * Collects, at Awake, each child MeshRenderer material whose shader name matches the camo shader,
 * keyed by object name and slot. Assigning the Camouflage property then writes that camouflage's
 * texture into _CamoTex on every collected material. If the property is assigned while nothing has
 * been collected, no material changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipCamo : MonoBehaviour
{
    public const string WEAPON_SHADER_NAME = "Mobile/Specular Cubemap Camo 1";
    public const string WEAPON_LAYER = "Player";

    private Camouflage _camouflage;

    public Camouflage Camouflage
    {
        get { return _camouflage; }
        set
        {
            _camouflage = value;
            OnCamoInstalled(_camouflage);
        }
    }

    private Dictionary<string, Material> Materials = new Dictionary<string, Material>();

    private void OnCamoInstalled(Camouflage newCamo)
    {
        SetCamouflage(newCamo);
    }

    private void GenerateMaterialList()
    {
        if (Materials == null)
        {
            Materials = new Dictionary<string, Material>();
        }

        MeshRenderer[] renders = gameObject.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < renders.Length; i++)
        {
            MeshRenderer _mesh = renders[i];

            if (_mesh == null)
            {
                continue;
            }
            for (int j = 0; j < _mesh.materials.Length; j++)
            {
                // Reading renderer.materials in Unity gives this renderer its own material
                // instances, so the texture change affects only this ship.
                Material tempMat = _mesh.materials[j];

                if (tempMat != null && tempMat.shader.name == WEAPON_SHADER_NAME)
                {
                    // Keys look like "Hull_1". A second renderer with the same name and slot keeps
                    // only the first material found.
                    string mID = _mesh.gameObject.name + "_" + j.ToString();

                    if (!Materials.ContainsKey(mID))
                        Materials.Add(mID, tempMat);
                }
            }
        }
    }

    private void Awake()
    {
        if (Materials.Count == 0) GenerateMaterialList();
    }

    private void SetCamouflage(Camouflage camo)
    {
        if (Materials == null) return;

        foreach (var item in Materials)
        {
            if (item.Value == null)
                continue;

            // camo must be non-null whenever at least one material was collected.
            item.Value.SetTexture("_CamoTex", camo.Texture);
        }
    }
}
