/*
 * Half a second after Start, attaches a hidden health bar above the object; HideHealthbar and
 * ShowHealthbar toggle its renderer.
 */
using UnityEngine;

public class InitializeAI : MonoBehaviour {
    public GameObject healthbar;
    private GameObject myHealthBar;
    public float BarHeight = 5.5f;

    // Use this for initialization
    void Start () {
        Invoke("SpawnHealthBar", .5f);
	}

    public void HideHealthbar()
    {
        // Calls made before the delayed spawn find no bar and do nothing.
        if (myHealthBar != null)
        {
            myHealthBar.GetComponent<Renderer>().enabled = false;
        }
    }

    public void ShowHealthbar()
    {
        if (myHealthBar != null)
        {
            myHealthBar.GetComponent<Renderer>().enabled = true;
        }
    }

    private void SpawnHealthBar()
    {
        // The height scales with the object's own Y scale: BarHeight 5.5 on a unit scaled 2 puts
        // the bar 11 units up. The local scale is set after parenting, so it is relative to the
        // parent.
        myHealthBar = (GameObject)Instantiate(healthbar, transform.position + Vector3.up * BarHeight * transform.localScale.y, Quaternion.identity);
        myHealthBar.transform.parent = transform;
        myHealthBar.transform.localScale = new Vector3(8f, .8f, .02f);
        myHealthBar.GetComponent<Renderer>().enabled = false;
    }
}
