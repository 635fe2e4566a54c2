using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives a HUD slider and recolours its fill image, which must sit at child path "Fill Area/Fill".
/// </summary>
public class PostSliderScript : MonoBehaviour {

	Slider slider;
	Image image;

	void Awake () {
		slider = GetComponent<Slider>();
		image = transform.Find("Fill Area/Fill").GetComponent<Image>();
	}
	public void SetBlue(){
		image.color = new Color(0f, 0f, 255f); //Set the image to blue.
	}
	public void SetRed(){
		image.color = new Color(255f, 0f, 0f); //Set the image to red.
	}
	public void SetYellow(){
		image.color = new Color(255f, 255f, 0f); //Set the image to yellow.
	}
	public void SetFill(float x){
		slider.value = x;
	}

}
