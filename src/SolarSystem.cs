/*
 * Loads a star system from its GameObject. It places the system from right ascension, declination
 * and distance. It builds Star and Planet wrappers from its children in order and accumulates the
 * barycenter's mass and bounding radius. The lookup methods map indices to SpaceObjects, with
 * planet numbering that counts the system's own planets first and then each star's planets in
 * turn.
 */
using UnityEngine;

public class SolarSystem {
    public string name;
    public short nstars;
    public Star[] stars;
    public short nplanets;
    public Planet[] planets;

    public GameObject solarSystemObject;
    public StarSystemObject solarSystemComponent;

    public SpaceObject barycenter;

    public Color color = new Color(0, 255, 0);

    public void LoadSolarSystem(GameObject systemGameObject) {
        solarSystemObject = systemGameObject;

        name = solarSystemObject.name;
        solarSystemComponent = solarSystemObject.GetComponent<StarSystemObject>();
        barycenter = solarSystemObject.GetComponent<SpaceObject>();
        // Zeroing first means a repeated load recomputes the totals instead of adding to the old
        // ones.
        barycenter.mass = 0;
        solarSystemComponent.totalMass = 0;
        barycenter.radius = 0;

        nstars = solarSystemComponent.nstars;
        nplanets = solarSystemComponent.nplanets;
        barycenter.nChildren = nstars;

        Vector3 position = new Vector3(1.0f, 0.0f, 0.0f);

        // The unit x vector is turned by declination about z and by negative right ascension about
        // y, in degrees. An RA and declination of 0 leave it on +x.
        position = Quaternion.Euler(0, -solarSystemComponent.rightAscension, solarSystemComponent.declination) * position;

        position *= solarSystemComponent.distanceFromSun * Constants.ly;

        solarSystemObject.transform.localPosition = position;
        solarSystemComponent.newtonianPosition = position;

        // Child 0 is skipped. Stars and then the system's own planets take the next children in
        // order through this shared counter.
        int childsIndex = 1;

        stars = new Star[nstars];
        for (int i = 0; i < nstars; i++) {
            stars[i] = new Star();
            stars[i].LoadStar(solarSystemObject.gameObject.transform.GetChild(childsIndex++).gameObject);

            barycenter.mass += stars[i].starComponent.mass * Constants.Msun;

            // The radius is the largest of each star's radius, its semimajor axis and its planets'
            // semimajor axes, then the system planets' axes, and finally a fixed cap.
            barycenter.radius = Mathf.Max(barycenter.radius, stars[i].starComponent.radius * Constants.Rsun);
            barycenter.radius = Mathf.Max(barycenter.radius, (float)stars[i].starComponent.semimajorAxis);
            for (int j = 0; j < stars[i].nplanets; j++) {
                barycenter.radius = Mathf.Max(barycenter.radius, (float)stars[i].planets[j].planetObjectComponent.semimajorAxis);
            }
        }

        planets = new Planet[nplanets];
        for (int i = 0; i < nplanets; i++) {
            planets[i] = new Planet();
            planets[i].LoadPlanet(solarSystemObject.gameObject.transform.GetChild(childsIndex++).gameObject);
            barycenter.radius = Mathf.Max(barycenter.radius, (float)planets[i].planetObjectComponent.semimajorAxis);
        }

        barycenter.radius = Mathf.Min(barycenter.radius, 5.4399993e+13f);

        // totalMass is copied only after every star's mass has been added.
        solarSystemComponent.totalMass = barycenter.mass;
    }

    public Planet getPlanet(int planetIndex) {
        // With 2 own planets and stars holding 3 and 1, index 4 gives stars[0].planets[2], 5 gives
        // stars[1].planets[0] and 6 gives null.
        if (planetIndex < nplanets) {
            return planets[planetIndex];
        }
        planetIndex -= nplanets;
        for (int i = 0; i < nstars; i++) {
            if (planetIndex < stars[i].nplanets) {
                return stars[i].planets[planetIndex];
            }
            planetIndex -= stars[i].nplanets;
        }
        return null;
    }

    public SpaceObject getObject(int planetIndex, int satelliteIndex) {
        // A negative planet index returns the barycenter whatever the satellite index is.
        if (planetIndex < 0) {
            return barycenter;
        }
        Planet parentPlanet = getPlanet(planetIndex);
        if (satelliteIndex < 0) {
            return parentPlanet.planetObjectComponent;
        }
        return parentPlanet.satellites[satelliteIndex].satelliteObjectComponent;
    }

    public SpaceObject getObject(int starIndex, int planetIndex, int satelliteIndex) {
        // A star is returned only when both indices are negative. Otherwise starIndex is ignored
        // and planetIndex uses the combined numbering of getPlanet.
        if (planetIndex < 0 && satelliteIndex < 0) {
            return stars[starIndex].starComponent;
        } else {
            return getObject(planetIndex, satelliteIndex);
        }
    }

    public short getTotalPlanets() {
        // The count follows getPlanet's numbering, so valid planet indices run from 0 to the
        // result minus 1.
        short retval = 0;
        retval += nplanets;
        for (short starIndex = 0; starIndex < nstars; starIndex++) {
            retval += stars[starIndex].nplanets;
        }
        return retval;
    }
}
