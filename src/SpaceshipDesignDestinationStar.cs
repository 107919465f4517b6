/*
 * Copies SpaceshipDesignScreen.destinationSolarSystemName into the attached Text at Start and
 * again every frame, so later changes show up.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignDestinationStar : MonoBehaviour {

  private Text textSpaceshipDestinationStar;

	void Start () {
    this.textSpaceshipDestinationStar = this.GetComponent<Text> ();
    this.textSpaceshipDestinationStar.text = SpaceshipDesignScreen.destinationSolarSystemName;
	}
	
	void Update () {
    this.textSpaceshipDestinationStar.text = SpaceshipDesignScreen.destinationSolarSystemName;
	}
}
