/*
 * On start, repaints the terrain's splatmap from height with two layers. Heights of 0.05 or less
 * are all layer 0, heights above 1 are all layer 1, and in between the layer 1 weight equals the
 * height. The weights are normalized per cell and written in one SetAlphamaps call.
 */
using UnityEngine;
using System.Linq;

public class PaintTerrain3 : MonoBehaviour {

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

				if(height > 1f)
				{
					splat[1] = 1;
				}
				else if(height <= 1f && height > 0.05f)
				{
					// Height 0.4 gives 0.4 layer 1 and 0.6 layer 0; every branch already sums to
					// 1, so the division below leaves the weights unchanged.
					float x1 = height/1f;
					splat[1] = x1;
					splat[0] = 1-x1;
				}
				else if(height <= 0.05f)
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
