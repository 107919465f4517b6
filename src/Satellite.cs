using UnityEngine;

/// <summary>
/// Holds a moon's object and its SpaceObject component.
/// </summary>
public class Satellite {
    public GameObject satelliteObject;
    public SpaceObject satelliteObjectComponent;

    public void LoadSatellite(GameObject parent) {
        satelliteObject = parent;
        satelliteObjectComponent = satelliteObject.GetComponent<SpaceObject>();
    }
}
