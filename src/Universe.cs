/*
 * Holds the simulated universe as static state. LoadUniverse reads the scene hierarchy under one
 * parent object into the solarSystems array, gives every star, planet and satellite its (system,
 * star, planet, satellite) indices with -1 for unused levels, and counts planets. UpdatePositions
 * moves bodies, shows or hides planets and satellites around the camera target and its route ends,
 * then moves spaceships and the camera. FindNearestObject and FindNearestTarget turn a screen
 * position into the nearest selectable GameObject, with candidates chosen by camera distance.
 * LoadUniverse must run and the camera fields must be set before anything else is used.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Universe
{
    /// <summary>
    /// Number of solar systems, set in LoadUniverse from the observable-universe object's child
    /// count minus its two leading children.
    /// </summary>
    public static short nSolarSystems;
    public static SolarSystem[] solarSystems;

    public static GameObject relativisticSpace;
    public static GameObject observableUniverse;
    public static SpaceshipList spaceshipList;

    public static GameObject mainCamera;
    public static SpaceCamera spaceCameraComponent;
    public static Camera mainCameraComponent;
    public static SpaceshipDesign spaceshipDesign;

    public static SpaceObject earth;
    public static SpaceObject sun;

    public static GameObject objectInfoCamera;
    public static ObjectInfoCamera objectInfoCameraComponent;

    public static GameObject mainMenuCamera;
    public static MainMenuCamera mainMenuCameraComponent;

    public static UniverseManager universeManager;
    public static TimeManager timeManager;
    public static SpaceshipManager spaceshipManager;

    /// <summary>
    /// Planet count over all systems, including planets under a star and planets held directly by a
    /// system; it stays zero until LoadUniverse runs.
    /// </summary>
    private static short totalPlanets;
    /// <summary>
    /// Camera target seen on the previous UpdatePositions call; when the current target differs,
    /// the target counts as changed.
    /// </summary>
    private static SpaceObject previousTarget;

    public static IAP_Manager iapManager;

    /// <summary>
    /// Child 0 of parent must carry the SpaceshipList, child 1 is skipped, and children from index
    /// 2 on are solar systems; parent's own parent becomes relativisticSpace.
    /// </summary>
    public static void LoadUniverse(GameObject parent)
    {
        observableUniverse = parent;
        relativisticSpace = observableUniverse.transform.parent.gameObject;
        spaceshipList = observableUniverse.gameObject.transform.GetChild(0).gameObject.GetComponent<SpaceshipList>();

        // Example: seven children give five systems, read from children 2 to 6.
        nSolarSystems = (short)(observableUniverse.gameObject.transform.childCount - 2);
        solarSystems = new SolarSystem[nSolarSystems];

        for (short i = 0; i < nSolarSystems; i++)
        {
            solarSystems[i] = new SolarSystem();
            solarSystems[i].LoadSolarSystem(observableUniverse.gameObject.transform.GetChild(i + 2).gameObject);
            // A barycenter only has a system index; -1 fills the star, planet and satellite
            // levels.
            solarSystems[i].barycenter.init(i, -1, -1, -1);
        }

        totalPlanets = 0;

        for (short i = 0; i < nSolarSystems; i++)
        {
            // Total mass is rebuilt from zero as the sum of the system's star masses only; planets
            // add nothing to it.
            solarSystems[i].solarSystemComponent.totalMass = 0;
            for (short j = 0; j < solarSystems[i].nstars; j++)
            {
                // init takes (system, star, planet, satellite) indices, and -1 marks a level that
                // the object does not sit under.
                solarSystems[i].stars[j].starComponent.init(i, j, -1, -1);
                solarSystems[i].solarSystemComponent.totalMass += solarSystems[i].stars[j].starComponent.mass;
                for (short k = 0; k < solarSystems[i].stars[j].nplanets; k++)
                {
                    solarSystems[i].stars[j].planets[k].planetObjectComponent.init(i, j, k, -1);
                    for (short l = 0; l < solarSystems[i].stars[j].planets[k].nsatellites; l++)
                    {
                        solarSystems[i].stars[j].planets[k].satellites[l].satelliteObjectComponent.init(i, j, k, l);
                    }
                }
                totalPlanets += solarSystems[i].stars[j].nplanets;
            }
            // Planets held directly by the system, not by a star, get star index -1, and their
            // satellites get the same -1 star index.
            for (short j = 0; j < solarSystems[i].nplanets; j++)
            {
                solarSystems[i].planets[j].planetObjectComponent.init(i, -1, j, -1);
                for (short k = 0; k < solarSystems[i].planets[j].nsatellites; k++)
                {
                    solarSystems[i].planets[j].satellites[k].satelliteObjectComponent.init(i, -1, j, k);
                }
            }
            // totalPlanets adds the planets under stars and the system-level planets together.
            totalPlanets += solarSystems[i].nplanets;
        }

        // Both come from fixed positions in the hierarchy: earth is planet 2 of star 0 in system 0
        // and sun is that star, so the first loaded system must contain them.
        earth = solarSystems[0].stars[0].planets[2].planetObjectComponent;
        sun = solarSystems[0].stars[0].starComponent;

        observableUniverse.transform.localScale = Vector3.one;

        // Artificial satellites are launched last, after every body has been indexed, and only
        // when the satellites setting is on.
        if (Globals.config_satellites)
        {
            spaceshipList.launchArtificialSatellites();
        }
    }

    /// <summary>
    /// Calls updateSurfaceMaterials on every star in every system; solarSystems must already be
    /// filled by LoadUniverse.
    /// </summary>
    public static void initStarMaterials()
    {
        for (short i = 0; i < nSolarSystems; i++)
        {
            for (short j = 0; j < solarSystems[i].nstars; j++)
            {
                solarSystems[i].stars[j].starComponent.updateSurfaceMaterials();
            }
        }
    }

    /// <summary>
    /// Moves bodies and spaceships for the current camera target. With no target, all indices stay
    /// -1 and no system is active. targetChanged also stays false, so nothing is switched off
    /// either.
    /// </summary>
    public static void UpdatePositions()
    {
        SpaceObject target = spaceCameraComponent.targetComponent;
        bool targetChanged = false;
        int targetSolarSystem = -1;
        int targetPlanet = -1;
        int targetStar = -1;
        // Origin and destination indices are filled only for a spaceship on a planned route. This
        // keeps the systems and planets at both ends of its trip active.
        int targetOriginSolarSystem = -1, targetOriginPlanet = -1, targetDestinationSolarSystem = -1, targetDestinationPlanet = -1;

        if (spaceCameraComponent.targetComponent != null)
        {
            targetSolarSystem = target.solarSystemIndex;
            targetPlanet = target.planetIndex;
            targetStar = target.starIndex;
            if (target.objectType == spaceObjectType.SPACESHIP && !target.spaceshipObject.freeFlightMode)
            {
                targetOriginSolarSystem = target.spaceshipObject.originObject.solarSystemIndex;
                targetOriginPlanet = target.spaceshipObject.originObject.planetIndex;
                targetDestinationSolarSystem = target.spaceshipObject.destinationObject.solarSystemIndex;
                targetDestinationPlanet = target.spaceshipObject.destinationObject.planetIndex;
            }
            // A spaceship target sets targetChanged on every call, so the hiding passes below
            // repeat each time while a spaceship is followed. For any other target they run once,
            // on the call where the target changes.
            if (target != previousTarget)
            {
                targetChanged = true;
                previousTarget = target;
            }
            else if (target.objectType == spaceObjectType.SPACESHIP)
            {
                targetChanged = true;
            }
        }

        // Beyond the LocalInterstellarCloud distance, no star, planet or satellite is moved or
        // toggled; spaceships and the camera are still updated below.
        if (spaceCameraComponent.getDistaceFromTarget() < Constants.LocalInterstellarCloud)
        {
            for (int i = 0; i < nSolarSystems; i++)
            {
                bool activate = false;
                // A system is active when it is the target's, the origin's or the destination's.
                // Stars move in every system, but planets and satellites move only in active
                // systems.
                if (i == targetSolarSystem || i == targetDestinationSolarSystem || i == targetOriginSolarSystem)
                {
                    activate = true;
                }
                for (int j = 0; j < solarSystems[i].nstars; j++)
                {
                    solarSystems[i].stars[j].starComponent.updatePosition();
                    if (activate)
                    {
                        // Solar flares are switched on for every star of an active system on each
                        // call.
                        solarSystems[i].stars[j].starComponent.updateSolarFlares(true);
                        for (int k = 0; k < solarSystems[i].stars[j].nplanets; k++)
                        {
                            solarSystems[i].stars[j].planets[k].planetObject.SetActive(true);
                            solarSystems[i].stars[j].planets[k].planetObjectComponent.updatePosition();
                            // Planets are matched by index alone. In an active system, the
                            // satellites of each planet whose index equals the target, origin or
                            // destination planet index are shown, under any star.
                            if (k == targetPlanet || k == targetDestinationPlanet || k == targetOriginPlanet)
                            {
                                for (int l = 0; l < solarSystems[i].stars[j].planets[k].nsatellites; l++)
                                {
                                    solarSystems[i].stars[j].planets[k].satellites[l].satelliteObject.SetActive(true);
                                    solarSystems[i].stars[j].planets[k].satellites[l].satelliteObjectComponent.updatePosition();
                                }
                            }
                            else if (targetChanged)
                            {
                                // Satellites of other planets are hidden, with trajectories
                                // disabled, only when targetChanged is set; otherwise they keep
                                // their last state.
                                for (int l = 0; l < solarSystems[i].stars[j].planets[k].nsatellites; l++)
                                {
                                    solarSystems[i].stars[j].planets[k].satellites[l].satelliteObject.SetActive(false);
                                    solarSystems[i].stars[j].planets[k].satellites[l].satelliteObjectComponent.disableTrajectory();
                                }
                            }
                        }
                    }
                    else if (targetChanged)
                    {
                        // For an inactive system on a target change, flares are turned off and
                        // every planet and satellite under its stars is hidden with its trajectory
                        // disabled.
                        solarSystems[i].stars[j].starComponent.updateSolarFlares(false);
                        for (int k = 0; k < solarSystems[i].stars[j].nplanets; k++)
                        {
                            solarSystems[i].stars[j].planets[k].planetObject.SetActive(false);
                            solarSystems[i].stars[j].planets[k].planetObjectComponent.disableTrajectory();
                            for (int l = 0; l < solarSystems[i].stars[j].planets[k].nsatellites; l++)
                            {
                                solarSystems[i].stars[j].planets[k].satellites[l].satelliteObject.SetActive(false);
                                solarSystems[i].stars[j].planets[k].satellites[l].satelliteObjectComponent.disableTrajectory();
                            }
                        }
                    }
                }
                // Planets held directly by the system follow the same show and hide rules as
                // planets under a star.
                if (activate)
                {
                    for (int k = 0; k < solarSystems[i].nplanets; k++)
                    {
                        solarSystems[i].planets[k].planetObject.SetActive(true);
                        solarSystems[i].planets[k].planetObjectComponent.updatePosition();
                        if (k == targetPlanet || k == targetDestinationPlanet || k == targetOriginPlanet)
                        {
                            for (int l = 0; l < solarSystems[i].planets[k].nsatellites; l++)
                            {
                                solarSystems[i].planets[k].satellites[l].satelliteObject.SetActive(true);
                                solarSystems[i].planets[k].satellites[l].satelliteObjectComponent.updatePosition();
                            }
                        }
                        else if (targetChanged)
                        {
                            for (int l = 0; l < solarSystems[i].planets[k].nsatellites; l++)
                            {
                                solarSystems[i].planets[k].satellites[l].satelliteObject.SetActive(false);
                                solarSystems[i].planets[k].satellites[l].satelliteObjectComponent.disableTrajectory();
                            }
                        }
                    }
                }
                else if (targetChanged)
                {
                    for (int k = 0; k < solarSystems[i].nplanets; k++)
                    {
                        solarSystems[i].planets[k].planetObject.SetActive(false);
                        solarSystems[i].planets[k].planetObjectComponent.disableTrajectory();
                        for (int l = 0; l < solarSystems[i].planets[k].nsatellites; l++)
                        {
                            solarSystems[i].planets[k].satellites[l].satelliteObject.SetActive(false);
                            solarSystems[i].planets[k].satellites[l].satelliteObjectComponent.disableTrajectory();
                        }
                    }
                }
            }
        }
        // These globals are set back to 1 and 0 on every call, before any spaceship position is
        // updated.
        Globals.lorentzFactor = 1;
        Globals.lengthContraction = 0;
        for (int i = 0; i < spaceshipList.nSpaceships; i++)
        {
            spaceshipList.spaceships[i].updateSpaceshipPosition();
        }
        // The camera moves after bodies and spaceships, so it follows the target's position from
        // this call.
        spaceCameraComponent.UpdateCameraPosition();

        // Only the target gets a surface update. A planet or satellite target (planetIndex >= 0)
        // updates its planet and all of that planet's satellites; otherwise a star target updates
        // that star.
        if (targetSolarSystem >= 0 && targetPlanet >= 0)
        {
            Planet targetObject = solarSystems[targetSolarSystem].getPlanet(targetPlanet);
            targetObject.planetObjectComponent.updateSurface();
            for (int i = 0; i < targetObject.nsatellites; i++)
            {
                targetObject.satellites[i].satelliteObjectComponent.updateSurface();
            }
        }
        else if (targetSolarSystem >= 0 && targetStar >= 0)
        {
            solarSystems[targetSolarSystem].stars[targetStar].starComponent.updateSurface();
        }
    }

    /// <summary>
    /// Works only on the camera target's system and does nothing without a target. Every planet
    /// trajectory is disabled. Star trajectories are disabled only when the system has more than
    /// one star. Satellite trajectories are disabled only for planets whose index equals the
    /// target's planet index, under any star or held by the system.
    /// </summary>
    public static void disableTrajectories()
    {
        SpaceObject target = spaceCameraComponent.targetComponent;
        if (spaceCameraComponent.targetComponent != null)
        {
            int targetSolarSystem = target.solarSystemIndex;
            int targetPlanet = target.planetIndex;
            for (int i = 0; i < solarSystems[targetSolarSystem].nstars; i++)
            {
                if (solarSystems[targetSolarSystem].nstars > 1)
                {
                    solarSystems[targetSolarSystem].stars[i].starComponent.disableTrajectory();
                }
                for (int k = 0; k < solarSystems[targetSolarSystem].stars[i].nplanets; k++)
                {
                    solarSystems[targetSolarSystem].stars[i].planets[k].planetObjectComponent.disableTrajectory();
                    if (k == targetPlanet)
                    {
                        for (int l = 0; l < solarSystems[targetSolarSystem].stars[i].planets[k].nsatellites; l++)
                        {
                            solarSystems[targetSolarSystem].stars[i].planets[k].satellites[l].satelliteObjectComponent.disableTrajectory();
                        }
                    }
                }
            }
            for (int k = 0; k < solarSystems[targetSolarSystem].nplanets; k++)
            {
                solarSystems[targetSolarSystem].planets[k].planetObjectComponent.disableTrajectory();
                if (k == targetPlanet)
                {
                    for (int l = 0; l < solarSystems[targetSolarSystem].planets[k].nsatellites; l++)
                    {
                        solarSystems[targetSolarSystem].planets[k].satellites[l].satelliteObjectComponent.disableTrajectory();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the lowest apparent magnitude (lower is brighter) among bodies around the camera
    /// target, or 12 when nothing qualifies. Example: a satellite at 5.0, a visible planet at 3.0
    /// and an unblocked visible star at 1.0 give 1.0. The target must not be null.
    /// </summary>
    public static float calculateBrightestObjectMagnitude()
    {
        SpaceObject target = spaceCameraComponent.targetComponent;
        float brightestMagnitude = 12f;
        // A spaceship target is replaced by its parent body before anything is measured.
        if (target.objectType == spaceObjectType.SPACESHIP)
        {
            target = target.parentSpaceObject;
        }
        // For a star target, its magnitude is used directly when its renderer is visible, even
        // above 12, and no other body is looked at.
        if (target.objectType == spaceObjectType.STAR)
        {
            if (target.gameObject.GetComponentInChildren<Renderer>().isVisible)
            {
                brightestMagnitude = target.apparentMagnitude;
            }
        }
        else
        {
            // For any other type, such as a system, the star loop below still runs, but it has no
            // planet or satellite and so no blocking test.
            float apparentMagnitude = 12f;
            int targetPlanetSolarSystem = target.solarSystemIndex;
            SpaceObject targetSatellite = null;
            SpaceObject targetPlanet = null;
            if (target.objectType == spaceObjectType.SATELLITE)
            {
                // The satellite's own magnitude counts without any renderer visibility check,
                // unlike the planet and the stars.
                targetSatellite = solarSystems[targetPlanetSolarSystem].getObject(target.planetIndex, target.satelliteIndex);
                apparentMagnitude = targetSatellite.calculateApparentMagnitude();
                if (apparentMagnitude < brightestMagnitude)
                {
                    brightestMagnitude = apparentMagnitude;
                }
            }
            if (target.objectType == spaceObjectType.SATELLITE || target.objectType == spaceObjectType.PLANET)
            {
                // A satellite target also brings in its parent planet, through the shared planet
                // index.
                targetPlanet = solarSystems[targetPlanetSolarSystem].getPlanet(target.planetIndex).planetObjectComponent;
                if (targetPlanet.gameObject.GetComponentInChildren<Renderer>().isVisible)
                {
                    apparentMagnitude = targetPlanet.calculateApparentMagnitude();
                    if (apparentMagnitude < brightestMagnitude)
                    {
                        brightestMagnitude = apparentMagnitude;
                    }
                }
            }

            int nStars = solarSystems[targetPlanetSolarSystem].nstars;
            for (int i = 0; i < nStars; i++)
            {
                SpaceObject star = solarSystems[targetPlanetSolarSystem].stars[i].starComponent;
                if (star.gameObject.GetComponentInChildren<Renderer>().isVisible)
                {
                    bool sourceToCameraLineBlocked = false;
                    if (target.objectType == spaceObjectType.SATELLITE || target.objectType == spaceObjectType.PLANET)
                    {
                        // A star is blocked when the planet's centre lies closer to the
                        // camera-to-star line than the planet radius, with the distance divided by
                        // Globals.Scale to match the radius units.
                        if (Utils.distanceFromPointToLine(targetPlanet.transform.position, spaceCameraComponent.transform.position, star.transform.position) / Globals.Scale < targetPlanet.radius)
                        {
                            sourceToCameraLineBlocked = true;
                        }
                    }
                    if (target.objectType == spaceObjectType.SATELLITE)
                    {
                        // Satellite targets get a second blocking test: the length of a cross
                        // product, divided by Globals.Scale, is compared with the satellite
                        // radius.
                        Vector3 bodyCenterToCameraOffset = spaceCameraComponent.transform.position;
                        Vector3 starToSatellite = targetSatellite.transform.position - star.transform.position;
                        bodyCenterToCameraOffset = Vector3.Cross(bodyCenterToCameraOffset.normalized, starToSatellite);
                        if (bodyCenterToCameraOffset.magnitude / Globals.Scale < targetSatellite.radius)
                        {
                            sourceToCameraLineBlocked = true;
                        }
                    }
                    // Only visible, unblocked stars can lower the result below what the planet and
                    // satellite gave.
                    if (!sourceToCameraLineBlocked)
                    {
                        apparentMagnitude = star.apparentMagnitude;
                        if (apparentMagnitude < brightestMagnitude)
                        {
                            brightestMagnitude = apparentMagnitude;
                        }
                    }
                }
            }
        }
        return brightestMagnitude;
    }

    /// <summary>
    /// Picks the selectable object whose screen projection is nearest to a screen position. The
    /// current target is the starting candidate, so another object wins only if it is strictly
    /// nearer on screen. Which bodies and spaceships compete depends on the camera's distance from
    /// the target.
    /// </summary>
    public static GameObject FindNearestObject(Vector2 position)
    {
        float distance = Mathf.Infinity;
        GameObject targetObject = null;
        SpaceObject currentTarget = spaceCameraComponent.targetComponent;
        float distanceFromTarget = spaceCameraComponent.getDistaceFromTarget();
        Vector3 candidatePosition;
        float newdistance = Mathf.Infinity;
        // In spaceship-target selection mode, the separate rules of FindNearestTarget apply
        // instead.
        if (Globals.selectSpaceshipTarget)
        {
            return FindNearestTarget(position);
        }
        targetObject = currentTarget.gameObject;
        // The current target's projection sets the baseline distance and is taken without the
        // in-front check.
        candidatePosition = mainCameraComponent.WorldToScreenPoint(currentTarget.gameObject.transform.position);
        newdistance = ((Vector2)candidatePosition - position).magnitude;
        distance = newdistance;
        // Beyond this fixed distance, no body competes; only the current target or a spaceship
        // passing the checks below can be returned.
        if (distanceFromTarget <= 1.8921461E+18f)
        {
            // Far out, beyond InterstellarSpace, only whole solar systems compete.
            if (distanceFromTarget > Constants.InterstellarSpace || (Globals.selectSpaceshipTarget && distanceFromTarget > Constants.SolarSystemLimit))
            {
                for (int i = 0; i < nSolarSystems; i++)
                {
                    candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[i].solarSystemObject.transform.position);
                    // WorldToScreenPoint gives depth in z, and projections behind the camera (z <=
                    // 0) are skipped.
                    if (candidatePosition.z > 0)
                    {
                        newdistance = ((Vector2)candidatePosition - position).magnitude;
                        if (newdistance < distance)
                        {
                            distance = newdistance;
                            targetObject = solarSystems[i].solarSystemObject;
                        }
                    }
                }
            }
            else
            {
                bool showStars = true;
                bool showPlanets = false;
                bool showSatellites = false;
                // Example: with target radius 1000 and camera distance 3000 (under 4 radii of a
                // non-system target), stars are turned off and planets and satellites stay off. In
                // that case only the target's own planet is checked.
                if (distanceFromTarget < 4 * currentTarget.radius && currentTarget.objectType != spaceObjectType.STAR_SYSTEM)
                {
                    showStars = false;
                }
                else
                {
                    // Planets are shown beyond a fixed distance or beyond 10000 target radii.
                    // Satellites are shown between 4 radii and a fixed upper distance.
                    if (distanceFromTarget > 1.4959999E+09f || distanceFromTarget > 10000 * currentTarget.radius)
                    {
                        showPlanets = true;
                    }
                    if (distanceFromTarget > 4 * currentTarget.radius && distanceFromTarget < 74800000000f)
                    {
                        showSatellites = true;
                    }
                }
                int solarSystemID = currentTarget.solarSystemIndex;
                // The system's stars and planets compete only when its barycenter reports it
                // purchased.
                bool solarSystemUnlocked = solarSystems[solarSystemID].barycenter.isPurchased();
                if (showStars && solarSystemUnlocked)
                {
                    for (int i = 0; i < solarSystems[solarSystemID].nstars; i++)
                    {
                        candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].stars[i].starObject.transform.position);
                        if (candidatePosition.z > 0)
                        {
                            newdistance = ((Vector2)candidatePosition - position).magnitude;
                            if (newdistance < distance)
                            {
                                distance = newdistance;
                                targetObject = solarSystems[solarSystemID].stars[i].starObject;
                            }
                        }
                    }
                }

                int starID;
                if (showPlanets && solarSystemUnlocked)
                {
                    // Planets under a star come from the target's star, or from star 0 when the
                    // target has exactly one child. Otherwise only system-level planets are
                    // checked.
                    if (currentTarget.starIndex >= 0)
                    {
                        starID = currentTarget.starIndex;
                    }
                    else if (currentTarget.nChildren == 1)
                    {
                        starID = 0;
                    }
                    else
                    {
                        starID = -1;
                    }
                    if (starID >= 0)
                    {
                        for (int i = 0; i < solarSystems[solarSystemID].stars[starID].nplanets; i++)
                        {
                            // A star's planet competes only while 50 times its semimajor axis is
                            // at least the camera distance, which drops small orbits from far
                            // views.
                            if (solarSystems[solarSystemID].stars[starID].planets[i].planetObjectComponent.semimajorAxis * 50 >= distanceFromTarget)
                            {
                                candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].stars[starID].planets[i].planetObject.transform.position);
                                if (candidatePosition.z > 0)
                                {
                                    newdistance = ((Vector2)candidatePosition - position).magnitude;
                                    if (newdistance < distance)
                                    {
                                        distance = newdistance;
                                        targetObject = solarSystems[solarSystemID].stars[starID].planets[i].planetObject;
                                    }
                                }
                            }
                        }
                    }
                    // System-level planets compete with no orbit-size limit.
                    for (int i = 0; i < solarSystems[solarSystemID].nplanets; i++)
                    {
                        candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].planets[i].planetObject.transform.position);
                        if (candidatePosition.z > 0)
                        {
                            newdistance = ((Vector2)candidatePosition - position).magnitude;
                            if (newdistance < distance)
                            {
                                distance = newdistance;
                                targetObject = solarSystems[solarSystemID].planets[i].planetObject;
                            }
                        }
                    }
                }
                else if (currentTarget.planetIndex >= 0)
                {
                    // Without the planet view, the target's own planet is the only planet
                    // candidate.
                    int targetPlanetID = currentTarget.planetIndex;
                    candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].getPlanet(targetPlanetID).planetObject.transform.position);
                    if (candidatePosition.z > 0)
                    {
                        newdistance = ((Vector2)candidatePosition - position).magnitude;
                        if (newdistance < distance)
                        {
                            distance = newdistance;
                            targetObject = solarSystems[solarSystemID].getPlanet(targetPlanetID).planetObject;
                        }
                    }

                }
                // Satellites of the target's planet compete only when IAP_Manager reports that
                // planet unlocked. They are read from the star's planet list when the target has a
                // star index, else from the system's own planets.
                if (showSatellites && currentTarget.planetIndex >= 0 && IAP_Manager.isUnlocked(solarSystemID, currentTarget.planetIndex))
                {
                    if (currentTarget.starIndex >= 0)
                    {
                        starID = currentTarget.starIndex;
                        int planetID = currentTarget.planetIndex;
                        for (int i = 0; i < solarSystems[solarSystemID].stars[starID].planets[planetID].nsatellites; i++)
                        {
                            candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].stars[starID].planets[planetID].satellites[i].satelliteObject.transform.position);
                            if (candidatePosition.z > 0)
                            {
                                newdistance = ((Vector2)candidatePosition - position).magnitude;
                                if (newdistance < distance)
                                {
                                    distance = newdistance;
                                    targetObject = solarSystems[solarSystemID].stars[starID].planets[planetID].satellites[i].satelliteObject;
                                }
                            }
                        }
                    }
                    else
                    {
                        int planetID = currentTarget.planetIndex;
                        for (int i = 0; i < solarSystems[solarSystemID].planets[planetID].nsatellites; i++)
                        {
                            candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].planets[planetID].satellites[i].satelliteObject.transform.position);
                            if (candidatePosition.z > 0)
                            {
                                newdistance = ((Vector2)candidatePosition - position).magnitude;
                                if (newdistance < distance)
                                {
                                    distance = newdistance;
                                    targetObject = solarSystems[solarSystemID].planets[planetID].satellites[i].satelliteObject;
                                }
                            }
                        }
                    }
                }
            }
        }
        // Spaceships compete below InterstellarNeighborhood, by distance band. Beyond
        // InterstellarSpace, only free-flying ships far from their parent, or ships on a linear
        // trajectory, count. Beyond PlanetNeighborhood, ships count whose parent is in the
        // target's system but not under a planet. Closer in, only ships tied to the target's
        // planet count.
        if (distanceFromTarget < Constants.InterstellarNeighborhood && !Globals.selectSpaceshipTarget)
        {
            for (int i = 0; i < spaceshipList.nSpaceships; i++)
            {
                bool check = false;
                if (distanceFromTarget > Constants.InterstellarSpace)
                {
                    if (spaceshipList.spaceships[i].freeFlightMode)
                    {
                        if (spaceshipList.spaceships[i].distanceFromParent > Constants.InterstellarSpace)
                        {
                            check = true;
                        }
                    }
                    else if (spaceshipList.spaceships[i].currentTrajectory != null && spaceshipList.spaceships[i].currentTrajectory.isLinearTrajectory())
                    {
                        check = true;
                    }
                }
                else
                {
                    int parentSolarSystemID = spaceshipList.spaceships[i].spaceshipObject.parentSpaceObject.solarSystemIndex;
                    int parentPlanetID = spaceshipList.spaceships[i].spaceshipObject.parentSpaceObject.planetIndex;
                    if (distanceFromTarget > Constants.PlanetNeighborhood)
                    {
                        if (parentSolarSystemID == currentTarget.solarSystemIndex && parentPlanetID < 0)
                        {
                            check = true;
                        }
                    }
                    else
                    {
                        // Free-flying ships count when their parent is the target's planet index
                        // in the target's system.
                        if (spaceshipList.spaceships[i].spaceshipObject.spaceshipObject.freeFlightMode)
                        {
                            if (parentSolarSystemID == currentTarget.solarSystemIndex && parentPlanetID == currentTarget.planetIndex)
                            {
                                check = true;
                            }
                        }
                        else if (Globals.cinematicModeStatus == CinematicModeStatus.Inactive || spaceCameraComponent.targetComponent == spaceshipList.spaceships[i].spaceshipObject)
                        {
                            // Ships on a route count when cinematic mode is inactive or the ship
                            // is the camera target. Their parent must be in the target's system,
                            // and their parent, origin or destination planet index must match the
                            // target's. Artificial satellites also need config_satellites and a
                            // camera distance under 50 times their semimajor axis.
                            int originPlanetID = spaceshipList.spaceships[i].spaceshipObject.spaceshipObject.originObject.planetIndex;
                            int destinationPlanetID = spaceshipList.spaceships[i].spaceshipObject.spaceshipObject.destinationObject.planetIndex;
                            if (parentSolarSystemID == currentTarget.solarSystemIndex)
                            {
                                if (parentPlanetID == currentTarget.planetIndex || originPlanetID == currentTarget.planetIndex || destinationPlanetID == currentTarget.planetIndex)
                                {
                                    if (spaceshipList.spaceships[i].spaceshipObject.spaceshipObject.spaceshipModelType == SpaceshipModelType.ArtificialSatellite)
                                    {
                                        if (Globals.config_satellites && distanceFromTarget < 50 * spaceshipList.spaceships[i].spaceshipObject.semimajorAxis)
                                        {
                                            check = true;
                                        }
                                    }
                                    else
                                    {
                                        check = true;
                                    }
                                }
                            }
                        }
                    }
                }
                if (check)
                {
                    // Spaceships are measured at their model object, and that model object is what
                    // gets returned.
                    candidatePosition = mainCameraComponent.WorldToScreenPoint(spaceshipList.spaceships[i].spaceshipModelObject.transform.position);
                    if (candidatePosition.z > 0)
                    {
                        newdistance = ((Vector2)candidatePosition - position).magnitude;
                        if (newdistance < distance)
                        {
                            distance = newdistance;
                            targetObject = spaceshipList.spaceships[i].spaceshipModelObject;
                        }
                    }
                }
            }

        }
        return targetObject;
    }

    /// <summary>
    /// Screen picking used while choosing a spaceship's target, so the current camera target is
    /// expected to be that spaceship. Its parent body is the fallback answer. Because the distance
    /// starts at infinity, the first visible candidate replaces that fallback.
    /// </summary>
    public static GameObject FindNearestTarget(Vector2 position)
    {
        float distance = Mathf.Infinity;
        GameObject targetObject = null;
        SpaceObject currentTarget = spaceCameraComponent.targetComponent;
        float distanceFromTarget = spaceCameraComponent.getDistaceFromTarget();
        Vector3 candidatePosition;
        float newdistance = Mathf.Infinity;
        targetObject = currentTarget.parentSpaceObject.gameObject;
        // The band distance is at least the ship's distance from its parent. Example: a camera 10
        // from the ship and a ship 5000 from its parent give 5000.
        distanceFromTarget = Mathf.Max(distanceFromTarget, currentTarget.spaceshipObject.distanceFromParent);
        if (distanceFromTarget > 1.8921461E+18f)
        {
            return targetObject;
        }

        // Every solar system always competes here, unlike in FindNearestObject.
        for (int i = 0; i < nSolarSystems; i++)
        {
            candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[i].solarSystemObject.transform.position);
            if (candidatePosition.z > 0)
            {
                newdistance = ((Vector2)candidatePosition - position).magnitude;
                if (newdistance < distance)
                {
                    distance = newdistance;
                    targetObject = solarSystems[i].solarSystemObject;
                }
            }
        }

        // Inside InterstellarSpace, the target system's stars always compete, with no purchase or
        // closeness check. Planets and satellites follow the same distance rules as in
        // FindNearestObject, without its unlock checks.
        if (distanceFromTarget < Constants.InterstellarSpace)
        {
            bool showPlanets = false;
            bool showSatellites = false;
            if (distanceFromTarget > 1.4959999E+09f || distanceFromTarget > 10000 * currentTarget.radius)
            {
                showPlanets = true;
            }
            if (distanceFromTarget > 4 * currentTarget.radius && distanceFromTarget < 74800000000f)
            {
                showSatellites = true;
            }

            int solarSystemID = currentTarget.solarSystemIndex;
            for (int i = 0; i < solarSystems[solarSystemID].nstars; i++)
            {
                candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].stars[i].starObject.transform.position);
                if (candidatePosition.z > 0)
                {
                    newdistance = ((Vector2)candidatePosition - position).magnitude;
                    // Using <= lets a star at an equal screen distance replace the previous pick,
                    // so ties go to the later star.
                    if (newdistance <= distance)
                    {
                        distance = newdistance;
                        targetObject = solarSystems[solarSystemID].stars[i].starObject;
                    }
                }
            }

            int starID;
            if (showPlanets)
            {
                if (currentTarget.starIndex >= 0)
                {
                    starID = currentTarget.starIndex;
                }
                else if (currentTarget.nChildren == 1)
                {
                    starID = 0;
                }
                else
                {
                    starID = -1;
                }
                if (starID >= 0)
                {
                    for (int i = 0; i < solarSystems[solarSystemID].stars[starID].nplanets; i++)
                    {
                        if (solarSystems[solarSystemID].stars[starID].planets[i].planetObjectComponent.semimajorAxis * 50 >= distanceFromTarget)
                        {
                            candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].stars[starID].planets[i].planetObject.transform.position);
                            if (candidatePosition.z > 0)
                            {
                                newdistance = ((Vector2)candidatePosition - position).magnitude;
                                if (newdistance < distance)
                                {
                                    distance = newdistance;
                                    targetObject = solarSystems[solarSystemID].stars[starID].planets[i].planetObject;
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < solarSystems[solarSystemID].nplanets; i++)
                {
                    candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].planets[i].planetObject.transform.position);
                    if (candidatePosition.z > 0)
                    {
                        newdistance = ((Vector2)candidatePosition - position).magnitude;
                        if (newdistance < distance)
                        {
                            distance = newdistance;
                            targetObject = solarSystems[solarSystemID].planets[i].planetObject;
                        }
                    }
                }
            }
            else if (currentTarget.planetIndex >= 0)
            {
                int targetPlanetID = currentTarget.planetIndex;
                candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].getPlanet(targetPlanetID).planetObject.transform.position);
                if (candidatePosition.z > 0)
                {
                    newdistance = ((Vector2)candidatePosition - position).magnitude;
                    if (newdistance < distance)
                    {
                        distance = newdistance;
                        targetObject = solarSystems[solarSystemID].getPlanet(targetPlanetID).planetObject;
                    }
                }

            }
            // Satellites come from the ship's planet index, under its star or under the system,
            // with no unlock check.
            if (showSatellites && currentTarget.planetIndex >= 0)
            {
                if (currentTarget.starIndex >= 0)
                {
                    starID = currentTarget.starIndex;
                    int planetID = currentTarget.planetIndex;
                    for (int i = 0; i < solarSystems[solarSystemID].stars[starID].planets[planetID].nsatellites; i++)
                    {
                        candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].stars[starID].planets[planetID].satellites[i].satelliteObject.transform.position);
                        if (candidatePosition.z > 0)
                        {
                            newdistance = ((Vector2)candidatePosition - position).magnitude;
                            if (newdistance < distance)
                            {
                                distance = newdistance;
                                targetObject = solarSystems[solarSystemID].stars[starID].planets[planetID].satellites[i].satelliteObject;
                            }
                        }
                    }
                }
                else
                {
                    int planetID = currentTarget.planetIndex;
                    for (int i = 0; i < solarSystems[solarSystemID].planets[planetID].nsatellites; i++)
                    {
                        candidatePosition = mainCameraComponent.WorldToScreenPoint(solarSystems[solarSystemID].planets[planetID].satellites[i].satelliteObject.transform.position);
                        if (candidatePosition.z > 0)
                        {
                            newdistance = ((Vector2)candidatePosition - position).magnitude;
                            if (newdistance < distance)
                            {
                                distance = newdistance;
                                targetObject = solarSystems[solarSystemID].planets[planetID].satellites[i].satelliteObject;
                            }
                        }
                    }
                }
            }
        }

        return targetObject;
    }

    /// <summary>
    /// The target's local position is read first and passed as the shift for everything. After the
    /// shift, the target itself is placed at the world origin.
    /// </summary>
    public static void centerAroundTarget(GameObject target)
    {
        centerAroundPosition(target.transform.localPosition);
        target.transform.position = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Subtracts targetPosition from every system, star, planet, satellite and spaceship model.
    /// Example: an offset of (10,0,0) moves a system at (12,0,0) to (2,0,0).
    /// </summary>
    public static void centerAroundPosition(Vector3 targetPosition)
    {
        for (int i = 0; i < nSolarSystems; i++)
        {
            // For systems, newtonianPosition is shifted first and then copied to the transform, so
            // the two stay equal.
            solarSystems[i].solarSystemComponent.newtonianPosition = solarSystems[i].solarSystemComponent.newtonianPosition - targetPosition;
            solarSystems[i].solarSystemComponent.transform.localPosition = solarSystems[i].solarSystemComponent.newtonianPosition;
            for (int j = 0; j < solarSystems[i].nstars; j++)
            {
                solarSystems[i].stars[j].starComponent.transform.localPosition = solarSystems[i].stars[j].starComponent.transform.localPosition - targetPosition;
                for (int k = 0; k < solarSystems[i].stars[j].nplanets; k++)
                {
                    solarSystems[i].stars[j].planets[k].planetObjectComponent.transform.localPosition = solarSystems[i].stars[j].planets[k].planetObjectComponent.transform.localPosition - targetPosition;
                    for (int l = 0; l < solarSystems[i].stars[j].planets[k].nsatellites; l++)
                    {
                        solarSystems[i].stars[j].planets[k].satellites[l].satelliteObjectComponent.transform.localPosition = solarSystems[i].stars[j].planets[k].satellites[l].satelliteObjectComponent.transform.localPosition - targetPosition;
                    }
                }
            }
            for (int k = 0; k < solarSystems[i].nplanets; k++)
            {
                solarSystems[i].planets[k].planetObjectComponent.transform.localPosition = solarSystems[i].planets[k].planetObjectComponent.transform.localPosition - targetPosition;
                for (int l = 0; l < solarSystems[i].planets[k].nsatellites; l++)
                {
                    solarSystems[i].planets[k].satellites[l].satelliteObjectComponent.transform.localPosition = solarSystems[i].planets[k].satellites[l].satelliteObjectComponent.transform.localPosition - targetPosition;
                }
            }
        }
        // Spaceship model objects are shifted by the same offset so they keep their place relative
        // to the bodies.
        for (int i = 0; i < spaceshipList.nSpaceships; i++)
        {
            spaceshipList.spaceships[i].spaceshipModelObject.transform.localPosition = spaceshipList.spaceships[i].spaceshipModelObject.transform.localPosition - targetPosition;
        }
    }

    /// <summary>
    /// Steps the time scale down a ladder of 1 to 9 times a power of ten. Examples: 300 gives 200,
    /// 100 gives 90, and 250 truncates to mantissa 2 and gives 100. At 1, nothing changes.
    /// timeScale must be at least 1 for the logarithm.
    /// </summary>
    public static void reduceTimeScale()
    {
        int exp = (int)Math.Log10(Globals.timeScale);
        int mantissa = (int)(Globals.timeScale / Math.Pow(10, exp));

        if (mantissa > 1)
        {
            mantissa--;
        }
        else if (exp > 0)
        {
            mantissa = 9;
            exp--;
        }
        Globals.timeScale = (long)(mantissa * Math.Pow(10, exp));
    }

    /// <summary>
    /// Steps up the same ladder: 900 gives 1000 and 250 gives 300. exp stops at 8, so 900,000,000
    /// is the ceiling and stays unchanged.
    /// </summary>
    public static void increaseTimeScale()
    {
        int exp = (int)Math.Log10(Globals.timeScale);
        int mantissa = (int)(Globals.timeScale / Math.Pow(10, exp));

        if (mantissa < 9)
        {
            mantissa++;
        }
        else if (exp < 8)
        {
            mantissa = 1;
            exp++;
        }
        Globals.timeScale = (long)(mantissa * Math.Pow(10, exp));
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so p is 0, 1 or 2, each with a
    /// one-third chance. A 2 picks uniformly among all planets, a 1 picks among system 0's planets,
    /// and a 0 returns system 0's planet at index 2.
    /// </summary>
    public static SpaceObject getRandomPlanet()
    {
        SpaceObject body = null;
        int p = UnityEngine.Random.Range(0, 3);
        if (p > 1)
        {
            // Walks the systems, subtracting each one's planet count until p falls inside a
            // system. Example: with 20 planets and 8 in system 0, p = 11 becomes 3 in system 1, if
            // that system has at least 4. This relies on the per-system counts adding up to
            // totalPlanets.
            p = UnityEngine.Random.Range(0, totalPlanets);
            for (int i = 0; i < nSolarSystems; i++)
            {
                int nplanets = solarSystems[i].getTotalPlanets();
                if (p < nplanets)
                {
                    body = solarSystems[i].getPlanet(p).planetObjectComponent;
                    break;
                }
                else
                {
                    p -= nplanets;
                }
            }
        }
        else if (p > 0)
        {
            p = UnityEngine.Random.Range(0, solarSystems[0].getTotalPlanets());
            body = solarSystems[0].getPlanet(p).planetObjectComponent;
        }
        else
        {
            body = solarSystems[0].getPlanet(2).planetObjectComponent;
        }
        return body;
    }

    /// <summary>
    /// Returns the count built in LoadUniverse, which is zero before it runs.
    /// </summary>
    public static int getTotalPlanets()
    {
        return totalPlanets;
    }

    /// <summary>
    /// Counts planets whose unlockedObject flag is set, visiting indices 0 to getTotalPlanets() - 1
    /// of each system through getPlanet.
    /// </summary>
    public static int getTotalUnlockedPlanets()
    {
        int unlockedPlanets = 0;
        for (int i = 0; i < nSolarSystems; i++)
        {
            int nPlanets = solarSystems[i].getTotalPlanets();
            for (int j = 0; j < nPlanets; j++)
            {
                if (solarSystems[i].getPlanet(j).planetObjectComponent.unlockedObject)
                {
                    unlockedPlanets++;
                }
            }
        }
        return unlockedPlanets;
    }
}
