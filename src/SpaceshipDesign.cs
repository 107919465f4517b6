/*
 * Computes a mission plan for a spacecraft travelling between bodies of the simulated universe,
 * and copies every result into static fields of SpaceshipDesignScreen. init seeds the plan from
 * the camera target, and the change* methods edit the origin and destination indices, the model
 * type or the mission. calculateTravelParameters then resolves the bodies and picks a route
 * branch: same body, same planet, other planet or other star system. It chains
 * calculateTransitParameters, calculateCaptureParameters and calculateLandingParameters through
 * the shared fields mu, originOrbitRadius and destinationOrbitRadius, works out fuel masses from
 * the last leg back, and ends with calculateLaunchDate. Most state is static, so all instances
 * share it.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class SpaceshipDesign
{
	/// <summary>
	/// Resolved from the index fields at the start of calculateTravelParameters. The same-body test
	/// and the launch rotation speed read them later, so they hold the previous design until that
	/// method has run.
	/// </summary>
	public SpaceObject origin;
	public SpaceObject destination;

	/// <summary>
	/// Body that calculateLandingParameters reads for rotation period, mass and atmosphere. Every
	/// branch that calls that method assigns this field first.
	/// </summary>
	private SpaceObject destinationObjectTmp;
	
	/// <summary>
	/// Scratch inputs to the calculate*Parameters methods. Callers set all three before each call,
	/// and the next leg overwrites them. After the route branch, mu is reset to the origin body's
	/// G·M for the launch leg.
	/// </summary>
	private double mu;
	private double originOrbitRadius;
	private double destinationOrbitRadius;

	/// <summary>
	/// Stored as float, so it keeps only about seven significant digits; it is widened to double
	/// wherever it is used.
	/// </summary>
	private const float gravitationalConstant = 6.67384e-11f;
	/// <summary>
	/// accelerationEarthSurface drives the constant-acceleration interstellar model.
	/// gravitationalAcceleration has the same value and sets the free-fall speed cap in
	/// adjustTravelTimes.
	/// </summary>
	private const float accelerationEarthSurface = 9.80665f;
	private const float gravitationalAcceleration = 9.80665f;

	/// <summary>
	/// The defaults point at planet 2 of system 0 with no satellite, and init replaces them from
	/// the camera target. A satellite index of -1 means the planet itself, and getObject and
	/// getSatelliteName are called that way throughout.
	/// </summary>
	private static short originSolarSystemIndex = 0;
	private static short originPlanetIndex = 2;
	private static short originSatelliteIndex = -1;
	
	private static short destinationSolarSystemIndex = 0;
	private static short destinationPlanetIndex = 2;
	private static short destinationSatelliteIndex = -1;

	/// <summary>
	/// Static, so the chosen model persists across instances. Only changeSpacecraftType changes it.
	/// </summary>
	private static SpaceshipModelType spaceshipType = SpaceshipModelType.STS;
	
	/// <summary>
	/// Display names. In a satellite name, "+" marks that no satellite is selected, and "" is used
	/// where satellites are not listed.
	/// </summary>
	public static string originName = "Earth";
	public static string destinationSolarSystemName = "Solar System";
	public static string destinationPlanetName = "Earth";
	public static string destinationSatelliteName = "Moon";

	/// <summary>
	/// Working copies of screen values. deltaV is the requested cruise speed after clamping to the
	/// allowed range, and calculateTravelParameters writes it back to SpaceshipDesignScreen.deltaV
	/// at the end. The launcher stage masses are copied only in init.
	/// </summary>
	private static double spacecraftSpecificImpulse = 455.0;
	private static double spacecraftMass = 1.0;
	private static double launcherPhase1Mass = 1.0;
	private static double launcherPhase2Mass = 1.0;
	private static double deltaV = 0.0;
	
	/// <summary>
	/// Each leg keeps a minimum Δv and a duration in seconds; the durations are turned into ticks
	/// with Constants.secondsToTicks when dates are built.
	/// </summary>
	private static double minLiftOffDeltaV = 0.0;
	private static double liftOffTime = 0.0;

	private static double minLaunchDeltaV = 0.0;
	private static double launchTime = 0.0;
	
	private static double minTransitDeltaV = 0.0f;
	private static double finalTransitDeltaV = 0.0;
	private static double transitTime = 0.0;
	
	private static double minCaptureDeltaV = 0.0;
	private static double finalCaptureDeltaV = 0.0;
	private static double captureTime = 0.0;
	
	private static double minLandingDeltaV = 0.0;
	private static double finalLandingDeltaV = 0.0;
	private static double landingTime = 0.0;
	/// <summary>
	/// Multiplies landingTime for destinations that report an atmosphere.
	/// </summary>
	private static double landingTimeFactor = 0.7;
	
	private static double totalTravelTime = 0.0;

	/// <summary>
	/// adjustTravelTimes sets these to the ratio of a leg's shortened time to its minimum-energy
	/// time. calculateTravelParameters does not reset them, so a route that skips adjustTravelTimes
	/// keeps the previous value. calculateLaunchDate passes transitSpeedFactor on to the wait-time
	/// calculation.
	/// </summary>
	private static double transitSpeedFactor = 1.0;
	private static double captureSpeedFactor = 1.0;

	/// <summary>
	/// The *1 and *2 fields hold the first and second burn of each two-burn manoeuvre, so the
	/// screen can show them apart.
	/// </summary>
	private static double minLaunchDeltaV1 = 0.0;
	private static double minLaunchDeltaV2 = 0.0;
	private static double minTransitDeltaV1 = 0.0;
	private static double minTransitDeltaV2 = 0.0;
	private static double minCaptureDeltaV1 = 0.0;
	private static double minCaptureDeltaV2 = 0.0;
	private static double minLandingDeltaV1 = 0.0;
	private static double minLandingDeltaV2 = 0.0;
	
	private static double finalTransitDeltaV1 = 0.0;
	private static double finalTransitDeltaV2 = 0.0;
	private static double finalCaptureDeltaV1 = 0.0;
	private static double finalCaptureDeltaV2 = 0.0;
	
	/// <summary>
	/// The two bounds for deltaV. The maximum starts from what Constants.MaxFuelMass allows. Model
	/// caps, the interstellar acceleration limit or the free-fall speed can lower it.
	/// </summary>
	private static double minSpaceshipDeltaV = 0.0;
	private static double maxSpaceshipDeltaV = 0.0;

	/// <summary>
	/// Fuel for each leg, in the same mass unit as SpaceshipDesignScreen.emptyMass. The legs are
	/// computed from the last one back, so each earlier leg carries the fuel of all later ones.
	/// </summary>
	private static double liftOffFuelMass = 0.0;
	private static double launchFuelMass = 0.0;
	private static double transitFuelMass = 0.0;
	private static double captureFuelMass = 0.0;
	private static double landingFuelMass = 0.0;
	private static double launcherFuelMass = 0.0;
	private static double totalMass = 0.0;

	/// <summary>
	/// changeMission advances it, and the same-body route forces it back to Orbit.
	/// </summary>
	private static MissionType mission = MissionType.Orbit;
	
	/// <summary>
	/// orbitAltitude is measured above the destination's surface and clamped to the destination's
	/// range. orbitInclination is in degrees and is converted with Constants.degToRad for the
	/// launch speed.
	/// </summary>
	private static double orbitAltitude = 0.0;
	private static double orbitInclination = 0.0;
	
	private static double launchOrbitAltitude = 0.0;
	private static double destinationOrbitAltitude = 0.0;

	/// <summary>
	/// Mission timeline filled by calculateLaunchDate. Each date is the previous one plus that
	/// leg's duration, starting from Globals.date plus the launch-window wait.
	/// </summary>
	public DateTime liftOffDate;
	public DateTime launchDate;
	public DateTime transitDate;
	public DateTime captureDate;
	public DateTime landingDate;
	public DateTime arrivalDate;

	/// <summary>
	/// Seeds a design from the body the space camera targets. That body becomes both origin and
	/// destination, so the first calculateTravelParameters call takes the same-body branch, forces
	/// an Orbit mission and leaves every travel Δv at zero.
	/// </summary>
	public void init()
	{
		SpaceObject spaceObject = Universe.spaceCameraComponent.target.GetComponent<SpaceObject>();

		originSolarSystemIndex = spaceObject.solarSystemIndex;
		originPlanetIndex = spaceObject.planetIndex;
		originSatelliteIndex = spaceObject.satelliteIndex;
		
		// A satellite origin is labelled with the satellite's own name, and a planet origin with
		// the full planet name.
		if (originSatelliteIndex >= 0)
		{
			originName = getSatelliteName(originSolarSystemIndex, originPlanetIndex, originSatelliteIndex);
		}
		else
		{
			originName = getPlanetName(originSolarSystemIndex, originPlanetIndex);
		}
		
		destinationSolarSystemIndex = originSolarSystemIndex;
		destinationPlanetIndex = originPlanetIndex;
		destinationSatelliteIndex = originSatelliteIndex;

		destinationSolarSystemName = Universe.solarSystems[destinationSolarSystemIndex].name;
		destinationPlanetName = getShortPlanetName(destinationSolarSystemIndex, destinationPlanetIndex);
		// With the destination equal to the origin, a planet origin yields "+" here. Outside
		// system 0, or for planets below index 2, it yields "".
		destinationSatelliteName = getSatelliteName(destinationSolarSystemIndex, destinationPlanetIndex, destinationSatelliteIndex);
		
		SpaceshipDesignScreen.originName = originName;
		SpaceshipDesignScreen.destinationSolarSystemName = destinationSolarSystemName;
		SpaceshipDesignScreen.destinationPlanetName = destinationPlanetName;
		SpaceshipDesignScreen.destinationSatelliteName = destinationSatelliteName;

		// The altitude range is taken from the origin here because the origin is also the
		// destination. initOrbitAltitude at the end recomputes the range from destination, which
		// calculateTravelParameters has just resolved.
		SpaceshipDesignScreen.minOrbitAltitude = spaceObject.radius * Constants.minOrbitRadius;
		SpaceshipDesignScreen.maxOrbitAltitude = Utils.maxOrbitAltitude(spaceObject);
		
		SpaceshipDesignScreen.orbitAltitude = SpaceshipDesignScreen.minOrbitAltitude;
		orbitAltitude = SpaceshipDesignScreen.orbitAltitude;
		
		SpaceshipDesignScreen.orbitInclination = 0;
		orbitInclination = SpaceshipDesignScreen.orbitInclination;

		// spacecraftMass is the dry mass that every fuel calculation starts from: empty mass plus
		// payload.
		spacecraftMass = SpaceshipDesignScreen.emptyMass + SpaceshipDesignScreen.payload;
		launcherPhase1Mass = SpaceshipDesignScreen.launcherPhase1Mass;
		launcherPhase2Mass = SpaceshipDesignScreen.launcherPhase2Mass;

		// The default must be in place before calculateTravelParameters reads
		// SpaceshipDesignScreen.deltaV.
		SpaceshipDesignScreen.defaultDeltaV = calculateDefaultDeltav();
		SpaceshipDesignScreen.deltaV = SpaceshipDesignScreen.defaultDeltaV;
		
		calculateTravelParameters();
		initOrbitAltitude();
	}

	/// <summary>
	/// Rebuilds the altitude slider range from the destination field, not from the indices. Called
	/// right after an index change, it therefore still uses the previously resolved destination
	/// body until calculateTravelParameters runs.
	/// </summary>
	public void initOrbitAltitude()
	{
		SpaceshipDesignScreen.minOrbitAltitude = destination.radius * Constants.minOrbitRadius;
		SpaceshipDesignScreen.maxOrbitAltitude = Utils.maxOrbitAltitude(destination);
		Globals.resetAltitudeSlide = true;
		Globals.resetInclinationSlide = true;
	}

	/// <summary>
	/// Rebuilds the whole plan from the current indices, model, mission and screen inputs, and
	/// publishes it. The order matters. The cruise Δv bounds come first, then the route branch
	/// fills transit, capture and landing. Next comes the launch leg from the origin body, then
	/// fuel masses from the last leg back. calculateLaunchDate runs last because it needs every leg
	/// time.
	/// </summary>
	public void calculateTravelParameters()
	{
		origin = Universe.solarSystems[originSolarSystemIndex].getObject(originPlanetIndex, originSatelliteIndex);
		destination = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, destinationSatelliteIndex);

		deltaV = SpaceshipDesignScreen.deltaV;
		spacecraftSpecificImpulse = SpaceshipDesignScreen.spacecraftSpecificImpulse;

		// Reset so that a branch which skips a leg reports zero for it instead of a value from the
		// previous design.
		minLaunchDeltaV = 0.0;
		launchTime = 0.0;

		minTransitDeltaV = 0.0;
		transitTime = 0.0;

		minCaptureDeltaV = 0.0;
		captureTime = 0.0;

		minLandingDeltaV = 0.0;
		landingTime = 0.0;

		totalTravelTime = 0.0;

		double originMass, originRadius;

		// originPlanet is the origin's planet even when the origin is a satellite, while
		// spaceObject is the origin body itself.
		Planet originPlanet = Universe.solarSystems[originSolarSystemIndex].getPlanet(originPlanetIndex);
		
		SpaceObject spaceObject = Universe.solarSystems[originSolarSystemIndex].getObject(originPlanetIndex, originSatelliteIndex);
		originMass = spaceObject.mass;
		originRadius = spaceObject.radius;
		
		// Hill sphere of the origin body in its parent's field. It widens the heliocentric
		// transfer radius and sets the starting speed of the interstellar acceleration.
		double originHillSphere = Utils.calculateHillSphere(spaceObject.parentSpaceObject, spaceObject);

		orbitAltitude = SpaceshipDesignScreen.orbitAltitude;

		// Clamped against the destination, since the altitude describes the orbit reached at the
		// end of the trip. For example, a minimum of 2e5 and a maximum of 1e8 turn a requested 1e5
		// into 2e5.
		SpaceshipDesignScreen.minOrbitAltitude = destination.radius * Constants.minOrbitRadius;
		SpaceshipDesignScreen.maxOrbitAltitude = Utils.maxOrbitAltitude(destination);

		if (orbitAltitude < SpaceshipDesignScreen.minOrbitAltitude)
		{
			orbitAltitude = SpaceshipDesignScreen.minOrbitAltitude;
		}

		if (orbitAltitude > SpaceshipDesignScreen.maxOrbitAltitude)
		{
			orbitAltitude = SpaceshipDesignScreen.maxOrbitAltitude;
		}

		SpaceshipDesignScreen.orbitAltitude = orbitAltitude;
		// Inclination starts at zero. Only the same-planet branches set it, either from the screen
		// or from the destination's own inclination.
		orbitInclination = 0.0;
		
		double speedOfLight = Constants.c;

		// tmpDeltaV becomes the most Δv the spacecraft can give with Constants.MaxFuelMass on
		// board. speedOfLight is only a starting value, and every branch below assigns it.
		double tmpDeltaV = speedOfLight;

		double tmpWetMass = spacecraftMass + Constants.MaxFuelMass;
		double tmpDryMass = spacecraftMass;
		
		if (destinationSolarSystemIndex == originSolarSystemIndex)
		{
			if (destinationPlanetIndex == originPlanetIndex &&
				destinationSatelliteIndex == originSatelliteIndex)
			{
				tmpDeltaV = 0.0;
			}
			else
			{
				// Above c/1000 the tanh form is used, which stays below speedOfLight however large
				// the mass ratio. Below that, the classical rocket equation Isp·g0·ln(wet/dry)
				// applies.
				if (spacecraftSpecificImpulse > speedOfLight/1000.0)
				{
					tmpDeltaV = speedOfLight * Math.Tanh(spacecraftSpecificImpulse/speedOfLight * Math.Log(tmpWetMass/tmpDryMass));
				}
				else
				{
					tmpDeltaV = spacecraftSpecificImpulse * Constants.g0 * Math.Log(tmpWetMass/tmpDryMass);
				}
			}
		}
		else
		{
			// For another star system the mass ratio is square-rooted, which halves the log term.
			// A wet/dry ratio of 4 therefore gives ln 2 instead of ln 4.
			tmpDeltaV = speedOfLight * Math.Tanh(spacecraftSpecificImpulse/speedOfLight * Math.Log(Math.Sqrt(tmpWetMass/tmpDryMass)));
			
			if (spacecraftSpecificImpulse > speedOfLight/1000.0)
			{
				tmpDeltaV = speedOfLight * Math.Tanh(spacecraftSpecificImpulse/speedOfLight * Math.Log(Math.Sqrt(tmpWetMass/tmpDryMass)));
			}
			else
			{
				tmpDeltaV = spacecraftSpecificImpulse * Constants.g0 * Math.Log(Math.Sqrt(tmpWetMass/tmpDryMass));
			}
		}
		
		maxSpaceshipDeltaV = tmpDeltaV;

		// Model caps. One model type is held to 0.5·30000·10 = 150000, and the WarpShip type is
		// set to 1000 times Constants.c regardless of fuel.
		if (spaceshipType == SpaceshipModelType.LewisIonRocket)
		{
			maxSpaceshipDeltaV = Math.Min(maxSpaceshipDeltaV, (0.5 * 30000.0 * 10.0));
		}
		
		if (spaceshipType == SpaceshipModelType.WarpShip)
		{
			maxSpaceshipDeltaV = Constants.c * 1000.0f;
		}

		if (deltaV > maxSpaceshipDeltaV)
		{
			deltaV = maxSpaceshipDeltaV;
		}

		double travelTime, accelerationTime;
		double accelerationDistance, distanceMeter;

		double parentMass, parentRadius;

		// Interstellar route. Capture is a Hohmann transfer in the destination body's own field,
		// from its Hill sphere down to the mission orbit. Transit is modelled separately as a
		// coast between the two solar-system objects.
		if (destinationSolarSystemIndex != originSolarSystemIndex)
		{
			destinationObjectTmp = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, destinationSatelliteIndex);
			originOrbitRadius = Utils.calculateHillSphere(destinationObjectTmp.parentSpaceObject, destinationObjectTmp);
			destinationOrbitRadius = destinationObjectTmp.radius;
			mu = gravitationalConstant * destinationObjectTmp.mass;

			if (mission == MissionType.Orbit)
			{
				destinationOrbitRadius = destinationObjectTmp.radius + SpaceshipDesignScreen.orbitAltitude;
			}
			else
			{
				destinationOrbitRadius = destinationObjectTmp.radius * Constants.landingOrbitRadius;
			}

			// Hohmann burns: departure at originOrbitRadius and arrival at destinationOrbitRadius.
			// The next line after these gives half the period of the transfer ellipse.
			minCaptureDeltaV1 = Math.Abs(Math.Sqrt(mu/originOrbitRadius) * (Math.Sqrt(2.0 * destinationOrbitRadius/(originOrbitRadius + destinationOrbitRadius)) - 1.0));
			minCaptureDeltaV2 = Math.Abs(Math.Sqrt(mu/destinationOrbitRadius) * (1.0 - Math.Sqrt(2.0 * originOrbitRadius/(originOrbitRadius + destinationOrbitRadius))));
			minCaptureDeltaV = minCaptureDeltaV1 + minCaptureDeltaV2;
			
			captureTime = Math.PI * Math.Sqrt(Math.Pow(originOrbitRadius + destinationOrbitRadius, 3.0)/(8.0 * mu));

			// For landing, the radii move from the landing orbit to the surface before
			// calculateLandingParameters runs. mu still holds the destination body's mass at that
			// point.
			if (mission == MissionType.Landing)
			{
				originOrbitRadius = destinationObjectTmp.radius * Constants.landingOrbitRadius;
				destinationOrbitRadius = destinationObjectTmp.radius;
				
				calculateLandingParameters();
			}
			else
			{
				minLandingDeltaV = 0.0;
				landingTime = 0.0;
			}
			
			// The transit minimum is the escape speed from the origin planet's parent at the
			// planet's semimajor axis, sqrt(2GM/a). The second burn stays zero because the ship
			// coasts.
			parentMass = originPlanet.planetObjectComponent.parentSpaceObject.mass;
			double semimajorAxis = originPlanet.planetObjectComponent.semimajorAxis;
			
			minTransitDeltaV1 = Math.Sqrt(2.0f * gravitationalConstant * parentMass/semimajorAxis);
			
			// Scene distance between the two solar-system objects, divided by Globals.Scale to get
			// metres.
			Vector3 vec2 = Universe.solarSystems[originSolarSystemIndex].solarSystemObject.transform.position - Universe.solarSystems[destinationSolarSystemIndex].solarSystemObject.transform.position;
			distanceMeter = vec2.magnitude / Globals.Scale;
			
			// Circular speed at the origin planet's Hill sphere radius, used as the starting speed
			// of the acceleration phase.
			double hillSphereSpeed = Math.Sqrt(gravitationalConstant * originPlanet.planetObjectComponent.mass / originHillSphere);

			minTransitDeltaV2 = 0.0;
			minTransitDeltaV = minTransitDeltaV1 + minTransitDeltaV2;
			
			if (spaceshipType == SpaceshipModelType.WarpShip)
			{
				// The WarpShip type skips the acceleration model. exp(log(deltaV)) makes
				// accelerationDistance numerically equal to deltaV, and accelerationTime is set to
				// ln(deltaV).
				accelerationTime = Math.Log(deltaV);
				accelerationDistance = Math.Exp(accelerationTime);
			}
			else
			{
				// This is the Lorentz factor of hillSphereSpeed. It stays close to 1 unless
				// hillSphereSpeed nears c.
				double correction_factor = 1.0/Math.Sqrt(1.0 - hillSphereSpeed*hillSphereSpeed/(speedOfLight*speedOfLight));
				// This is the speed reached under constant 1 g proper acceleration over the trip,
				// starting from hillSphereSpeed. Multiplying by 0.9999 keeps the cap just under
				// that limit.
				double term = 1.0/accelerationEarthSurface * (299792448.0 * Math.Sqrt(Math.Pow(distanceMeter*accelerationEarthSurface/(2.0*299792448.0*299792448.0)+correction_factor, 2.0) - 1.0) - hillSphereSpeed * correction_factor);
				// Maps the reached proper velocity to a coordinate speed through v/sqrt(1+v²/k²),
				// with k the literal 299792448.0. The result therefore stays below k.
				double term2 = accelerationEarthSurface * term + hillSphereSpeed * correction_factor;
				term2 /= Math.Sqrt(1.0 + term2*term2/(299792448.0*299792448.0));
					
				tmpDeltaV = term2 * 0.9999;

				// This only lowers the maximum: the cruise speed may not exceed what the
				// acceleration model reaches by the midpoint of the trip.
				if (tmpDeltaV < maxSpaceshipDeltaV)
				{
					maxSpaceshipDeltaV = tmpDeltaV;
					
					if (deltaV > maxSpaceshipDeltaV)
					{
						deltaV = maxSpaceshipDeltaV;
					}
				}

				// The floor is only the transit minimum. It is applied after the cap, so it wins
				// if the two cross.
				minSpaceshipDeltaV = minTransitDeltaV;
				if (deltaV < minSpaceshipDeltaV)
				{
					deltaV = minSpaceshipDeltaV;
				}

				// Below 299792.448·100, about 3e7, the classical constant-acceleration formulas
				// are used. Above it the relativistic ones apply, with term as the time and
				// accelerationDistance taken from the hyperbolic-motion relation.
				if (deltaV < 299792.448*100.0)
				{
					// The speed is built up from hillSphereSpeed at 1 g. For example, deltaV = 1e5 and
					// hillSphereSpeed = 0 give about 10197 s and about 5.1e8 m.
					accelerationTime = (deltaV - hillSphereSpeed)/accelerationEarthSurface;
					accelerationDistance = hillSphereSpeed * accelerationTime + 0.5 * accelerationEarthSurface * accelerationTime*accelerationTime;
				}
				else
				{
					term2 = deltaV;
					term = 1.0/accelerationEarthSurface * (term2 / Math.Sqrt(1.0 - term2*term2/(299792448.0*299792448.0)) - hillSphereSpeed * correction_factor);
					term2 = accelerationEarthSurface * term + hillSphereSpeed * correction_factor;

					accelerationDistance = 299792448.0 * 299792448.0/accelerationEarthSurface * (Math.Sqrt(1.0 + term2*term2/(299792448.0*299792448.0)) - correction_factor);
					accelerationTime = term;
				}
			}
			
			// Accelerating and braking each take accelerationDistance, and the rest is coasted at
			// deltaV. If the two phases need more than the whole distance, travelTime comes out
			// negative.
			travelTime = (distanceMeter - 2.0*accelerationDistance)/deltaV;
			transitTime = travelTime + 2.0 * accelerationTime;
			totalTravelTime = travelTime + 2.0 * accelerationTime + landingTime;
			
			finalTransitDeltaV = deltaV;
			finalLandingDeltaV = minLandingDeltaV;
			// Capture must cancel at least the cruise speed, or the Hohmann capture total if that
			// is larger.
			finalCaptureDeltaV = Math.Max(finalTransitDeltaV, minCaptureDeltaV1 + minCaptureDeltaV2);

			finalTransitDeltaV1 = deltaV;
			finalTransitDeltaV2 = deltaV;
			finalCaptureDeltaV1 = minCaptureDeltaV1;
			finalCaptureDeltaV2 = minCaptureDeltaV2;

			// This replaces the sum assigned a few lines above, adding captureTime to it.
			totalTravelTime = transitTime + captureTime + landingTime;
		}
		else
		{
			if (destinationPlanetIndex == originPlanetIndex)
			{
				destinationObjectTmp = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, destinationSatelliteIndex);

				// Same body: the mission is forced to Orbit and all travel Δv is zero, so only the
				// lift-off and launch legs remain.
				if (destinationSatelliteIndex == originSatelliteIndex)
				{
					mission = MissionType.Orbit;
					SpaceshipDesignScreen.mission = mission;
					
					launchOrbitAltitude = destinationOrbitAltitude = destinationObjectTmp.radius + SpaceshipDesignScreen.orbitAltitude;

					minLandingDeltaV = minCaptureDeltaV = minTransitDeltaV = finalTransitDeltaV = finalCaptureDeltaV = finalLandingDeltaV = 0.0;
					orbitInclination = SpaceshipDesignScreen.orbitInclination;
				}
				else
				{
					// The target orbit takes the destination body's own inclination, which feeds
					// the launch speed below.
					orbitInclination = destination.inclination;

					// Planet to one of its moons. Transit climbs from low orbit to the moon's
					// orbit minus the moon's Hill sphere. Capture then runs in the moon's field
					// from the Hill sphere edge down. For example, a = 3.84e8 and Hill 6e7 give a
					// transfer radius of 3.24e8 and a capture start at 6e7.
					if (originSatelliteIndex < 0)
					{
						mu = gravitationalConstant * originPlanet.planetObjectComponent.mass;
						originOrbitRadius = originPlanet.planetObjectComponent.radius * Constants.lowOrbitRadius;
						
						parentRadius = destinationObjectTmp.semimajorAxis;
						double transferOrbitRadius = parentRadius - Utils.calculateHillSphere(originPlanet.planetObjectComponent, destinationObjectTmp);
						
						destinationOrbitRadius = transferOrbitRadius;
						
						calculateTransitParameters();
						
						mu = gravitationalConstant * destinationObjectTmp.mass;
						originOrbitRadius = parentRadius - transferOrbitRadius;

						if (mission == MissionType.Orbit)
						{
							destinationOrbitRadius = destinationObjectTmp.radius + SpaceshipDesignScreen.orbitAltitude;
						}
						else
						{
							destinationOrbitRadius = destinationObjectTmp.radius * Constants.landingOrbitRadius;
						}
						
						calculateCaptureParameters();

						if (mission == MissionType.Landing)
						{
							originOrbitRadius = destinationObjectTmp.radius * Constants.landingOrbitRadius;
							destinationOrbitRadius = destinationObjectTmp.radius;
							
							calculateLandingParameters();
						}
						else
						{
							minLandingDeltaV = 0.0;
							landingTime = 0.0;
						}
					}
					else if (destinationSatelliteIndex < 0)
					{
						// Going from a moon to its planet: transit climbs out of the moon's Hill
						// sphere, then capture descends in the planet's field. Here originPlanet
						// is that planet.
						parentRadius = Utils.calculateHillSphere(destinationObjectTmp, spaceObject);
						
						mu = gravitationalConstant * spaceObject.mass;
						originOrbitRadius = spaceObject.radius * Constants.lowOrbitRadius;
						destinationOrbitRadius = parentRadius;
						
						calculateTransitParameters();
						
						mu = gravitationalConstant * originPlanet.planetObjectComponent.mass;
						// Capture starts at the moon's distance from the planet less the moon's
						// Hill sphere.
						originOrbitRadius = spaceObject.semimajorAxis - parentRadius;

						if (mission == MissionType.Orbit)
						{
							destinationOrbitRadius = originPlanet.planetObjectComponent.radius + SpaceshipDesignScreen.orbitAltitude;
						}
						else
						{
							destinationOrbitRadius = originPlanet.planetObjectComponent.radius * Constants.landingOrbitRadius;
						}
						
						calculateCaptureParameters();

						if (mission == MissionType.Landing)
						{
							originOrbitRadius = originPlanet.planetObjectComponent.radius * Constants.landingOrbitRadius;
							destinationOrbitRadius = originPlanet.planetObjectComponent.radius;
							
							calculateLandingParameters();
						}
						else
						{
							minLandingDeltaV = 0.0;
							landingTime = 0.0;
						}
					}
					else
					{
						// Moon to another moon of the same planet. Transit is a Hohmann transfer
						// in the planet's field, from the origin moon's orbit out to the
						// destination moon's orbit plus its Hill sphere. Capture then descends
						// from that Hill sphere.
						parentRadius = Utils.calculateHillSphere(originPlanet.planetObjectComponent, destinationObjectTmp);
						
						mu = gravitationalConstant * originPlanet.planetObjectComponent.mass;
						originOrbitRadius = spaceObject.semimajorAxis;
						destinationOrbitRadius = destinationObjectTmp.semimajorAxis + parentRadius;
						
						calculateTransitParameters();
						
						mu = gravitationalConstant * destinationObjectTmp.mass;
						originOrbitRadius = parentRadius;

						if (mission == MissionType.Orbit)
						{
							destinationOrbitRadius = destinationObjectTmp.radius + SpaceshipDesignScreen.orbitAltitude;
						}
						else
						{
							destinationOrbitRadius = destinationObjectTmp.radius * Constants.landingOrbitRadius;
						}
						
						calculateCaptureParameters();

						if (mission == MissionType.Landing)
						{
							originOrbitRadius = destinationObjectTmp.radius * Constants.landingOrbitRadius;
							destinationOrbitRadius = destinationObjectTmp.radius;
							
							calculateLandingParameters();
						}
						else
						{
							minLandingDeltaV = 0.0;
							landingTime = 0.0;
						}
					}

					// Must follow the three leg calculations, because it sums their minima and
					// rescales their times.
					adjustTravelTimes();
				}
			}
			else
			{
				destinationObjectTmp = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, destinationSatelliteIndex);
				Planet destinationPlanet = Universe.solarSystems[destinationSolarSystemIndex].getPlanet(destinationPlanetIndex);
				
				double destinationParentHillSphere = Utils.calculateHillSphere(Universe.solarSystems[destinationSolarSystemIndex].barycenter, destinationPlanet.planetObjectComponent);
				double destinationParentTilt = destinationPlanet.planetObjectComponent.axialTilt;
				
				// The heliocentric transfer uses the star system's total mass. Each end moves to
				// the edge of its planet's Hill sphere on the side facing the other. Going
				// outward, an origin at 1.5e11 with Hill 1.5e9 becomes 1.515e11, and a destination
				// at 2.3e11 with Hill 1e9 becomes 2.29e11. Going inward, the signs flip.
				mu = gravitationalConstant * Universe.solarSystems[destinationSolarSystemIndex].solarSystemComponent.totalMass;
				originOrbitRadius = originPlanet.planetObjectComponent.semimajorAxis;
				
				destinationOrbitRadius = destinationPlanet.planetObjectComponent.semimajorAxis;
				
				if (originOrbitRadius < destinationOrbitRadius)
				{
					originOrbitRadius += originHillSphere;
					destinationOrbitRadius -= destinationParentHillSphere;
				}
				else
				{
					originOrbitRadius -= originHillSphere;
					destinationOrbitRadius += destinationParentHillSphere;
				}
				
				calculateTransitParameters();

				// Destination planet: capture runs from its Hill sphere down to the mission orbit.
				if (destinationSatelliteIndex < 0)
				{
					mu = gravitationalConstant * destinationPlanet.planetObjectComponent.mass;
					originOrbitRadius = destinationParentHillSphere;

					if (mission == MissionType.Orbit)
					{
						destinationOrbitRadius = destinationPlanet.planetObjectComponent.radius + SpaceshipDesignScreen.orbitAltitude;
					}
					else
					{
						destinationOrbitRadius = destinationPlanet.planetObjectComponent.radius * Constants.landingOrbitRadius;
					}
					
					calculateCaptureParameters();

					if (mission == MissionType.Landing)
					{
						originOrbitRadius = destinationPlanet.planetObjectComponent.radius * Constants.landingOrbitRadius;
						destinationOrbitRadius = destinationPlanet.planetObjectComponent.radius;
						
						calculateLandingParameters();
					}
					else
					{
						minLandingDeltaV = 0.0;
						landingTime = 0.0;
					}
				}
				else
				{
					// Destination moon: capture runs in the planet's field from the planet's Hill
					// sphere to the moon's orbit plus the moon's Hill sphere. A landing then
					// switches mu to the moon's own mass.
					mu = gravitationalConstant * destinationPlanet.planetObjectComponent.mass;
					originOrbitRadius = destinationParentHillSphere;
					destinationOrbitRadius = destinationObjectTmp.semimajorAxis + Utils.calculateHillSphere(destinationPlanet.planetObjectComponent, destinationObjectTmp);

					calculateCaptureParameters();
					
					if (mission == MissionType.Landing)
					{
						mu = gravitationalConstant * destinationObjectTmp.mass;
						originOrbitRadius = destinationObjectTmp.radius * Constants.landingOrbitRadius;
						destinationOrbitRadius = destinationObjectTmp.radius;
						
						calculateLandingParameters();
					}
					else
					{
						minLandingDeltaV = 0.0;
						landingTime = 0.0;
					}
				}
				
				adjustTravelTimes();
			}
		}

		// Launch leg from the origin body, whatever the route. mu now holds the origin's G·M.
		mu = gravitationalConstant * originMass;

		double liftOffRadius = originRadius * Constants.launchOrbitRadius;
		
		// Circular speed at liftOffRadius, minus the surface rotation speed times
		// cos(inclination), plus that speed times sin(inclination). At 0° the full rotation speed
		// is subtracted, and at 90° it is added.
		double launchOrbitalSpeed = Math.Sqrt(gravitationalConstant * originMass/liftOffRadius)
			- origin.radius * 2.0f * Math.PI/(origin.rotationPeriod * Constants.daysToS) * Math.Cos(orbitInclination * Constants.degToRad)
			+ origin.radius * 2.0f * Math.PI/(origin.rotationPeriod * Constants.daysToS) * Math.Sin(orbitInclination * Constants.degToRad);

		// End radius of the launch transfer; the first matching case wins. For the same body
		// (reference equality of the resolved objects), it is the orbit radius above the surface.
		// For the same planet with one end being the planet, it is 1.2 times the origin radius.
		// For another star system, it is the origin planet's Hill sphere. Otherwise it is the
		// origin body's Hill sphere.
		double target_radius = (origin == destination ? orbitAltitude + origin.radius : (destinationSolarSystemIndex == originSolarSystemIndex && destinationPlanetIndex == originPlanetIndex && (destinationSatelliteIndex < 0 || originSatelliteIndex < 0)) ? originRadius * 1.2f : (destinationSolarSystemIndex != originSolarSystemIndex) ? Utils.calculateHillSphere(originPlanet.planetObjectComponent.parentSpaceObject, originPlanet.planetObjectComponent) : Utils.calculateHillSphere(spaceObject.parentSpaceObject, spaceObject));

		// Speed needed to coast from the surface up to liftOffRadius against gravity, from the
		// energy difference 2GM(1/R − 1/r).
		minLiftOffDeltaV = Math.Sqrt(2.0 * gravitationalConstant * originMass * (1.0/originRadius - 1.0/liftOffRadius));

		// Atmosphere surcharge. A pressure of 1 multiplies by 1.25 and 0.25 by 1.125. Pressures
		// from 0 to 0.01 leave the value unchanged, and a negative pressure also gives 1.25.
		if (spaceObject.atmosphericPressure > 0.01)
		{
			minLiftOffDeltaV *= 1.0 + Math.Sqrt(spaceObject.atmosphericPressure)/4.0;
		}
		else if (spaceObject.atmosphericPressure < 0.0f)
		{
			minLiftOffDeltaV *= 1.25;
		}
		
		// Hohmann transfer from liftOffRadius to target_radius. The first burn also carries
		// launchOrbitalSpeed to reach the starting orbit. launchTime uses originRadius rather than
		// liftOffRadius for the ellipse.
		minLaunchDeltaV1 = launchOrbitalSpeed + Math.Sqrt(mu/liftOffRadius) * (Math.Sqrt(2.0f*target_radius/(liftOffRadius + target_radius)) - 1);
		minLaunchDeltaV2 = Math.Sqrt(mu/target_radius) * (1.0f - Math.Sqrt(2.0f*liftOffRadius/(liftOffRadius + target_radius)));
		minLaunchDeltaV = minLaunchDeltaV1 + minLaunchDeltaV2;
		launchTime = Math.PI * Math.Sqrt(Math.Pow(originRadius + target_radius, 3.0f)/(8.0f * mu));
		// Equals 1.5·sqrt(h/g0) for a climb h = liftOffRadius − originRadius. For example, h =
		// 100·g0 gives 15 s.
		liftOffTime = 1.5f*Math.Sqrt(2.0f*(liftOffRadius - originRadius)/(Constants.g0 * 2.0f));
		
		double liftOffIsp;
		double launchIsp = 455.0;
		double landingIsp = 455.0;

		// The lift-off and launch stages use fixed Isp values for the first model type and shared
		// ones for all others. Landing always uses 455.
		if (spaceshipType == SpaceshipModelType.STS)
		{
			liftOffIsp = 236.55499999999995;
			launchIsp = 455.0;
		}
		else
		{
			liftOffIsp = 296.5;
			launchIsp = 311.0;
		}

		// Fuel masses come from the rocket equation m·(exp(Δv/(Isp·g0)) − 1), innermost leg first.
		// If Δv equals Isp·g0·ln 2, the factor is 1 and the fuel equals the carried mass. A zero
		// landing Δv gives zero landing fuel.
		landingFuelMass = spacecraftMass * (Math.Exp(minLandingDeltaV/(landingIsp * Constants.g0)) - 1.0f);
		
		// Fixed fuel masses bypass the equation for WarpShip, and for BussardRamjet when it has a
		// transit burn.
		if (spaceshipType == SpaceshipModelType.WarpShip) // Warp ship
		{
			transitFuelMass = 700.0;
			captureFuelMass = 0.0;
		}
		else if (spaceshipType == SpaceshipModelType.BussardRamjet && finalTransitDeltaV > 0.0)
		{
			transitFuelMass = 10000000.0;
			captureFuelMass = 0.0;
		}
		else
		{
			// At an Isp of 1e6 or more, the mass ratio ((1+β)/(1−β))^(k/(2·Isp)) is used instead,
			// with β = Δv/k and k the literal 299792448.0.
			if (spacecraftSpecificImpulse < 1000000.0)
			{
				captureFuelMass = (spacecraftMass + landingFuelMass) * (Math.Exp(finalCaptureDeltaV/(spacecraftSpecificImpulse * Constants.g0)) - 1.0f);
				transitFuelMass = (spacecraftMass + landingFuelMass + captureFuelMass) * (Math.Exp(finalTransitDeltaV/(spacecraftSpecificImpulse * Constants.g0)) - 1.0f);
			}
			else
			{
				captureFuelMass = (spacecraftMass + landingFuelMass) * (Math.Pow((1.0f + finalCaptureDeltaV/299792448.0)/(1.0f - finalCaptureDeltaV/299792448.0), 299792448.0/(2.0f * spacecraftSpecificImpulse)) - 1.0f);
				transitFuelMass = (spacecraftMass + landingFuelMass + captureFuelMass) * (Math.Pow((1.0f + finalTransitDeltaV/299792448.0)/(1.0f - finalTransitDeltaV/299792448.0), 299792448.0/(2.0f * spacecraftSpecificImpulse)) - 1.0f);
			}
		}
		
		// Each stage carries everything after it. Launch fuel lifts the spacecraft, all travel
		// fuel and launcher phase 2. Lift-off fuel also lifts the launch fuel and both launcher
		// phases.
		launchFuelMass = (spacecraftMass + landingFuelMass + captureFuelMass + transitFuelMass + launcherPhase2Mass) * (Math.Exp(minLaunchDeltaV/(launchIsp * Constants.g0)) - 1.0f);
		liftOffFuelMass = (spacecraftMass + landingFuelMass + captureFuelMass + transitFuelMass + launchFuelMass + launcherPhase1Mass + launcherPhase2Mass) * (Math.Exp(minLiftOffDeltaV/(liftOffIsp * Constants.g0)) - 1.0f);
		// totalMass includes all fuel but not the launcher stage masses.
		totalMass = spacecraftMass + liftOffFuelMass + launchFuelMass + transitFuelMass + captureFuelMass + landingFuelMass;
		totalTravelTime += launchTime + liftOffTime;

		// Must run after every leg time is final, since it chains them into dates. It may add to
		// captureTime. The value published below includes that change, but totalTravelTime was
		// summed before it.
		calculateLaunchDate();
		
		SpaceshipDesignScreen.deltaV = deltaV;

		SpaceshipDesignScreen.minLiftOffDeltaV = minLiftOffDeltaV;

		SpaceshipDesignScreen.minLaunchDeltaV = minLaunchDeltaV;
		SpaceshipDesignScreen.launchOrbitalSpeed = launchOrbitalSpeed;

		SpaceshipDesignScreen.minTransitDeltaV = minTransitDeltaV;
		SpaceshipDesignScreen.finalTransitDeltaV = finalTransitDeltaV;
		
		SpaceshipDesignScreen.minCaptureDeltaV = minCaptureDeltaV;
		SpaceshipDesignScreen.finalCaptureDeltaV = finalCaptureDeltaV;
		
		SpaceshipDesignScreen.minLandingDeltaV = minLandingDeltaV;

		SpaceshipDesignScreen.minLaunchDeltaV1 = minLaunchDeltaV1;
		SpaceshipDesignScreen.minLaunchDeltaV2 = minLaunchDeltaV2;
		
		SpaceshipDesignScreen.minLandingDeltaV1 = minLandingDeltaV1;
		SpaceshipDesignScreen.minLandingDeltaV2 = minLandingDeltaV2;

		SpaceshipDesignScreen.finalTransitDeltaV1 = finalTransitDeltaV1;
		SpaceshipDesignScreen.finalTransitDeltaV2 = finalTransitDeltaV2;
		
		SpaceshipDesignScreen.finalCaptureDeltaV1 = finalCaptureDeltaV1;
		SpaceshipDesignScreen.finalCaptureDeltaV2 = finalCaptureDeltaV2;

		SpaceshipDesignScreen.orbitInclination = orbitInclination;

		SpaceshipDesignScreen.launcherFuelMass = launcherFuelMass;
		SpaceshipDesignScreen.totalMass = totalMass;
		SpaceshipDesignScreen.travelTime = totalTravelTime;
		
		SpaceshipDesignScreen.originSolarSystemIndex = originSolarSystemIndex;
		SpaceshipDesignScreen.originPlanetIndex = originPlanetIndex;
		SpaceshipDesignScreen.originSatelliteIndex = originSatelliteIndex;
		
		SpaceshipDesignScreen.destinationSolarSystemIndex = destinationSolarSystemIndex;
		SpaceshipDesignScreen.destinationPlanetIndex = destinationPlanetIndex;
		SpaceshipDesignScreen.destinationSatelliteIndex = destinationSatelliteIndex;

		SpaceshipDesignScreen.liftOffTime = liftOffTime;
		SpaceshipDesignScreen.launchTime = launchTime;
		SpaceshipDesignScreen.transitTime = transitTime;
		SpaceshipDesignScreen.captureTime = captureTime;
		SpaceshipDesignScreen.landingTime = landingTime;

		SpaceshipDesignScreen.liftOffFuelMass = liftOffFuelMass;
		SpaceshipDesignScreen.launchFuelMass = launchFuelMass;
		SpaceshipDesignScreen.transitFuelMass = transitFuelMass;
		SpaceshipDesignScreen.captureFuelMass = captureFuelMass;
		SpaceshipDesignScreen.landingFuelMass = landingFuelMass;
		// The published launcher fuel is this sum, which replaces the earlier assignment from the
		// launcherFuelMass field.
		SpaceshipDesignScreen.launcherFuelMass = liftOffFuelMass + launchFuelMass;
	}
	
	/// <summary>
	/// Hohmann transfer from originOrbitRadius to destinationOrbitRadius under mu, all three set by
	/// the caller. Only the first burn counts toward minTransitDeltaV. The second burn is kept in
	/// minTransitDeltaV2 only when moving inward, and calculateCaptureParameters consumes it, so
	/// that method must be called next.
	/// </summary>
	private void calculateTransitParameters()
	{
		minTransitDeltaV1 = Math.Abs(Math.Sqrt(mu/originOrbitRadius) * (Math.Sqrt(2.0f * destinationOrbitRadius/(originOrbitRadius + destinationOrbitRadius)) - 1.0f));
		
		if (destinationOrbitRadius > originOrbitRadius)
		{
			minTransitDeltaV2 = 0.0;
		}
		else
		{
			minTransitDeltaV2 = Math.Abs(Math.Sqrt(mu/destinationOrbitRadius) * (1.0 - Math.Sqrt(2.0f * originOrbitRadius/(originOrbitRadius + destinationOrbitRadius))));
		}
		
		minTransitDeltaV = minTransitDeltaV1;

		// Half the period of the transfer ellipse with semimajor axis (r1+r2)/2. For example,
		// r1+r2 = 2e7 m and mu = 4e14 give π·sqrt(8e21/3.2e15) ≈ π·1581 ≈ 4967 s.
		transitTime = Math.PI * Math.Sqrt(Math.Pow(originOrbitRadius + destinationOrbitRadius, 3.0f)/(8.0f * mu));
	}
	
	/// <summary>
	/// First capture burn. Normally it is |v_c − |Δv1||, with v_c the circular speed at
	/// originOrbitRadius and Δv1 the transfer's first burn. If transit left a pending inward
	/// arrival burn, it is |minTransitDeltaV2 − v_c − |Δv1|| instead, and the pending burn is then
	/// cleared so it is counted once.
	/// </summary>
	private void calculateCaptureParameters()
	{
		if (minTransitDeltaV2 > 0.0)
		{
			minCaptureDeltaV1 = minTransitDeltaV2;
			minCaptureDeltaV1 -= Math.Sqrt(mu/originOrbitRadius);
			minCaptureDeltaV1 -= Math.Abs(Math.Sqrt(mu/originOrbitRadius) * (Math.Sqrt(2.0f * destinationOrbitRadius/(originOrbitRadius + destinationOrbitRadius)) - 1.0f));
			minCaptureDeltaV1 = Math.Abs(minCaptureDeltaV1);
			
			minTransitDeltaV2 = 0.0;
		}
		else
		{
			minCaptureDeltaV1 = Math.Sqrt(mu/originOrbitRadius);
			minCaptureDeltaV1 -= Math.Abs(Math.Sqrt(mu/originOrbitRadius) * (Math.Sqrt(2.0f * destinationOrbitRadius/(originOrbitRadius + destinationOrbitRadius)) - 1.0f));
			minCaptureDeltaV1 = Math.Abs(minCaptureDeltaV1);
		}
		
		// The second burn circularises at destinationOrbitRadius.
		minCaptureDeltaV2 = Math.Abs(Math.Sqrt(mu/destinationOrbitRadius) * (1.0 - Math.Sqrt(2.0f * originOrbitRadius/(originOrbitRadius + destinationOrbitRadius))));
		
		minCaptureDeltaV = minCaptureDeltaV1 + minCaptureDeltaV2;

		captureTime = Math.PI * Math.Sqrt(Math.Pow(originOrbitRadius + destinationOrbitRadius, 3.0f)/(8.0f * mu));
	}

	/// <summary>
	/// Descent from originOrbitRadius (the landing orbit) to destinationOrbitRadius (the surface)
	/// under mu. It reads destinationObjectTmp for rotation, mass and atmosphere, so the caller
	/// sets all four first. minLandingDeltaV1 is the de-orbit burn. minLandingDeltaV2 cancels the
	/// arrival, circular and surface rotation speeds, reduced by any atmosphere.
	/// </summary>
	private void calculateLandingParameters()
	{
		minLandingDeltaV1 = Math.Abs(Math.Sqrt(mu/originOrbitRadius) * (Math.Sqrt(2.0f * destinationOrbitRadius/(originOrbitRadius + destinationOrbitRadius)) - 1.0f));

		landingTime = Math.PI * Math.Sqrt(Math.Pow(originOrbitRadius + destinationOrbitRadius, 3.0f)/(8.0f * mu));

		// For one model type, landing takes 40% of the transfer time.
		if (spaceshipType == SpaceshipModelType.LewisIonRocket)
		{
			landingTime *= 0.4;
		}

		// Surface rotation speed is 2πR/(rotationPeriod·daysToS). circleSpeed is the circular
		// orbital speed at the surface radius.
		double rTangSpeed = destinationOrbitRadius * 2.0f * Math.PI/(destinationObjectTmp.rotationPeriod * Constants.daysToS);

		double circleSpeed = Math.Sqrt(gravitationalConstant * destinationObjectTmp.mass/destinationOrbitRadius);
		
		if (destinationObjectTmp.hasAtmosphere())
		{
			landingTime *= landingTimeFactor;

			// A pressure from 0 up to 1 removes a share of the braking, with factor 1 − sqrt(p): p
			// = 0.25 halves it and p = 0 keeps all of it. The total is fixed before 10% of
			// minLandingDeltaV2 is added to minLandingDeltaV1, so that shift changes only the
			// split shown.
			if (destinationObjectTmp.atmosphericPressure < 1.0 && destinationObjectTmp.atmosphericPressure >= 0.0)
			{
				minLandingDeltaV2 = Math.Abs(Math.Sqrt(mu/destinationOrbitRadius) * (1.0 - Math.Sqrt(2.0f * originOrbitRadius/(originOrbitRadius + destinationOrbitRadius))));
				minLandingDeltaV2 += (circleSpeed + rTangSpeed);
				minLandingDeltaV2 *= (1.0 - Math.Sqrt(destinationObjectTmp.atmosphericPressure));
				
				minLandingDeltaV = minLandingDeltaV1 + minLandingDeltaV2;
				minLandingDeltaV1 += minLandingDeltaV2 * 0.1;
			}
			else
			{
				minLandingDeltaV = minLandingDeltaV1;
			}
			
			// This raises only the component, since minLandingDeltaV was already summed.
			if (spaceshipType == SpaceshipModelType.LewisIonRocket)
			{
				minLandingDeltaV2 = Math.Max(minLandingDeltaV2, Constants.g0 * landingTime * 0.15f);
			}
		}
		else
		{
			// Without an atmosphere, the full braking is burned.
			minLandingDeltaV2 = Math.Abs(Math.Sqrt(mu/destinationOrbitRadius) * (1.0 - Math.Sqrt(2.0f * originOrbitRadius/(originOrbitRadius + destinationOrbitRadius))));
			minLandingDeltaV2 += circleSpeed + rTangSpeed;
			minLandingDeltaV = minLandingDeltaV1 + minLandingDeltaV2;
		}
	}
	
	/// <summary>
	/// Turns the leg times into dates. The wait before lift-off is zero for other star systems, and
	/// for routes within one planet's system unless both ends are different moons. Otherwise
	/// Utils.calculateLaunchWaitTime derives it from the two bodies' orbits, in units converted
	/// with Constants.millisecondsToTicks.
	/// </summary>
	private void calculateLaunchDate()
	{
		long waitTime;

		if (originSolarSystemIndex != destinationSolarSystemIndex)
		{
			waitTime = 0;
		}
		else if (originPlanetIndex == destinationPlanetIndex)
		{
			if (originSatelliteIndex >= 0 && destinationSatelliteIndex >= 0 && originSatelliteIndex != destinationSatelliteIndex)
			{
				SpaceObject originSpaceObject = Universe.solarSystems[originSolarSystemIndex].getObject(originPlanetIndex, originSatelliteIndex);
				SpaceObject destinationSpaceObject = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, destinationSatelliteIndex);

				// The launch window angle starts at π/12 and grows with each body's eccentricity
				// by (1+e)/(1−e). With e = 0.1 on both bodies, it is π/12·(1.1/0.9)² ≈ 0.39 rad.
				double launchWindowAngle = Mathf.PI / 12.0f;
				launchWindowAngle *= (1.0 + originSpaceObject.eccentricity)/(1.0 - originSpaceObject.eccentricity);
				launchWindowAngle *= (1.0 + destinationSpaceObject.eccentricity)/(1.0 - destinationSpaceObject.eccentricity);
				
				waitTime = Utils.calculateLaunchWaitTime(originSpaceObject, destinationSpaceObject, transitTime, liftOffTime + launchTime, launchWindowAngle, transitSpeedFactor);
			}
			else
			{
				waitTime = 0;
			}
		}
		else
		{
			// Between different planets the wait is computed from the two planets, even when
			// either end is a moon.
			SpaceObject originPlanet = Universe.solarSystems[originSolarSystemIndex].getObject(originPlanetIndex, -1);
			SpaceObject destinationPlanet = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, -1);
			
			double launchWindowAngle = Mathf.PI / 12.0f;
			launchWindowAngle *= (1.0 + originPlanet.eccentricity)/(1.0 - originPlanet.eccentricity);
			launchWindowAngle *= (1.0 + destinationPlanet.eccentricity)/(1.0 - destinationPlanet.eccentricity);
			
			waitTime = Utils.calculateLaunchWaitTime(originPlanet, destinationPlanet, transitTime, liftOffTime + launchTime, launchWindowAngle, transitSpeedFactor);
		}
		
		liftOffDate = new DateTime(Globals.date.Ticks + waitTime * Constants.millisecondsToTicks);
		launchDate = new DateTime(liftOffDate.Ticks + (long) (liftOffTime * Constants.secondsToTicks));
		
		transitDate = new DateTime(launchDate.Ticks + (long) (launchTime * Constants.secondsToTicks));

		// The sum is checked in double before any cast to long. Dates that would pass
		// DateTime.MaxValue are pinned to it, because the DateTime constructor throws outside its
		// range.
		if (transitDate.Ticks + (transitTime + captureTime + landingTime) * Constants.secondsToTicks < DateTime.MaxValue.Ticks)
		{
			captureDate = new DateTime(transitDate.Ticks + (long) (transitTime * Constants.secondsToTicks));
			landingDate = new DateTime(captureDate.Ticks + (long) (captureTime * Constants.secondsToTicks));
			arrivalDate = new DateTime(landingDate.Ticks + (long) (landingTime * Constants.secondsToTicks));
		}
		else
		{
			captureDate = DateTime.MaxValue;
			landingDate = DateTime.MaxValue;
			arrivalDate = DateTime.MaxValue;
		}

		// Try to land at same relative direction than when started
		if (originSolarSystemIndex == destinationSolarSystemIndex && originPlanetIndex != destinationPlanetIndex && destinationSatelliteIndex >= 0)
		{
			// For a moon of another planet, compares the planet's position at captureDate with the
			// moon's position at landingDate. Each is taken as true anomaly plus argument of
			// periapsis plus ascending node, and π is added, which aims the moon half a turn from
			// the planet's angle.
			SpaceObject parentObject = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, -1);
			SpaceObject destinationObject = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, destinationSatelliteIndex);
			
			double destinationObjectTranslation_w = destinationObject.translation_w;
			double parentObjectTrueAnomalyCaptureOffset = (parentObject.calculateTrueAnomaly(captureDate) + parentObject.argPeriapsis + parentObject.longAscendingNode);
			double destinationTrueAnomalyLandingOffset = (destinationObject.calculateTrueAnomaly(landingDate) + destinationObject.argPeriapsis + destinationObject.longAscendingNode);

			double diffTrueAnomalies = Math.PI + parentObjectTrueAnomalyCaptureOffset - destinationTrueAnomalyLandingOffset;

			// Wraps the difference into [−π, π]; for example, 4 rad becomes 4 − 2π ≈ −2.28.
			while (diffTrueAnomalies > Math.PI)
			{
				diffTrueAnomalies -= Constants.PIx2;
			}
			while (diffTrueAnomalies < -Math.PI)
			{
				diffTrueAnomalies += Constants.PIx2;
			}

			// Dividing by the moon's translation_w gives the wait. captureTime grows by that wait
			// divided by 1000, and the landing and arrival dates move while captureDate stays.
			double transitWaitTime = diffTrueAnomalies/destinationObjectTranslation_w;
			
			captureTime += transitWaitTime/1000.0;

			landingDate = new DateTime(captureDate.Ticks + (long) (captureTime * Constants.secondsToTicks));
			arrivalDate = new DateTime(landingDate.Ticks + (long) (landingTime * Constants.secondsToTicks));
		}
		
		SpaceshipDesignScreen.liftOffDate = liftOffDate;
		SpaceshipDesignScreen.launchDate = launchDate;
		SpaceshipDesignScreen.transitDate = transitDate;
		SpaceshipDesignScreen.captureDate = captureDate;
		SpaceshipDesignScreen.landingDate = landingDate;
		SpaceshipDesignScreen.arrivalDate = arrivalDate;
		
		SpaceshipDesignScreen.transitSpeedFactor = transitSpeedFactor;
		SpaceshipDesignScreen.captureSpeedFactor = captureSpeedFactor;
	}
	
	/// <summary>
	/// Clamps deltaV between the sum of the leg minima and a free-fall speed cap, then spends the
	/// surplus on shorter transit and capture legs. Only the same-planet and other-planet branches
	/// call it, after all three legs are set.
	/// </summary>
	private void adjustTravelTimes()
	{
		minSpaceshipDeltaV = minTransitDeltaV + minCaptureDeltaV + minLandingDeltaV;
		
		totalTravelTime = transitTime + captureTime + landingTime;

		// These locals shadow the fields of the same names, so the shared scratch fields keep the
		// values from the last leg calculation.
		double originOrbitRadius, destinationOrbitRadius;

		// Radii for the cap. Within one planet's system, a planet end uses its body radius and a
		// moon end its orbit. Between planets, both ends use semimajor axes.
		if (originPlanetIndex == destinationPlanetIndex)
		{
			if (originSatelliteIndex < 0)
			{
				originOrbitRadius = Universe.solarSystems[originSolarSystemIndex].getObject(originPlanetIndex, originSatelliteIndex).radius;
			}
			else
			{
				originOrbitRadius = Universe.solarSystems[originSolarSystemIndex].getObject(originPlanetIndex, originSatelliteIndex).semimajorAxis;
			}
			
			if (destinationSatelliteIndex < 0)
			{
				destinationOrbitRadius = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, destinationSatelliteIndex).radius;
			}
			else
			{
				destinationOrbitRadius = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, destinationSatelliteIndex).semimajorAxis;
			}
		}
		else
		{
			originOrbitRadius = Universe.solarSystems[originSolarSystemIndex].getPlanet(originPlanetIndex).planetObjectComponent.semimajorAxis;
			destinationOrbitRadius = Universe.solarSystems[destinationSolarSystemIndex].getPlanet(destinationPlanetIndex).planetObjectComponent.semimajorAxis;
		}
		
		double diffOrbitRadius = Math.Abs(destinationOrbitRadius - originOrbitRadius);
		// Speed reached by falling the radius gap at gravitationalAcceleration, sqrt(2gΔr). For
		// example, Δr = 5e6 m gives about 9903 m/s.
		double freeFallSpeed = Math.Sqrt(gravitationalAcceleration * 2.0 * diffOrbitRadius);
		
		if (freeFallSpeed < maxSpaceshipDeltaV)
		{
			maxSpaceshipDeltaV = freeFallSpeed;
		}
		
		if (deltaV > maxSpaceshipDeltaV)
		{
			deltaV = maxSpaceshipDeltaV;
		}

		// The floor is applied last, so if the cap falls below the leg minima, the minima win.
		if (deltaV < minSpaceshipDeltaV)
		{
			deltaV = minSpaceshipDeltaV;
		}

		double deltaVDiff = deltaV - minSpaceshipDeltaV;

		double transitTimeDiffFactor = 1.0;
		
		// Within one planet's system, when one end is the planet, the surplus is split in
		// proportion to the transit and capture times. Otherwise transit gets all of it.
		if (originPlanetIndex == destinationPlanetIndex)
		{
			if (originSatelliteIndex == -1 || destinationSatelliteIndex == -1)
			{
				transitTimeDiffFactor = transitTime/(transitTime + captureTime);
			}
		}
		
		double captureTimeDiffFactor = 1.0 - transitTimeDiffFactor;

		double transitDeltaVDiff = deltaVDiff * transitTimeDiffFactor;
		double captureDeltaVDiff = deltaVDiff * captureTimeDiffFactor;

		// For example, deltaV equal to freeFallSpeed gives 4.
		double tmpExhaustSpeed = 2.0 + 2.0 * deltaV/freeFallSpeed;
		
		// The speed factor shrinks a leg's time. minTransitDeltaV = 1000, a transit surplus of
		// 3000 and deltaV at the free-fall cap (exhaust term 4) give 1000/(1000+750) ≈ 0.57.
		transitSpeedFactor = minTransitDeltaV/(minTransitDeltaV + transitDeltaVDiff/tmpExhaustSpeed);
		
		if (minCaptureDeltaV > 0.0)
		{
			captureSpeedFactor = minCaptureDeltaV/(minCaptureDeltaV + captureDeltaVDiff/tmpExhaustSpeed);
		}
		else
		{
			captureSpeedFactor = 1.0;
		}
		
		transitTime *= transitSpeedFactor;
		captureTime *= captureSpeedFactor;

		finalTransitDeltaV = minTransitDeltaV + transitDeltaVDiff;
		finalCaptureDeltaV = minCaptureDeltaV + captureDeltaVDiff;
		finalLandingDeltaV = minLandingDeltaV;

		// Each burn of a leg takes half of that leg's surplus.
		finalTransitDeltaV1 = minTransitDeltaV1 + transitDeltaVDiff/2.0;
		finalTransitDeltaV2 = minTransitDeltaV2 + transitDeltaVDiff/2.0;
		finalCaptureDeltaV1 = minCaptureDeltaV1 + captureDeltaVDiff/2.0;
		finalCaptureDeltaV2 = minCaptureDeltaV2 + captureDeltaVDiff/2.0;

		totalTravelTime = transitTime + captureTime + landingTime;
	}

	/// <summary>
	/// Cycles the destination through the current planet's satellites and back to the planet: -1,
	/// 0, …, n−1, -1. A planet with no satellites leaves the index unchanged.
	/// </summary>
	public void changeDestinationSatellite()
	{
		short nSatellites = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, -1).nChildren;
		
		if (nSatellites > 0)
		{
			destinationSatelliteIndex++;
			
			if (destinationSatelliteIndex >= nSatellites)
			{
				destinationSatelliteIndex = -1;
			}

			if (destinationSatelliteIndex < 0)
			{
				destinationSatelliteName = "+";
			}
			else
			{
				destinationSatelliteName = getSatelliteName(destinationSolarSystemIndex, destinationPlanetIndex, destinationSatelliteIndex);
			}

			SpaceshipDesignScreen.destinationSatelliteName = destinationSatelliteName;

			SpaceshipDesignScreen.orbitInclination = orbitInclination = 0.0;
			// The altitude is zeroed here, and calculateTravelParameters raises it back to the
			// destination minimum.
			SpaceshipDesignScreen.orbitAltitude = 0.0;
			
			initOrbitAltitude();
		}

		// A Landing mission on an irregular body is moved on through changeMission, which falls
		// back to Orbit for irregular targets. That method reads the destination from the indices
		// last published to SpaceshipDesignScreen.
		if (mission == MissionType.Landing)
		{
			if (Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, destinationSatelliteIndex).irregular)
			{
				changeMission();
			}
		}
	}

	/// <summary>
	/// Advances to the next planet and resets to no satellite. The index wraps modulo the system's
	/// planet count: index 7 of 8 becomes 0, and -1 from changeDestinationStarSystem becomes 0. An
	/// origin moon in its own star system can only target its own planet, so that case pins the
	/// destination there.
	/// </summary>
	public void changeDestinationPlanet()
	{
		if (originSatelliteIndex == -1 || destinationSolarSystemIndex != originSolarSystemIndex)
		{
			destinationPlanetIndex++;
			destinationPlanetIndex %= Universe.solarSystems[destinationSolarSystemIndex].getTotalPlanets();

			destinationSatelliteIndex = -1;

			destinationPlanetName = getShortPlanetName(destinationSolarSystemIndex, destinationPlanetIndex);
			SpaceshipDesignScreen.destinationPlanetName = destinationPlanetName;

			destinationSatelliteName = getSatelliteName(destinationSolarSystemIndex, destinationPlanetIndex, destinationSatelliteIndex);
			SpaceshipDesignScreen.destinationSatelliteName = destinationSatelliteName;


			SpaceshipDesignScreen.orbitInclination = orbitInclination = 0.0;
		}
		else
		{
			destinationPlanetIndex = originPlanetIndex;

			destinationPlanetName = getShortPlanetName(destinationSolarSystemIndex, destinationPlanetIndex);
			SpaceshipDesignScreen.destinationPlanetName = destinationPlanetName;

			destinationSatelliteIndex = -1;
			
			destinationSatelliteName = "+";
			SpaceshipDesignScreen.destinationSatelliteName = destinationSatelliteName;
			
			SpaceshipDesignScreen.orbitInclination = orbitInclination = 0.0;
		}

		// A Landing mission keeps the current altitude range unless the new target is irregular.
		// Any other mission zeroes the altitude and rebuilds the range from destination.
		if (mission == MissionType.Landing)
		{
			if (Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, destinationSatelliteIndex).irregular)
			{
				changeMission();
			}
		}
		else
		{
			SpaceshipDesignScreen.orbitAltitude = 0.0;
			
			initOrbitAltitude();
		}
	}

	/// <summary>
	/// Ignores an index that is out of range, equal to the current system, or for a system with no
	/// planets. Setting the planet index to -1 lets the increment in changeDestinationPlanet land
	/// on planet 0 when it takes its cycling path.
	/// </summary>
	public void changeDestinationStarSystem(short starSystemIndex)
	{
		if (starSystemIndex >= 0 &&
			starSystemIndex < Universe.nSolarSystems &&
			starSystemIndex != destinationSolarSystemIndex &&
			Universe.solarSystems[starSystemIndex].getTotalPlanets() > 0)
		{
			destinationSolarSystemIndex = starSystemIndex;

			destinationSolarSystemName = Universe.solarSystems[destinationSolarSystemIndex].name;
			SpaceshipDesignScreen.destinationSolarSystemName = destinationSolarSystemName;

			destinationPlanetIndex = -1;
			destinationSatelliteIndex = -1;

			changeDestinationPlanet();
		}
	}

	/// <summary>
	/// Default cruise Δv for the model: fixed multiples of Constants.c for the warp and ramjet
	/// types, and zero for two types. All other types use the rocket equation with
	/// SpaceshipDesignScreen.defaultFuelMass, square-rooting the mass ratio for another star
	/// system. For example, 48900 dry plus 277000 fuel gives ln(325900/48900) ≈ 1.90, so Δv ≈
	/// 925·1.90·g0 at Isp 925.
	/// </summary>
	private double calculateDefaultDeltav()
	{
		double tmpDeltaV = 0.0;
		if (spaceshipType == SpaceshipModelType.WarpShip) // Warp ship: 10c
		{
			tmpDeltaV = 10.0f * Constants.c;
		}
		else if (spaceshipType == SpaceshipModelType.BussardRamjet) // Bussard Ramjet: 0.99c
		{
			tmpDeltaV = 0.99f * Constants.c;
		}
		else if (spaceshipType == SpaceshipModelType.STS || spaceshipType == SpaceshipModelType.FalconHeavy)
		{
			tmpDeltaV = 0;
		}
		else
		{
			double defaultWetMass = SpaceshipDesignScreen.emptyMass + SpaceshipDesignScreen.payload + SpaceshipDesignScreen.defaultFuelMass;
			double defaultDryMass = SpaceshipDesignScreen.emptyMass + SpaceshipDesignScreen.payload;
			
			if (originSolarSystemIndex == destinationSolarSystemIndex)
			{
				if (SpaceshipDesignScreen.spacecraftSpecificImpulse < Constants.c/1000.0)
				{
					tmpDeltaV = SpaceshipDesignScreen.spacecraftSpecificImpulse * Constants.g0 * Math.Log(defaultWetMass/defaultDryMass);
				}
				else
				{
					tmpDeltaV = Constants.c * Math.Tanh(SpaceshipDesignScreen.spacecraftSpecificImpulse/Constants.c * Math.Log(defaultWetMass/defaultDryMass));
				}
			}
			else
			{
				if (SpaceshipDesignScreen.spacecraftSpecificImpulse < Constants.c/1000.0)
				{
					tmpDeltaV = SpaceshipDesignScreen.spacecraftSpecificImpulse * Constants.g0 * Math.Log(Math.Sqrt(defaultWetMass/defaultDryMass));
				}
				else
				{
					tmpDeltaV = Constants.c * Math.Tanh(SpaceshipDesignScreen.spacecraftSpecificImpulse/Constants.c * Math.Log(Math.Sqrt(defaultWetMass/defaultDryMass)));
				}
			}
		}
		
		return tmpDeltaV;
	}

	/// <summary>
	/// Steps to the next model type and wraps to the first when ArtificialSatellite is reached, so
	/// that type is never selected here. It loads the model's preset masses, Isp and labels into
	/// SpaceshipDesignScreen, zeroes the requested Δv and recomputes the default. The launcher
	/// stage masses of this class are copied from the screen only in init.
	/// </summary>
	public void changeSpacecraftType()
	{
		spaceshipType = spaceshipType + 1;
		
		if (spaceshipType == SpaceshipModelType.ArtificialSatellite)
		{
			spaceshipType = SpaceshipModelType.STS;
		}

		SpaceshipDesignScreen.spaceshipModelType = spaceshipType;
		SpaceshipDesignScreen.deltaV = 0.0;

		switch (spaceshipType)
		{
			case SpaceshipModelType.STS:
				SpaceshipDesignScreen.emptyMass = 78000;
				SpaceshipDesignScreen.payload = 25000;
				SpaceshipDesignScreen.launcherPhase1Mass = 180000;
				SpaceshipDesignScreen.launcherPhase2Mass = 25000;
				
				SpaceshipDesignScreen.spacecraftSpecificImpulse = 455;
				SpaceshipDesignScreen.launcherSpecificImpulse = 343.086406743941;
				
				SpaceshipDesignScreen.spacecraftPropulsionMethodName = "Liquid-Fuel Rocket";
				SpaceshipDesignScreen.spacecraftPropulsionFuelName = "Liquid Oxygen/Hydrogen";
				
				SpaceshipDesignScreen.defaultFuelMass = 0;
				
			break;
			
			case SpaceshipModelType.FalconHeavy:
				SpaceshipDesignScreen.emptyMass = 4000;
				SpaceshipDesignScreen.payload = 1300;
				SpaceshipDesignScreen.launcherPhase1Mass = 44400;
				SpaceshipDesignScreen.launcherPhase2Mass = 22200;
				
				SpaceshipDesignScreen.spacecraftSpecificImpulse = 348;
				SpaceshipDesignScreen.launcherSpecificImpulse = 282;
				
				SpaceshipDesignScreen.spacecraftPropulsionMethodName = "Liquid-Fuel Rocket";
				SpaceshipDesignScreen.spacecraftPropulsionFuelName = "Liquid Oxygen/RP-1";

				SpaceshipDesignScreen.defaultFuelMass = 107500;
				
				// changeMission always returns this model to Orbit, so a Landing mission is moved
				// on here.
				if (SpaceshipDesignScreen.mission == MissionType.Landing)
				{
					changeMission();
				}
			break;
			
			case SpaceshipModelType.NuclearFerry:
				SpaceshipDesignScreen.emptyMass = 32500;
				SpaceshipDesignScreen.payload = 16400;
				SpaceshipDesignScreen.launcherPhase1Mass = 200000;
				SpaceshipDesignScreen.launcherPhase2Mass = 90000;
				
				SpaceshipDesignScreen.spacecraftSpecificImpulse = 925;
				SpaceshipDesignScreen.launcherSpecificImpulse = 340.203125;
				
				SpaceshipDesignScreen.spacecraftPropulsionMethodName = "NTR Solid Core";
				SpaceshipDesignScreen.spacecraftPropulsionFuelName = "Liquid Hydrogen";
				
				SpaceshipDesignScreen.defaultFuelMass = 277000;
			break;
			
			case SpaceshipModelType.LewisIonRocket:
				SpaceshipDesignScreen.emptyMass = 100000;
				SpaceshipDesignScreen.payload = 41000;
				SpaceshipDesignScreen.launcherPhase1Mass = 200000;
				SpaceshipDesignScreen.launcherPhase2Mass = 90000;
				
				SpaceshipDesignScreen.spacecraftSpecificImpulse = 8000;
				SpaceshipDesignScreen.launcherSpecificImpulse = 340.203125;
				
				SpaceshipDesignScreen.spacecraftPropulsionMethodName = "Ion Drive";
				SpaceshipDesignScreen.spacecraftPropulsionFuelName = "Magnesium";
				
				SpaceshipDesignScreen.defaultFuelMass = 100000;
			break;
			
			case SpaceshipModelType.ProjectOrion:
				SpaceshipDesignScreen.emptyMass = 5000000;
				SpaceshipDesignScreen.payload = 500000;
				SpaceshipDesignScreen.launcherPhase1Mass = 200000;
				SpaceshipDesignScreen.launcherPhase2Mass = 90000;
				
				SpaceshipDesignScreen.spacecraftSpecificImpulse = 12000;
				SpaceshipDesignScreen.launcherSpecificImpulse = 340.203125;
				
				SpaceshipDesignScreen.spacecraftPropulsionMethodName = "Nuclear Fission";
				SpaceshipDesignScreen.spacecraftPropulsionFuelName = "Uranium-235";
				
				SpaceshipDesignScreen.defaultFuelMass = 10000000;
			break;
			
			case SpaceshipModelType.ProjectDaedalus:
				SpaceshipDesignScreen.emptyMass = 2670000;
				SpaceshipDesignScreen.payload = 450000;
				SpaceshipDesignScreen.launcherPhase1Mass = 200000;
				SpaceshipDesignScreen.launcherPhase2Mass = 90000;
				
				SpaceshipDesignScreen.spacecraftSpecificImpulse = 2700000;
				SpaceshipDesignScreen.launcherSpecificImpulse = 340.203125;
				
				SpaceshipDesignScreen.spacecraftPropulsionMethodName = "Nuclear Fusion";
				SpaceshipDesignScreen.spacecraftPropulsionFuelName = "Deuterium/Helium-3";
				
				SpaceshipDesignScreen.defaultFuelMass = 50000000;
			break;
			
			case SpaceshipModelType.AntimatterRocket:
				SpaceshipDesignScreen.emptyMass = 10000000;
				SpaceshipDesignScreen.payload = 1000000;
				SpaceshipDesignScreen.launcherPhase1Mass = 200000;
				SpaceshipDesignScreen.launcherPhase2Mass = 90000;
				
				SpaceshipDesignScreen.spacecraftSpecificImpulse = 30000000;
				SpaceshipDesignScreen.launcherSpecificImpulse = 340.203125;
				
				SpaceshipDesignScreen.spacecraftPropulsionMethodName = "Atomic Annihilation";
				SpaceshipDesignScreen.spacecraftPropulsionFuelName = "Hydrogen/Antihydrogen";
				
				SpaceshipDesignScreen.defaultFuelMass = 13000000;
			break;
			
			case SpaceshipModelType.BussardRamjet:
				SpaceshipDesignScreen.emptyMass = 2500000;
				SpaceshipDesignScreen.payload = 500000;
				SpaceshipDesignScreen.launcherPhase1Mass = 200000;
				SpaceshipDesignScreen.launcherPhase2Mass = 90000;
				
				SpaceshipDesignScreen.spacecraftSpecificImpulse = 1e99;
				SpaceshipDesignScreen.launcherSpecificImpulse = 340.203125;
				
				SpaceshipDesignScreen.spacecraftPropulsionMethodName = "Nuclear Fusion";
				SpaceshipDesignScreen.spacecraftPropulsionFuelName = "Interstellar Hydrogen";
				
				SpaceshipDesignScreen.defaultFuelMass = 10000000;
			break;
			
			case SpaceshipModelType.WarpShip:
				SpaceshipDesignScreen.emptyMass = 500000;
				SpaceshipDesignScreen.payload = 100000;
				SpaceshipDesignScreen.launcherPhase1Mass = 200000;
				SpaceshipDesignScreen.launcherPhase2Mass = 90000;
				
				SpaceshipDesignScreen.spacecraftSpecificImpulse = 1e99;
				SpaceshipDesignScreen.launcherSpecificImpulse = 340.203125;
				
				SpaceshipDesignScreen.spacecraftPropulsionMethodName = "Alcubierre Drive";
				SpaceshipDesignScreen.spacecraftPropulsionFuelName = "Exotic Matter";
				
				SpaceshipDesignScreen.defaultFuelMass = 700;
			break;
		}

		// The default Δv depends on the presets just set. spacecraftMass must follow the new empty
		// mass and payload before the next calculateTravelParameters.
		SpaceshipDesignScreen.defaultDeltaV = calculateDefaultDeltav();
		
		spacecraftMass = SpaceshipDesignScreen.emptyMass + SpaceshipDesignScreen.payload;
	}

	/// <summary>
	/// Steps to the next MissionType. It falls back to Orbit past the last type, for an irregular
	/// destination, and for two model types, so those can only orbit. Orbit starts at the screen's
	/// minimum altitude, and other missions start at zero. The destination is read through the
	/// SpaceshipDesignScreen indices that calculateTravelParameters publishes.
	/// </summary>
	public void changeMission()
	{
		mission = mission + 1;

		SpaceObject tmpSpaceObject = Universe.solarSystems[SpaceshipDesignScreen.destinationSolarSystemIndex].getObject(SpaceshipDesignScreen.destinationPlanetIndex, SpaceshipDesignScreen.destinationSatelliteIndex);

		if (mission == MissionType.MAX_MISSION_TYPE || tmpSpaceObject.irregular || SpaceshipDesignScreen.spaceshipModelType == SpaceshipModelType.FalconHeavy || SpaceshipDesignScreen.spaceshipModelType == SpaceshipModelType.WarpShip)
		{
			mission = MissionType.Orbit;
		}

		orbitInclination = 0.0;
		SpaceshipDesignScreen.orbitInclination = orbitInclination;
		
		if (mission == MissionType.Orbit)
		{
			orbitAltitude = SpaceshipDesignScreen.minOrbitAltitude;
			SpaceshipDesignScreen.orbitAltitude = orbitAltitude;
		}
		else
		{
			orbitAltitude = SpaceshipDesignScreen.orbitAltitude = 0.0;
		}

		SpaceshipDesignScreen.mission = mission;

		initOrbitAltitude();
		
		// The requested Δv returns to the model default on every mission change.
		SpaceshipDesignScreen.deltaV = SpaceshipDesignScreen.defaultDeltaV;
	}

	public static string getPlanetName(int indexSolarSystem, int indexPlanet)
	{
		return Universe.solarSystems[indexSolarSystem].getPlanet(indexPlanet).planetObjectComponent.name;
	}
	
	/// <summary>
	/// System 0 keeps full names. Other systems return only the last two characters, so their names
	/// need at least two characters for Substring to succeed.
	/// </summary>
	public static string getShortPlanetName(int indexSolarSystem, int indexPlanet)
	{
		string name = getPlanetName(indexSolarSystem, indexPlanet);
		
		if (indexSolarSystem == 0)
		{
			return name;
		}
		else
		{
			return name.Substring(name.Length - 2);
		}
	}

	/// <summary>
	/// Returns "" for any other star system or for planets 0 and 1, "+" when no satellite is
	/// selected, and the satellite's name otherwise. indexSatellite must be below the planet's
	/// satellite count.
	/// </summary>
	public string getSatelliteName(int indexStarSystem, int indexPlanet, int indexSatellite)
	{
		string name = null;
		
		if (indexStarSystem > 0 || indexPlanet < 2)
		{
			name = "";
		}
		else if (indexSatellite < 0)
		{
			name = "+";
		}
		else
		{
			name = Universe.solarSystems[indexStarSystem].getPlanet(indexPlanet).satellites[indexSatellite].satelliteObjectComponent.name;
		}
		
		return name;
	}
}
