/*
 * Sets a 1280x720 full-screen resolution and turns on trees and foliage for every terrain at
 * quality level 2. It caps the frame rate at 30 on the two listed graphics devices and at 60
 * otherwise.
 */
using UnityEngine;

public class GraphicsSettings : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		Screen.SetResolution (1280, 720, true);
		if (QualitySettings.GetQualityLevel() == 2) {
			Terrain[] terrains = FindObjectsOfType(typeof(Terrain)) as Terrain[];
			foreach(Terrain terrain in terrains) {
				terrain.drawTreesAndFoliage = true;
			}
		}
		if (SystemInfo.graphicsDeviceName == "Adreno (TM) 320" || SystemInfo.graphicsDeviceName == "Adreno (TM) 330") {
			Application.targetFrameRate = 30;
		} else {
			Application.targetFrameRate = 60;
		}
	}
}
