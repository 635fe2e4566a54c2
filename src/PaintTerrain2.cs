/*
 * On start, repaints the terrain's splatmap from height with two layers. Heights of 0.05 or less
 * and the band near 6 go to layer 0, heights above 6 go to layer 1, and heights in between blend,
 * with layer 0 rising as height/6. The weights are normalized per cell before one SetAlphamaps
 * call.
 */
using UnityEngine;
using System.Linq;

public class PaintTerrain2 : MonoBehaviour {

	void Start () {
		
		Terrain terrain = GetComponent<Terrain>();
		TerrainData terrainData = terrain.terrainData;
		float[,,] map = new float[terrainData.alphamapWidth, terrainData.alphamapHeight, terrainData.alphamapLayers];
		
		
		for (int y = 0; y < terrainData.alphamapHeight; y++)
		{
			for (int x = 0; x < terrainData.alphamapWidth; x++)
			{
				float y_01 = (float)y/(float)terrainData.alphamapHeight;
				float x_01 = (float)x/(float)terrainData.alphamapWidth;
				
				float height = terrainData.GetHeight(Mathf.RoundToInt(y_01 * terrainData.heightmapHeight),Mathf.RoundToInt(x_01 * terrainData.heightmapWidth));
				
				Vector3 normal = terrainData.GetInterpolatedNormal(y_01,x_01);
				 
				float steepness = terrainData.GetSteepness(y_01,x_01);
				
				float[] splat = new float[terrainData.alphamapLayers];
				
				if(height > 6)
				{
					splat[1] = 1;
				}
				if(height < 6 && height > 0.05f)
				{
					// Height 1.5 gives 0.25 layer 0 and 0.75 layer 1.
					float x1 = height/6;
					splat[0] = x1;
					splat[1] = 1-x1;
				}
				if(height < 6.05f && height > 5.95f)
				{
					// This sets layer 0 on top of any weight already set, so normalizing matters:
					// at 6.02 both layers are 1 and each ends at 0.5.
					splat[0] = 1;
				}
				if(height <= 0.05f)
				{
				 	splat[0] = 1;
				}
				
				float z = splat.Sum();
				
				for (int i = 0; i < terrainData.alphamapLayers; i++)
				{
					splat[i] /= z;
					map[x, y, i] = splat[i];
				}
				
			}
		}
		
		terrainData.SetAlphamaps(0, 0, map);
	}
}
