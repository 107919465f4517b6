using UnityEngine;

public class Star {
	private const int STAR_OBJECTS = 4;
	public short nplanets;
	public Planet[] planets;
	public GameObject starObject;
	public SpaceObject starComponent;



	//Load part of the solar system (star and all of its planets)
	public void LoadStar(GameObject starGameObject) {
		starObject = starGameObject;
		starComponent = starGameObject.GetComponent<SpaceObject> ();
		nplanets = starComponent.nChildren;
		planets = new Planet[nplanets];
		for (int i = 0; i < nplanets; i++) {
			planets [i] = new Planet ();
			// The first four children of a star object are its own parts; planets start at child
			// index 4, in the order given by nChildren.
			planets [i].LoadPlanet (starObject.transform.GetChild (i + STAR_OBJECTS).gameObject);
		}
	}
}
