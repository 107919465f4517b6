/*
 * Copies SpaceshipDesignScreen.destinationPlanetName into the attached Text at Start and again
 * every frame, so later changes show up.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignDestinationPlanet : MonoBehaviour {

  private Text textSpaceshipDestinationPlanet;

	void Start () {
    this.textSpaceshipDestinationPlanet = this.GetComponent<Text> ();
    this.textSpaceshipDestinationPlanet.text = SpaceshipDesignScreen.destinationPlanetName;
	}
	
	void Update () {
    this.textSpaceshipDestinationPlanet.text = SpaceshipDesignScreen.destinationPlanetName;
	}
}
