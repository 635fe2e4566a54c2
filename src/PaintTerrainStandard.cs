/*
 * Paints the attached terrain's splat map once at startup by blending two texture layers on
 * height. The bands are shifted by baseHeight. Each alphamap cell reads its nearest heightmap
 * sample. Below baseHeight + 0.05 it is all layer 0, from baseHeight + 0.4 up it is all layer 1,
 * and in between the two blend linearly. Weights are divided by their sum, stored, and written
 * with one SetAlphamaps call.
 */
using System.Linq;
using UnityEngine;

public class PaintTerrainStandard : MonoBehaviour
{
    /// <summary>
    /// Height offset, in the same units as GetHeight, that is added to both band edges. It is read
    /// only during Start.
    /// </summary>
    public float baseHeight;
    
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

                if (posY < 0.05f + baseHeight)
                {
                    terrainLerp[0] = 1f;
                }
                if (posY >= 0.4f + baseHeight)
                {
                    terrainLerp[1] = 1f;
                }
                if (posY >= 0.05f + baseHeight && posY < 0.4f + baseHeight )
                {
                    // With baseHeight 1, a height of 1.225 gives 0.175 / 0.35 = 0.5, an even mix
                    // of layers 0 and 1.
                    float lerpValue = (posY - 0.05f - baseHeight) / 0.35f;
                    terrainLerp[0] = 1f - lerpValue;
                    terrainLerp[1] = lerpValue;
                }
                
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
