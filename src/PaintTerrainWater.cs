/*
 * Paints the attached terrain's splat map once at startup from height, using two texture layers.
 * Each alphamap cell reads its nearest heightmap sample. Heights up to 2 are all layer 0, heights
 * of 4 and up are all layer 1, and between them the two layers blend linearly. The weights are
 * divided by their sum, stored per cell, and applied in a single SetAlphamaps call.
 */
using System.Linq;
using UnityEngine;

public class PaintTerrainWater : MonoBehaviour
{
    private void Start()
    {
        var terrain      = GetComponent<Terrain>();
        var terrainData = terrain.terrainData;
        var lerpValues  = new float[terrainData.alphamapWidth, terrainData.alphamapHeight, terrainData.alphamapLayers];

        for (int hMap = 0; hMap < terrainData.alphamapHeight; hMap++)
        {
            for (int wMap = 0; wMap < terrainData.alphamapWidth; wMap++)
            {
                var normX      = (float)hMap / (float)terrainData.alphamapHeight;
                var normY      = (float)wMap / (float)terrainData.alphamapWidth;
                var posY       = terrainData.GetHeight(Mathf.RoundToInt(normX * terrainData.heightmapHeight),
                                                       Mathf.RoundToInt(normY * terrainData.heightmapWidth));
                var normal     = terrainData.GetInterpolatedNormal(normX, normY);
                var steepness  = terrainData.GetSteepness(normX, normY);
                var terrainLerp = new float[terrainData.alphamapLayers];

                if (posY >= 4f)
                {
                    terrainLerp[1] = 1f;
                }
                if (posY > 2f && posY < 4f)
                {
                    // Maps the range 2 to 4 onto 0 to 1, so a height of 3 gives 0.5 and both
                    // layers get half.
                    float lerpValue = ((posY - 2f) / 2f);
                    terrainLerp[0] = 1f - lerpValue;
                    terrainLerp[1] = lerpValue;
                }
                if (posY <= 2f)
                {
                    terrainLerp[0] = 1f;
                }
                
                // Each weight is divided by this total, so the stored layer weights add up to one.
                var sum = terrainLerp.Sum();
                for (int i = 0; i < terrainData.alphamapLayers; i++)
                {
                    terrainLerp[i] /= sum;
                    lerpValues[wMap, hMap, i] = terrainLerp[i];
                }
            }
        }
        terrainData.SetAlphamaps(0, 0, lerpValues);
    }
}
