/*
 * Holds a satellite GameObject and its SpaceObject, both set by LoadSatellite, which
 * Planet.LoadPlanet calls.
 */
using UnityEngine;

public class Satellite {
    public GameObject satelliteObject;
    public SpaceObject satelliteObjectComponent;

    public void LoadSatellite(GameObject satelliteGameObject) {
        satelliteObject = satelliteGameObject;
        satelliteObjectComponent = satelliteObject.GetComponent<SpaceObject>();
    }
}
