/*
 * Paints the attached terrain's splat map once at startup from height, across three texture
 * layers. Each alphamap cell reads its nearest heightmap sample, and that height picks a band.
 * Layer 0 covers heights up to 4 and blends into layer 1 from 4 to 6. Layer 1 stands alone just
 * above 6, then blends into layer 2 from 6.1 to 8.1, and layer 2 covers 8.1 and up. The weights
 * are divided by their sum, stored, and applied with one SetAlphamaps call.
 */
using System.Linq;
using UnityEngine;

public class PaintTerrain5 : MonoBehaviour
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
                var normX       = (float)hMap / (float)terrainData.alphamapHeight;
                var normY       = (float)wMap / (float)terrainData.alphamapWidth;
                // Scales the 0 to 1 position to heightmap sample indices and rounds to the nearest
                // one, so the height comes from a grid sample and is not interpolated.
                var posY        = terrainData.GetHeight(Mathf.RoundToInt(normX * terrainData.heightmapHeight),
                                                        Mathf.RoundToInt(normY * terrainData.heightmapWidth));
                
                var normal      = terrainData.GetInterpolatedNormal(normX, normY);
                var steepness   = terrainData.GetSteepness(normX, normY);
                var terrainLerp = new float[terrainData.alphamapLayers];

                if (posY >= 8.1f)
                {
                    terrainLerp[2] = 1f;
                }
                if (posY > 6.1f && posY < 8.1)
                {
                    // Layer 2 rises as the height goes above 6.1. For example, a height of 7.1
                    // gives 0.5, so the weights are 0.5 for layer 1 and 0.5 for layer 2.
                    var lerpValue = ((posY - 6.1f) / 2f);
                    terrainLerp[1] = 1f - lerpValue;
                    terrainLerp[2] = lerpValue;
                }
                if (posY < 6.1 && posY > 6f)
                {
                    terrainLerp[1] = 1f;
                }
                if (posY <= 6f && posY > 4f)
                {
                    // A height of 5 gives (5 - 4) / 2 = 0.5, so layers 0 and 1 get 0.5 each.
                    var lerpValue = ((posY - 4f) / 2f);
                    terrainLerp[0] = 1f - lerpValue;
                    terrainLerp[1] = lerpValue;
                }
                if (posY <= 4f)
                {
                    terrainLerp[0] = 1f;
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
