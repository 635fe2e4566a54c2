/*
 * Paints the attached terrain's splat map once at startup using height alone, across three texture
 * layers. Each alphamap cell is matched to a heightmap sample, and that height picks a band. Layer
 * 0 blends into layer 1 between 0.05 and 2, and layer 1 blends into layer 2 between 2 and 2.2. The
 * weights are divided by their sum, stored, and written back with one SetAlphamaps call.
 */
using System.Linq;
using UnityEngine;

public class PaintTerrain4 : MonoBehaviour
{
    private void Start()
    {
        var terrain      = GetComponent<Terrain>();
        var terrainData = terrain.terrainData;
        // Holds one weight per cell and layer for the whole alphamap. The terrain needs at least
        // three layers, because indices 0 to 2 are written below.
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

                if (posY >= 2.2f)
                {
                    terrainLerp[2] = 1f;
                }
                if (posY < 2.2 && posY > 2f)
                {
                    var lerpValue = ((posY - 2f) / 0.2f);
                    terrainLerp[1] = 1f - lerpValue;
                    terrainLerp[2] = lerpValue;
                }
                if (posY <= 2f && posY > 0.05f)
                {
                    // A height of 1 gives 0.95 / 1.95, about 0.49, so layer 0 gets about 0.51 and
                    // layer 1 about 0.49.
                    float lerpValue = ((posY - 0.05f) / 1.95f);
                    terrainLerp[0] = 1f - lerpValue;
                    terrainLerp[1] = lerpValue;
                }
                if (posY <= 0.05f)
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
