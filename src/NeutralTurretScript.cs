/*
 * Tags the turret's renderers so outpost recoloring skips them, raises it by 90 at start, and
 * clears its target whenever it is re-enabled.
 */
using UnityEngine;

public class NeutralTurretScript : MonoBehaviour {

	SciFiTurret sciFiTurret;

	void Awake () {
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer> ()) 
		{
			r.tag = "Turret";
		}
	}


	void OnEnable(){
		if(sciFiTurret == null){
			return;
		}
		sciFiTurret.target = null;
	}

	void Start () {
		sciFiTurret = GetComponent<SciFiTurret>();
		sciFiTurret.SetRaiseBy(90);
	}
}
