/*
 * Paints the attached terrain's splat map once at startup from height, across three texture
 * layers. Each alphamap cell reads its nearest heightmap sample. Layer 0 covers heights up to 0.05
 * and blends into layer 1 up to 2.95. Layer 1 stands alone up to 3.05, then blends into layer 2 up
 * to 6.05, and layer 2 alone covers everything higher. The weights are divided by their sum,
 * stored, and applied with one SetAlphamaps call.
 */
using System.Linq;
using UnityEngine;

public class PaintTerrain6 : MonoBehaviour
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

                // Sets layer 2 for any height above 3.05. For heights up to 6.05, the next block
                // replaces this weight with the blend value.
                if (posY > 3.05)
                {
                    terrainLerp[2] = 1f;
                }
                if (posY <= 6.05 && posY > 3.05f)
                {
                    var lerpValue = ((posY - 3.05f) / 3f);
                    terrainLerp[2] = lerpValue;
                    terrainLerp[1] = 1f - lerpValue;
                }
                if (posY <= 3.05f && posY > 2.95f)
                {
                    terrainLerp[1] = 1f;
                }
                if (posY <= 2.95 && posY > 0.05f)
                {
                    // A height of 1.5 gives 1.45 / 2.9 = 0.5, so layers 0 and 1 each get 0.5.
                    float lerpValue = ((posY - 0.05f) / 2.9f);
                    terrainLerp[1] = lerpValue;
                    terrainLerp[0] = 1f - lerpValue;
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
