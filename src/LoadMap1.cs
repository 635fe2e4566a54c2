using UnityEngine;

/// <summary>
/// Opens Map3 as soon as this object starts.
/// </summary>
public class LoadMap1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		LoadMap();
	}

	void LoadMap(){
		Application.LoadLevel("Map3");
	}
}
