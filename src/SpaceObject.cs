/*
 * Models one celestial body (star system, star, planet, satellite or spaceship) as a Unity
 * component. init converts its catalog values in place to kilograms, metres and radians, finds its
 * child objects by index, reads its parent body from the scene hierarchy and then moves itself
 * under Universe.observableUniverse. Each frame, updatePosition places the body by Kepler's
 * equations relative to the parent's local position and stores meanAnomaly and trueAnomaly.
 * calculateOrbitalSpeed, its finite-difference variant and getLagrangePoint later read those
 * stored values. For stars, updatePosition also drives light, lens flare, collider and apparent
 * magnitude from the camera distance.
 */
using UnityEngine;
using System;

public class SpaceObject : MonoBehaviour
{

    // STAR SYSTEM
    // STAR
    // PLANET
    // SATELLITE
    public spaceObjectType objectType;
    public bool irregular;
    public bool hasRings;
    public string starClass;
    public short nChildren;

    // KEPLER
    public double axialTilt;
    public double inclination;
    /// <summary>
    /// Given in degrees at the start of 2000; init converts it to radians and derives meanAnomaly0
    /// from it.
    /// </summary>
    public double meanAnomaly2000;
    /// <summary>
    /// Mean anomaly, in radians, at millisecond zero of the DateTime tick clock. The mean anomaly
    /// at any millisecond time t is meanAnomaly0 + translation_w * (t mod
    /// translationPeriodMilliseconds).
    /// </summary>
    public double meanAnomaly0;
    public double trueAnomaly;
    public double meanAnomaly;
    public double longAscendingNode;
    public double argPeriapsis;
    public double rotationPeriod;
    /// <summary>
    /// Orbital period in days; init turns it into translation_w and translationPeriodMilliseconds,
    /// and zero means no orbital motion.
    /// </summary>
    public double translationPeriod;
    /// <summary>
    /// Only bodies with a positive value are moved by updatePosition.
    /// </summary>
    public double semimajorAxis;
    public double eccentricity;


    // PHYSICS
    public float mass;
    public float radius;
    /// <summary>
    /// Set by init: one AU for star systems and single stars, otherwise computed against the parent
    /// through Utils.
    /// </summary>
    public double hillSphereRadius;
    public double realHillSphereRadius;
    public float albedo;
    public float surfaceTemperature;
    public float atmosphericPressure;
    /// <summary>
    /// Defaults to 1 so the modulo in the anomaly formulas never divides by zero when
    /// translationPeriod is zero. With translation_w also zero, the mean anomaly then stays at
    /// meanAnomaly0.
    /// </summary>
    public long translationPeriodMilliseconds = 1;
    public float luminosity;
    /// <summary>
    /// Compressed luminosity, 10·L^(1/8), set by init for stars; it scales lens-flare brightness
    /// and getStarLightIntesity. For L = 256 it is 10·2 = 20.
    /// </summary>
    float correctedLuminosity;

    // VISUALIZATION
    public Color color = new Color(255, 255, 255);
    /// <summary>
    /// Mean motion in radians per millisecond, from setTranslationW.
    /// </summary>
    public double translation_w;
    /// <summary>
    /// Cached sines and cosines of node and inclination, filled at the end of init after the angles
    /// become radians. Every position and velocity formula reads these instead of the angles.
    /// </summary>
    public double cosAscendingNode;
    public double sinAscendingNode;
    public double cosInclination;
    public double sinInclination;

    // SURFACE
    public float surfaceGravity;
    /// <summary>
    /// First child for every initialized type except star systems. Its SpaceSurface component
    /// handles rotation, atmosphere, materials and flares.
    /// </summary>
    GameObject surfaceObject = null;
    SpaceSurface surfaceComponent = null;


    // SHADOW REGIONS OVER PLANET FROM RINGS
    GameObject shadowObject = null;

    // STAR PLANET RELATION
    // UNIQUE ID
    short _solarSystemIndex = -1;
    short _starIndex = -1;
    short _planetIndex = -1;
    short _satelliteIndex = -1;
    // FOR STARS
    Light lightComponent;
    LensFlare lensFlareComponent;
    SphereCollider surfaceSphereColider;

    // PARENT STAR SYSTEM
    public SpaceObject parentSpaceObject = null;

    // FOR SPACESHIP
    public Spaceship spaceshipObject;

    // PARENT STAR
    public SpaceObject parentStar = null;

    // LABEL
    public GameObject label = null;
    public GameObject farFlare = null;
    /// <summary>
    /// Orbit drawing, initialized in init and switched on or off each frame by updatePosition.
    /// </summary>
    Trajectory trajectory = new Trajectory();
    // INFO
    public float absoluteMagnitude = 12;
    public float apparentMagnitude = 12;
    public string infoUrl = "";
    public string infoUrlNasa = "";

    /// <summary>
    /// Magnitude correction for the star's rest temperature. updatePosition subtracts it from the
    /// shifted correction, so with no Doppler shift the magnitude is unchanged.
    /// </summary>
    public float defaultMagnitudeCorrection;

    // UNLOCKED STATUS
    [HideInInspector]
    public bool unlockedObject = false;

    void Start()
    {


    }

    /// <summary>
    /// Read-only views of the indices set by init or setIndex; -1 means not assigned.
    /// </summary>
    public short solarSystemIndex
    {
        get { return _solarSystemIndex; }
    }

    public short starIndex
    {
        get { return _starIndex; }
    }

    public short planetIndex
    {
        get { return _planetIndex; }
    }

    public short satelliteIndex
    {
        get { return _satelliteIndex; }
    }


    /// <summary>
    /// Sets the identity indices and runs one-time setup. Values are converted in place (solar
    /// units to kg and m, degrees to radians, days to ms), so each field must still hold its input
    /// units when this runs. Child order is fixed by type: stars use surface, light, label and far
    /// flare at 0 to 3. Ringed planets and satellites have the shadow at 1, which shifts label and
    /// far flare to 2 and 3.
    /// </summary>
    public void init(short ss = -1, short s = -1, short p = -1, short m = -1)
    {
        _solarSystemIndex = ss;
        _starIndex = s;
        _planetIndex = p;
        _satelliteIndex = m;

        if (objectType == spaceObjectType.STAR_SYSTEM)
        {
            // HYPOTETICAL
            hillSphereRadius = Constants.AU;
            realHillSphereRadius = Constants.AU;
            label = gameObject.transform.GetChild(0).gameObject;
        }
        else if (objectType == spaceObjectType.STAR)
        {
            // CONVERT TO KG AND M
            mass = mass * Constants.Msun;
            radius = radius * Constants.Rsun;
            color = Utils.getStarColor(surfaceTemperature, 1.0f);

            lensFlareComponent = GetComponent<LensFlare>();
            lensFlareComponent.color = color;
            surfaceObject = gameObject.transform.GetChild(0).gameObject;
            lightComponent = gameObject.transform.GetChild(1).gameObject.transform.GetComponent<Light>();
            label = gameObject.transform.GetChild(2).gameObject;
            farFlare = gameObject.transform.GetChild(3).gameObject;

            lightComponent.color = color;

            // Stefan–Boltzmann scaling in solar units: L = (R/Rsun)²·(T/Tsun)⁴. A star twice the
            // Sun's radius at the Sun's temperature gives L = 4, so light intensity and flare
            // brightness start at 8.
            luminosity = Mathf.Pow(radius / Constants.Rsun, 2) * Mathf.Pow(surfaceTemperature / Constants.Tsun, 4);
            correctedLuminosity = 10f * Mathf.Pow(luminosity, (float)1.0 / 8.0f);
            lightComponent.range = luminosity * 2f * Constants.AU * Globals.Scale;
            lightComponent.intensity = 2f * luminosity;
            lensFlareComponent.brightness = 2f * luminosity;

            surfaceSphereColider = surfaceObject.transform.GetComponent<SphereCollider>();

            // COMPUTE STAR ABSOLUTE MAGNITUDE
            absoluteMagnitude = Constants.AbsoluteMagnitudeSun - 2.5f * Mathf.Log10(luminosity);


            // Absolute magnitude above is the Sun's minus 2.5·log10(L), so L = 100 makes it five
            // magnitudes brighter. The peak value here feeds the magnitude correction that
            // updatePosition uses again in its Doppler step.
            float peakFrequency = surfaceTemperature * 0.10352f;
            defaultMagnitudeCorrection = Utils.calculateMagnitudeCorrection(peakFrequency);

        }
        else if (objectType == spaceObjectType.PLANET || objectType == spaceObjectType.SATELLITE)
        {
            if (this.hasRings == true)
            {
                shadowObject = gameObject.transform.GetChild(1).gameObject;
                // The ring-shadow child is scaled uniformly to the body's radius.
                shadowObject.transform.localScale = Vector3.one * this.radius;
                label = gameObject.transform.GetChild(2).gameObject;
                farFlare = gameObject.transform.GetChild(3).gameObject;
            }
            else
            {
                label = gameObject.transform.GetChild(1).gameObject;
                farFlare = gameObject.transform.GetChild(2).gameObject;
            }

        }
        if (objectType != spaceObjectType.STAR_SYSTEM)
        {
            if (objectType != spaceObjectType.SPACESHIP)
            {
                // The parent is read from the scene hierarchy before reparenting, so init must run
                // while the object is still a child of its parent body. Afterwards every body sits
                // directly under the observable universe, and positions are built from the
                // parent's localPosition.
                parentSpaceObject = transform.parent.GetComponent<SpaceObject>();
                transform.parent = Universe.observableUniverse.transform;
                // CONVERTE INCLINATION TO RELATIVE
                inclination = inclination + parentSpaceObject.axialTilt * 180 / Math.PI;
                // Axial tilt becomes relative to the same reference as the adjusted inclination.
                axialTilt += inclination;
                longAscendingNode = longAscendingNode + parentSpaceObject.longAscendingNode * 180 / Math.PI;
                // A star alone in its system gets a fixed one-AU sphere instead of one computed
                // against the system object.
                if (objectType == spaceObjectType.STAR && Universe.solarSystems[ss].nstars == 1)
                {
                    hillSphereRadius = Constants.AU;
                    realHillSphereRadius = Constants.AU;
                }
                else
                {
                    hillSphereRadius = Utils.calculateHillSphere(parentSpaceObject, this);
                    realHillSphereRadius = Utils.calculateRealHillSphere(parentSpaceObject, this);
                }
                surfaceObject = gameObject.transform.GetChild(0).gameObject;
                surfaceComponent = surfaceObject.GetComponent<SpaceSurface>();
                surfaceComponent.init();

                // translation_w must be set before meanAnomaly0 is computed, because that formula
                // uses it.
                setTranslationW(translationPeriod);

                if (translationPeriod != 0)
                {
                    // CONVERT TO MS TO INCREASE PRECISION
                    translationPeriodMilliseconds = (long)(translationPeriod * 24 * 3600 * 1000);
                }

                meanAnomaly2000 = meanAnomaly2000 * Constants.degToRad;
                // Rewinds the 2000 value to millisecond zero of the tick clock. The angle swept
                // between zero and 1 January 2000, taken modulo one period, is subtracted, so
                // later times only need meanAnomaly0 plus translation_w times their own remainder.
                meanAnomaly0 = meanAnomaly2000 - translation_w * ((new DateTime(2000, 1, 1).Ticks / Constants.millisecondsToTicks) % translationPeriodMilliseconds);

                // Bodies without a radius keep their previous surfaceGravity, avoiding a division
                // by zero.
                if (radius > 0)
                {
                    surfaceGravity = (Constants.G * mass) / Mathf.Pow(radius, 2f);
                }
                // From here on, all angles are in radians.
                inclination = inclination * Constants.degToRad;
                argPeriapsis = argPeriapsis * Constants.degToRad;
                longAscendingNode = longAscendingNode * Constants.degToRad;
                axialTilt = axialTilt * Constants.degToRad;

                cosInclination = Math.Cos(inclination);
                sinInclination = Math.Sin(inclination);
                cosAscendingNode = Math.Cos(longAscendingNode);
                sinAscendingNode = Math.Sin(longAscendingNode);

                trajectory.init(this, Color.cyan);


                // SET PARENT STAR
                if (starIndex > 0)
                {
                    // A positive starIndex selects that star of the system; zero or -1 fall back
                    // to the first star.
                    parentStar = Universe.solarSystems[solarSystemIndex].stars[starIndex].starComponent;
                }
                else
                {
                    parentStar = Universe.solarSystems[solarSystemIndex].stars[0].starComponent;
                }

                // CALCULATE ABSOLUTE MAGNITUDE
                if (objectType != spaceObjectType.STAR)
                {
                    // Planet and satellite magnitude derives from the parent star's, and grows
                    // brighter with larger radius and higher albedo; it relies on parentStar set
                    // just above.
                    absoluteMagnitude = parentStar.absoluteMagnitude - 31.57f - 5f * Mathf.Log10(Mathf.Sqrt(albedo) * this.radius / Constants.AU);
                }
            }
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Per-frame step. Spaceships delegate and return; other bodies get a camera distance, a new
    /// orbital position when they orbit, and type-specific visibility updates. It writes
    /// meanAnomaly and trueAnomaly, which the speed and Lagrange methods read.
    /// </summary>
    public void updatePosition()
    {
        if (objectType == spaceObjectType.SPACESHIP)
        {
            if (spaceshipObject != null)
            {
                spaceshipObject.updateSpaceshipPosition();
            }
            return;
        }
        // COMPUTE DISTANCE FROM CAMERA
        float dist = 0;
        if (objectType == spaceObjectType.STAR)
        {
            // Scene units are divided by Globals.Scale so the distance compares with the star's
            // radius.
            Vector3 cameraToBody = transform.position - Universe.spaceCameraComponent.transform.position;
            dist = cameraToBody.magnitude / Globals.Scale;
        }
        else
        {
            // Non-star bodies use the camera's distance to its current target, not to this body.
            dist = (float)Universe.spaceCameraComponent.getDistaceFromTarget();
        }

        // KEPLER EQUATION FOR PLANETS AND SATELLITES
        if (semimajorAxis > 0)
        {
            // Example: a one-day orbit has translation_w of about 7.27e-8 rad/ms, so 6 hours
            // (21,600,000 ms) adds π/2.
            meanAnomaly = meanAnomaly0 + translation_w * ((Globals.timeMs) % translationPeriodMilliseconds);
            // Uses the one-step eccentric anomaly approximation of the double overload, not
            // Utils.calculateEccentricAnomaly.
            trueAnomaly = calculateTrueAnomaly(meanAnomaly);
            // Conic radius r = a(1−e²)/(1+e cos ν); for e = 0.5 at periapsis (ν = 0), r =
            // a·0.75/1.5 = a/2.
            double distanceFromStar = semimajorAxis * (1 - eccentricity * eccentricity) / (1 + eccentricity * Math.Cos(trueAnomaly));

            double cosValue = Math.Cos(trueAnomaly + argPeriapsis);
            double sinValue = Math.Sin(trueAnomaly + argPeriapsis);

            Vector3 newPosition = new Vector3(0, 0, 0);
            // The orbit-plane point is rotated by periapsis argument, inclination and node, with y
            // as the axis out of the reference plane. It is then offset by whatever local position
            // the parent holds at this moment.
            newPosition.x = (float)(distanceFromStar * (cosAscendingNode * cosValue - sinAscendingNode * sinValue * cosInclination) + parentSpaceObject.gameObject.transform.localPosition.x);
            newPosition.y = (float)(distanceFromStar * sinInclination * sinValue + parentSpaceObject.gameObject.transform.localPosition.y);
            newPosition.z = (float)(distanceFromStar * (sinAscendingNode * cosValue + cosAscendingNode * sinValue * cosInclination) + parentSpaceObject.gameObject.transform.localPosition.z);

            transform.localPosition = newPosition;


            // The trajectory is hidden in full cinematic mode, when the camera is farther than 20
            // semimajor axes, or when it is nearer than 100 body radii.
            if (Globals.cinematicModeStatus == CinematicModeStatus.Full ||
                dist > 20 * semimajorAxis ||
                 dist < 100 * this.radius)
            {
                trajectory.disable();
            }
            else if (this.planetIndex != Universe.spaceCameraComponent.targetComponent.planetIndex && 2 * dist < semimajorAxis)

            {
                // It is also hidden when the camera target has another planet index and the camera
                // is within half of this orbit's semimajor axis.
                trajectory.disable();
            }

            else
            {
                trajectory.enable();
                // The trajectory receives the offset from the parent, not the absolute position.
                trajectory.update(trueAnomaly, newPosition - parentSpaceObject.gameObject.transform.localPosition);
                trajectory.draw();
            }
        }

        // TOO HIDE COLLISIONS AT DISTANCE IN PLANETS AND SATELLITES
        if (objectType == spaceObjectType.PLANET || objectType == spaceObjectType.SATELLITE)
        {
            SphereCollider surfaceCollider = surfaceObject.GetComponent<SphereCollider>();
            // Colliders beyond 200 body radii are turned off; a radius of 6.4e6 disables the
            // collider past 1.28e9.
            if ((dist / this.radius) > 200)
            {

                surfaceCollider.enabled = false;
            }
            else
            {
                surfaceCollider.enabled = true;
            }
        }
        else if (objectType == spaceObjectType.STAR)
        {
            // Beyond this distance the method returns before magnitude, colour, light or flare are
            // touched, so they keep their last values.
            if (dist < 1.8921461e18f)
            {
                // CALCULATE APPARENT MAGNITUDE
                apparentMagnitude = absoluteMagnitude - 5f * (1f - Mathf.Log10(dist / Constants.parsec));

                // Apparent magnitude above is the distance modulus m = M + 5·log10(d/parsec) − 5,
                // so at ten parsecs m equals M. The factor below stays 1 unless the Lorentz factor
                // passes the threshold.
                float relativisticLuminosityFactor = 1.0f;
                // RELATIVISTIC TEMPERATURE
                if (Globals.lorentzFactor > Constants.lorentzFactorThreshold)
                {
                    // Cosine of the angle between the ship heading and the star's unit local
                    // position.
                    float cosineOfAngle = Vector3.Dot(Globals.spaceshipDirection, transform.localPosition / transform.localPosition.magnitude);

                    // Doppler factor 1/(γ(1 − v·cosθ/c)); heading toward the star (cosθ near 1)
                    // raises it, which shifts peak frequency and colour upward.
                    relativisticLuminosityFactor = (float)(1f / (Globals.lorentzFactor * (1f - Globals.spaceshipSpeed * cosineOfAngle / Constants.c)));
                    float newPeakFrequency = surfaceTemperature * 0.10352f * relativisticLuminosityFactor;

                    // Only the change relative to the rest correction is added.
                    apparentMagnitude += (Utils.calculateMagnitudeCorrection(newPeakFrequency) - defaultMagnitudeCorrection);
                }
                color = Utils.getStarColor(surfaceTemperature, relativisticLuminosityFactor);
            }
            else
            {
                return;
            }

            // OPTIMIZATION USING THE LIGHT "range" PROPERTY
            if (dist > 1.496e14f)
            {
                // Past the distance that is also used as the light range below, light and flare
                // are switched off and nothing else is updated.
                lensFlareComponent.enabled = false;
                lightComponent.enabled = false;
                return;
            }

            // ADJUST DISTANCE

            float distRadiusRatio = dist / this.radius;
            // Brightness falls as 1/√(dist/R): with correctedLuminosity 10 and a ratio of 4, it is
            // √2·10/2 ≈ 7.07.
            lensFlareComponent.enabled = true;
            lightComponent.enabled = true;

            // The star's own collider works only within five radii.
            if (distRadiusRatio < 5)
            {
                surfaceSphereColider.enabled = true;
            }
            else
            {
                surfaceSphereColider.enabled = false;
            }

            lensFlareComponent.brightness = Constants.sqrt2 * correctedLuminosity / Mathf.Sqrt(distRadiusRatio); // THIS COMPENSATES THE HALVING OF BRIGHTNESS WHEN THE LENSFLARE IS ACTIVE
            if (distRadiusRatio < 10)
            {
                // Between five and ten radii the flare colour fades in linearly, so a ratio of 7.5
                // gives 0.5. Inside five radii the value is negative and, like any value under
                // 0.5/correctedLuminosity, is set to zero. Surface materials are refreshed only
                // within ten radii.
                float blending = (distRadiusRatio - 5f) / 5f;
                if (blending < 0.5 / correctedLuminosity)
                {
                    blending = 0;
                }
                lensFlareComponent.color = color * blending;
                updateSurfaceMaterials();
            }
            else
            {
                lensFlareComponent.color = color;
            }

            lightComponent.range = 1.496f * 100000000000000f * Globals.Scale;
            lightComponent.intensity = Constants.sqrt2 * lensFlareComponent.brightness; // THIS COMPENSATES THE HALVING OF BRIGHTNESS WHEN THE LENSFLARE IS ACTIVE;
        }
    }

    /// <summary>
    /// Passes the flag on to the surface component, which init must already have set.
    /// </summary>
    public void updateSolarFlares(bool enable)
    {
        surfaceComponent.updateSolarFlares(enable);
    }

    public double calculateTrueAnomaly(DateTime date)
    {
        // Ticks divided by millisecondsToTicks give milliseconds on the same clock that
        // meanAnomaly0 is anchored to.
        return calculateTrueAnomaly(date.Ticks / Constants.millisecondsToTicks);
    }

    /// <summary>
    /// Computes mean anomaly as calculateMeanAnomaly does, approximates eccentric anomaly with one
    /// step E = M + e·sin M, then converts with ν = atan2(√(1−e²)·sin E, cos E − e). For e = 0, E =
    /// M and ν = M; the approximation error grows with eccentricity.
    /// </summary>
    public double calculateTrueAnomaly(long time)
    {
        double value = meanAnomaly0 + translation_w * ((time) % translationPeriodMilliseconds);

        double eAnomaly = value + eccentricity * (Math.Sin(value));
        return Math.Atan2(Math.Sqrt(1 - eccentricity * eccentricity) * Math.Sin(eAnomaly), Math.Cos(eAnomaly) - eccentricity);
    }

    public double calculateMeanAnomaly(DateTime date)
    {
        return calculateMeanAnomaly(date.Ticks / Constants.millisecondsToTicks);
    }


    /// <summary>
    /// Not wrapped to 0..2π: the result lies between meanAnomaly0 and meanAnomaly0 plus just under
    /// one turn.
    /// </summary>
    public double calculateMeanAnomaly(long time)
    {
        return meanAnomaly0 + translation_w * ((time) % translationPeriodMilliseconds);
    }

    /// <summary>
    /// Same conversion as the long overload, but from a given mean anomaly; updatePosition uses
    /// this one.
    /// </summary>
    public double calculateTrueAnomaly(double meanAnomalyTmp)
    {
        double value = meanAnomalyTmp;

        double eAnomaly = value + eccentricity * (Math.Sin(value));
        return Math.Atan2(Math.Sqrt(1 - eccentricity * eccentricity) * Math.Sin(eAnomaly), Math.Cos(eAnomaly) - eccentricity);
    }


    // CONVERTS THE PERIOD DAYS TO rad/s
    void setTranslationW(double period)
    {
        // 60s*60m*24h
        period = period * (60 * 60 * 24 * 1000);

        // The result is in radians per millisecond, because the period is scaled to milliseconds:
        // one day, 86,400,000 ms, gives about 7.27e-8. A zero period leaves the body fixed.
        if (period != 0)
        {
            translation_w = (2 * Math.PI) / period;
        }
        else
        {
            translation_w = 0;
        }
    }

    // METERS
    public double calculateDistanceFromFocus(double trueAnomalyTmp)
    {
        // Same conic radius as updatePosition; a true anomaly of zero gives the periapsis distance
        // a(1−e).
        return semimajorAxis * (1 - eccentricity * eccentricity) / (1 + eccentricity * Math.Cos(trueAnomalyTmp));
    }

    // INPUT: DateTime
    // OUTPUT: POSTION Vector3
    public Vector3 calculatePosition(DateTime date)
    {

        // Uses the one-step approximation and returns a position relative to the parent, without
        // changing the stored anomalies.
        return calculatePosition(calculateTrueAnomaly(date));
    }


    // INPUT: DateTime
    // OUTPUT: POSTION Vector3
    public Vector3 calculatePositionAndUpdate(DateTime date)
    {

        // Unlike calculatePosition(DateTime), this stores meanAnomaly and trueAnomaly and solves
        // eccentric anomaly with Utils.calculateEccentricAnomaly. Later calculateOrbitalSpeed
        // calls therefore refer to this date.
        meanAnomaly = meanAnomaly0 + translation_w * ((date.Ticks / Constants.millisecondsToTicks) % translationPeriodMilliseconds);
        double eccAnomaly = Utils.calculateEccentricAnomaly(meanAnomaly, eccentricity);
        trueAnomaly = (Math.Atan2(Math.Sqrt(1 - eccentricity * eccentricity) * Math.Sin(eccAnomaly), Math.Cos(eccAnomaly) - eccentricity));
        return calculatePosition(trueAnomaly);
    }

    // INPUT: double TrueAnomnaly 
    // OUTPUT: POSTION Vector3
    public Vector3 calculatePosition(double trueAnomalyTmp)
    {

        // Position relative to the parent body: the same rotation as updatePosition, without
        // adding the parent's local position.
        double distanceFromStar = semimajorAxis * (1 - eccentricity * eccentricity) / (1 + eccentricity * Math.Cos(trueAnomalyTmp));

        double cosValue = Math.Cos(trueAnomalyTmp + argPeriapsis);
        double sinValue = Math.Sin(trueAnomalyTmp + argPeriapsis);


        Vector3 pos = new Vector3();
        pos.x = (float)(distanceFromStar * (cosAscendingNode * cosValue - sinAscendingNode * sinValue * cosInclination));
        pos.y = (float)(distanceFromStar * sinInclination * sinValue);
        pos.z = (float)(distanceFromStar * (sinAscendingNode * cosValue + cosAscendingNode * sinValue * cosInclination));

        return pos;
    }

    public bool hasAtmosphere()
    {
        // Negative pressure counts as an atmosphere; values from 0 to 0.01 inclusive do not.
        if (atmosphericPressure < 0 || atmosphericPressure > 0.01)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets only the four indices, without the rest of init's setup.
    /// </summary>
    public void setIndex(short ss, short s, short p, short m)
    {
        _solarSystemIndex = ss;
        _starIndex = s;
        _planetIndex = p;
        _satelliteIndex = m;
    }

    /// <summary>
    /// Analytic velocity in semimajorAxis units per second, built from the stored meanAnomaly and
    /// trueAnomaly, so it reflects the last updatePosition or calculatePositionAndUpdate. It sums
    /// the tangential part r·dν/dt along the derivative of the rotated direction and the radial
    /// part along the direction itself.
    /// </summary>
    public Vector3 calculateOrbitalSpeed()
    {
        Vector3 speedVector = Vector3.zero;
        // CONVERT MS TO S
        double w = 1000 * translation_w;
        double Ek = meanAnomaly + eccentricity * Math.Sin(meanAnomaly);

        // Eccentric anomaly above uses the one-step approximation again. With e = 0, elementF is 1
        // and the denominator is 1, so dν/dt reduces to w.
        double elementE = w * (1 + eccentricity * Math.Cos(meanAnomaly));
        double elementF = (1 + eccentricity) / (1 - eccentricity);
        double trueAnomalyRate = elementE * Math.Sqrt(elementF) / (Math.Pow(Math.Cos(Ek / 2), 2) + elementF * Math.Pow(Math.Sin(Ek / 2), 2));

        double cosValue = Math.Cos(trueAnomaly + argPeriapsis);
        double sinValue = Math.Sin(trueAnomaly + argPeriapsis);
        // The radius and its rate dr/dt = r e sin(v) dv/dt / (1 + e cos v) take the true anomaly
        // alone, as calculateDistanceFromFocus does.
        double distanceFromFocus = semimajorAxis * (1 - eccentricity * eccentricity) / (1 + eccentricity * Math.Cos(trueAnomaly));
        double radialSpeed = trueAnomalyRate * distanceFromFocus * (eccentricity) * Math.Sin(trueAnomaly) / (1 + eccentricity * Math.Cos(trueAnomaly));

        speedVector.x = (float)(distanceFromFocus * (cosAscendingNode * (-sinValue) * trueAnomalyRate - sinAscendingNode * cosValue * trueAnomalyRate * cosInclination) + radialSpeed * (cosAscendingNode * cosValue - sinAscendingNode * sinValue * cosInclination));
        speedVector.y = (float)(distanceFromFocus * sinInclination * cosValue * trueAnomalyRate + radialSpeed * sinInclination * sinValue);
        speedVector.z = (float)(distanceFromFocus * (sinAscendingNode * (-sinValue) * trueAnomalyRate + cosAscendingNode * cosValue * trueAnomalyRate * cosInclination) + radialSpeed * (sinAscendingNode * cosValue + cosAscendingNode * sinValue * cosInclination));

        return speedVector;
    }

    public Vector3 calculateOrbitalSpeed_highPrecision()
    {
        Vector3 vector = Vector3.zero;

        // A step of 2π·1e-5 in mean anomaly; timeStepSeconds is that step in seconds, making this a
        // forward difference in m/s.
        double meanAnomalyStep = 2 * Math.PI * 0.00001; /// 602 ms very low precision
        // For a one-day orbit the step is 86,400,000 ms × 1e-5 = 864 ms.
        double timeStepSeconds = meanAnomalyStep / (translation_w * 1000);
        // The later point is solved with Utils.calculateEccentricAnomaly, while the earlier one
        // reuses the stored trueAnomaly.
        double eccAnomaly = Utils.calculateEccentricAnomaly(meanAnomaly + meanAnomalyStep, eccentricity);
        double f2 = (Math.Atan2(Math.Sqrt(1 - eccentricity * eccentricity) * Math.Sin(eccAnomaly), Math.Cos(eccAnomaly) - eccentricity));


        double distanceFromFocus = semimajorAxis * (1 - eccentricity * eccentricity) / (1 + eccentricity * Math.Cos(trueAnomaly));
        double cosValue = Math.Cos(trueAnomaly + argPeriapsis);
        double sinValue = Math.Sin(trueAnomaly + argPeriapsis);
        double xCoordinate = distanceFromFocus * (cosAscendingNode * cosValue - sinAscendingNode * sinValue * cosInclination);
        double yCoordinate = distanceFromFocus * sinInclination * sinValue;
        double zCoordinate = distanceFromFocus * (sinAscendingNode * cosValue + cosAscendingNode * sinValue * cosInclination);

        double distanceFromFocus2 = semimajorAxis * (1 - eccentricity * eccentricity) / (1 + eccentricity * Math.Cos(f2));
        cosValue = Math.Cos(f2 + argPeriapsis);
        sinValue = Math.Sin(f2 + argPeriapsis);
        double xCoordinate2 = distanceFromFocus2 * (cosAscendingNode * cosValue - sinAscendingNode * sinValue * cosInclination);
        double yCoordinate2 = distanceFromFocus2 * sinInclination * sinValue;
        double zCoordinate2 = distanceFromFocus2 * (sinAscendingNode * cosValue + cosAscendingNode * sinValue * cosInclination);

        // The difference of the two rotated positions divided by the step gives the average
        // velocity over that step.
        vector.x = (float)((xCoordinate2 - xCoordinate) / timeStepSeconds);
        vector.y = (float)((yCoordinate2 - yCoordinate) / timeStepSeconds);
        vector.z = (float)((zCoordinate2 - zCoordinate) / timeStepSeconds);

        return vector;
    }

    // g = G * (m1)/r^2
    public float calculateGravity(float distance)
    {
        // Acceleration at a distance from the centre; for stars, init has already turned mass into
        // kg.
        return Constants.G * mass / (distance * distance);
    }

    /// <summary>
    /// Updates and returns apparentMagnitude; types other than star, planet and satellite get the
    /// fixed value 12.
    /// </summary>
    public float calculateApparentMagnitude()
    {
        // VISIBLE MAGNITUDE
        if (objectType == spaceObjectType.PLANET || objectType == spaceObjectType.SATELLITE)
        {
            Vector3 cameraToBody = this.transform.position - Universe.spaceCameraComponent.transform.position;
            Vector3 starToBody = this.transform.localPosition - parentStar.transform.localPosition;
            float d1 = cameraToBody.magnitude / Globals.Scale;
            float d2 = starToBody.magnitude;
            // Phase angle, in radians, between the camera-to-body and star-to-body directions.
            float w = Vector3.Angle(cameraToBody / d1, starToBody / d2) * Mathf.PI / 180.0f;
            // Lambert-sphere phase law: it is 2/3 at full phase (angle 0), about 0.21 at π/2, and
            // zero at π.
            float phase = 2.0f / 3.0f * ((1 - (w / Mathf.PI)) * Mathf.Cos(w) + (1.0f / Mathf.PI) * Mathf.Sin(w));

            float rayLenght = d1 * d2 / Constants.AU2;

            // m = H + 5·log10(d1·d2/AU²) − 2.5·log10(phase); with both distances one AU and a
            // phase of 2/3, the result is H + 0.44.
            apparentMagnitude = absoluteMagnitude + 2.5f * Mathf.Log10(rayLenght * rayLenght / phase);
        }
        else
        {
            if (objectType == spaceObjectType.STAR)
            {
                Vector3 cameraToBody = this.transform.position - Universe.spaceCameraComponent.transform.position;
                float dist = cameraToBody.magnitude / Globals.Scale;
                // Same distance modulus as in updatePosition.
                apparentMagnitude = absoluteMagnitude - 5f * (1f - Mathf.Log10(dist / Constants.parsec));
            }
            else
            {
                apparentMagnitude = 12;
            }
        }
        return apparentMagnitude;
    }

    public LensFlare getLensFlare()
    {
        return lensFlareComponent;
    }

    public GameObject getSurfaceInstance()
    {
        // Returns a new clone on each call, and the caller owns it.
        return Instantiate(surfaceObject);
    }

    public float getStarLightIntesity(float distanceFromStar)
    {
        float lightIntensity = 0.0f;
        if (objectType == spaceObjectType.STAR)
        {
            float distRadiusRatio = distanceFromStar / this.radius;
            // Same falloff as the flare brightness, but with factor 2 rather than √2:
            // correctedLuminosity 10 at 100 radii gives 2. Any non-star returns zero.
            lightIntensity = 1.0f * 2f * correctedLuminosity / Mathf.Sqrt(distRadiusRatio);
        }

        return lightIntensity;
    }

    /// <summary>
    /// This helper and updateSurface need surfaceComponent, which init sets for every type except
    /// star systems and spaceships.
    /// </summary>
    public void updateSurfaceMaterials()
    {
        surfaceComponent.updateMaterials();
    }

    public void updateSurface()
    {
        surfaceComponent.UpdateRotation();
        surfaceComponent.UpdateAtmosphere();
    }

    public Vector3 getRotationAxis()
    {
        // The surface child's up vector serves as the spin axis.
        return surfaceObject.transform.up;
    }

    public bool isPurchased()
    {
        bool purchased = false;
        switch (objectType)
        {
            case spaceObjectType.STAR:
            case spaceObjectType.PLANET:
            case spaceObjectType.SATELLITE:
                // Stars, planets and satellites are checked by solar system and planet index, so a
                // satellite shares its planet's purchase state.
                purchased = IAP_Manager.isUnlocked(solarSystemIndex, planetIndex);
                break;
            case spaceObjectType.SPACESHIP:
            case spaceObjectType.SPACE_STATION:
            case spaceObjectType.BLACK_HOLE:
            default:
                // Every other type counts as purchased.
                purchased = true;
                break;
        }
        return purchased;
    }

    public bool isUnlockable()
    {
        bool unlockable = false;
        // Only unpurchased stars, planets and satellites can be unlockable; every other case
        // returns false.
        if (isPurchased() == false)
        {
            switch (objectType)
            {
                case spaceObjectType.STAR:
                case spaceObjectType.PLANET:
                case spaceObjectType.SATELLITE:
                    unlockable = IAP_Manager.isUnlockable(solarSystemIndex, planetIndex);
                    break;
                case spaceObjectType.SPACESHIP:
                case spaceObjectType.SPACE_STATION:
                case spaceObjectType.BLACK_HOLE:
                default:
                    break;

            }

        }
        return unlockable;
    }

    /// <summary>
    /// On-screen radius for stars with a flare: the true radius within five radii, beyond that
    /// growing with distance and current flare brightness. Between five and ten radii the flare
    /// term is blended in with the same ramp as updatePosition, so a ratio of 7.5 adds half of it.
    /// </summary>
    public float getEffectiveRadius(float distanceFromCamera)
    {
        float radius;
        if (objectType == spaceObjectType.STAR && lensFlareComponent != null)
        {
            float distRadRartio = distanceFromCamera / this.radius;
            if (distRadRartio < 5)
            {
                radius = this.radius;
            }
            else if (distRadRartio < 10)
            {
                float blending = (distRadRartio - 5f) / 5f;
                radius = 0.08f * blending * distanceFromCamera * lensFlareComponent.brightness + this.radius;
            }
            else
            {
                radius = 0.08f * distanceFromCamera * lensFlareComponent.brightness + this.radius;
            }
        }
        else
        {
            radius = this.radius;
        }

        return radius;
    }

    public void disableTrajectory()
    {
        trajectory.disable();
    }

    /// <summary>
    /// Offsets are relative to this body and based on its stored trueAnomaly; an unknown point
    /// returns the zero vector.
    /// </summary>
    public Vector3 getLagrangePoint(LagrangePoint L)
    {
        Vector3 position = new Vector3();
        switch (L)
        {
            case LagrangePoint.L1:
                {
                    position = calculatePosition(trueAnomaly);
                    // L1 lies toward the parent and L2 away from it, along the parent-to-body
                    // direction, at the real Hill radius times 0.9999995.
                    position = position.normalized * (float)(-realHillSphereRadius * (1.0 - 500.0 / 1000000000.0));
                }
                break;
            case LagrangePoint.L2:
                {
                    position = calculatePosition(trueAnomaly);
                    position = position.normalized * (float)(+realHillSphereRadius * (1.0 - 500.0 / 1000000000.0));
                }
                break;
            case LagrangePoint.L3:
                {
                    // L3 is the opposite point of the orbit, given as its offset from the body.
                    position = calculatePosition(trueAnomaly + Math.PI);
                    position = position - calculatePosition(trueAnomaly);
                }
                break;
            case LagrangePoint.L4:
                {
                    // L4 and L5 are the orbit points 60 degrees of true anomaly ahead and behind,
                    // also given as offsets from the body.
                    position = calculatePosition(trueAnomaly + 60 * Constants.degToRad);
                    position = position - calculatePosition(trueAnomaly);
                }
                break;
            case LagrangePoint.L5:
                {
                    position = calculatePosition(trueAnomaly - 60 * Constants.degToRad);
                    position = position - calculatePosition(trueAnomaly);
                }
                break;
            default:
                break;
        }
        return position;
    }
}
