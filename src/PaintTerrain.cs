/*
 * On start, repaints the terrain's splatmap from height alone. For each alphamap cell it samples
 * the heightmap at the matching fraction, picks weights for layers 0 to 2 by height band,
 * normalizes them to sum to 1, and writes the whole map in one SetAlphamaps call.
 */
using UnityEngine;
using System.Linq;

public class PaintTerrain : MonoBehaviour {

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
				
				if(height >= 6.05){
					splat[1] = 1;
				}
				
				// Height 2.95 gives x1 = 0.5, which is half layer 2 and half layer 1.
				if(height < 5.95f && height >= 0.05f){
					float x1 = Mathf.Clamp01(height/5.9f);
					splat[2] = 1 - x1;
					splat[1] = x1;
				}
				if(height < 6.05f && height >= 5.95f){
					splat[0] = 1;
				}
				if(height < 0.05f){
					splat[2] = 1;
				}
				// This overrides the full layer 1 weight set above for heights below 7.55: at 6.8,
				// t is 0.5, giving half layer 0 and half layer 1, while above 7.55 layer 1 stays
				// full.
				if(height >= 6.05f && height < 7.55f){
					float t = ((height-6.05f)/1.5f);
					splat[0] = 1-t;
					splat[1] = t;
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
