/*
 * Each frame, follows Globals.launchDisabled: when it is set, the launch button is disabled and
 * its image and child text are tinted red. Otherwise the button is enabled and tinted green. The
 * Image must be on the same object as the Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignLaunchButton : MonoBehaviour {

  private Button buttonObject;
  private Image buttonImage;
  private Text buttonText;

  void Start () {
    this.buttonObject = this.GetComponent<Button> ();
    this.buttonImage  = this.GetComponent<Image> ();
    this.buttonText   = this.GetComponentInChildren<Text> ();
	}

	void Update () {
    if (Globals.launchDisabled) {
      this.buttonObject.enabled = false;
      this.buttonImage.color = Color.red;
      this.buttonText.color  = Color.red;
    }
    else {
      this.buttonObject.enabled = true;
      this.buttonImage.color = Color.green;
      this.buttonText.color  = Color.green;
    }
	}
}
