/*
 * Wraps a planet GameObject. It caches the planet's SpaceObject and builds a Satellite for each of
 * nChildren, taking each satellite's object from the planet's transform children at a fixed
 * offset.
 */
using UnityEngine;

public class Planet {
    public short nsatellites;
    public Satellite[] satellites;

    public GameObject planetObject;
    public SpaceObject planetObjectComponent;

    public void LoadPlanet(GameObject planetGameObject) {
        planetObject = planetGameObject;
        planetObjectComponent = planetObject.GetComponent<SpaceObject>();
        nsatellites = planetObjectComponent.nChildren;
        satellites = new Satellite[nsatellites];

        for (int i = 0; i < nsatellites; i++) {
            satellites[i] = new Satellite();
            if (planetObjectComponent.hasRings) {
                // Satellites start at child 4 when the planet has rings and at child 3 otherwise.
                // Changing the child order breaks this lookup.
                satellites[i].LoadSatellite(planetObject.transform.GetChild(i + 4).gameObject);
            } else {
                satellites[i].LoadSatellite(planetObject.transform.GetChild(i + 3).gameObject);
            }
        }
    }
}
