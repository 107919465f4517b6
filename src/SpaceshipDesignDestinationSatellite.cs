/*
 * Copies SpaceshipDesignScreen.destinationSatelliteName into the attached Text at Start and again
 * every frame, so later changes appear on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignDestinationSatellite : MonoBehaviour {

  private Text textSpaceshipDestinationSatellite;

	void Start () {
    this.textSpaceshipDestinationSatellite = this.GetComponent<Text> ();
    this.textSpaceshipDestinationSatellite.text = SpaceshipDesignScreen.destinationSatelliteName;
	}
	
	void Update () {
    this.textSpaceshipDestinationSatellite.text = SpaceshipDesignScreen.destinationSatelliteName;
	}
}
