/*
 * Scales a health bar to its parent's HealthScript health and, for shielded units, swaps GreenBar
 * and RedBar materials as the shield rises and falls.
 */
using UnityEngine;

public class HealthBarScript : MonoBehaviour 
{
	HealthScript healthScript;
	float maxHealth;
	float baseXScale;
	Renderer renderer;
	bool hasShield;
	bool prevHasShield;
    
    void Start() {
		healthScript = transform.parent.GetComponent<HealthScript>();
		maxHealth = healthScript.maxHealth;
		baseXScale = transform.localScale.x;
		renderer = GetComponent<Renderer>();
		hasShield = healthScript.CheckHasShield();
    }

    void Update () 
    {
        // Width is baseXScale times health over the max read in Start; base 2 at 50 of 100 health
        // gives 1.
        transform.localScale = new Vector3(
        	baseXScale * healthScript.health / maxHealth,
        	transform.localScale.y,
        	transform.localScale.z);
        if (hasShield) ShowShield();
    }

    void ShowShield() {
    	// prevHasShield starts false, so no material loads until the shield is first reported up.
    	if (healthScript.CheckShield() == prevHasShield) return;
    	if (!prevHasShield) renderer.material = (Material)Resources.Load("Materials/GreenBar");
    	else renderer.material = (Material)Resources.Load("Materials/RedBar");
    	prevHasShield = !prevHasShield;
    }
}
