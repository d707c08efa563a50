/*
 * Swaps the main texture of the listed materials between their day and night versions.
 */
using UnityEngine;
using System;

public class DayNightMaterialDatabase : MonoBehaviour
{ 
    [Serializable]
    public class MaterialToModify
    {
        public Material material;
        public Texture dayTexture;
        public Texture nightTexture;
    }
    
    public MaterialToModify[] materials;

    public void SetTime(bool isDay)
    {
        for(int i = 0; i < materials.Length; i++)
        {
            // Changing a shared Material affects every renderer that uses it.
            materials[i].material.mainTexture = isDay ? materials[i].dayTexture : materials[i].nightTexture;
        }
    }
}
