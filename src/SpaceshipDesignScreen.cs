/*
 * Holds the shared state of the spaceship design screen in static fields: origin and destination,
 * ship masses and model, mission, orbit settings, and per-leg delta-v, fuel, time and date
 * results. UI components read and write these fields directly, so a change made by one is seen by
 * the others on their next frame. Nothing in this class resets the fields between designs.
 */
using System;
using Vectrosity;

public class SpaceshipDesignScreen {

  /// <summary>
  /// A satellite index below zero means the planet itself. The details and mission-button views
  /// rely on this when they compare origin with destination.
  /// </summary>
  public static short    originSolarSystemIndex = 0;
  public static short    originPlanetIndex = 2;
  public static short    originSatelliteIndex = -1;
  public static short    destinationSolarSystemIndex = 0;
  public static short    destinationPlanetIndex = 2;
  public static short    destinationSatelliteIndex = -1;
  public static string   originName = "Earth";
  public static string   destinationSolarSystemName = "Solar System";
  public static string   destinationPlanetName = "Earth";
  public static string   destinationSatelliteName = "Moon";
  public static double   emptyMass = 78.0e+3;
  public static double   payload = 25.0e+3;
  public static double   launcherPhase1Mass = 180.0e+3;
  public static double   launcherPhase2Mass = 25.0e+3;
  public static SpaceshipModelType spaceshipModelType = SpaceshipModelType.STS;
  public static MissionType mission = MissionType.Orbit;

  /// <summary>
  /// The altitude slider maps its position between these two bounds. While both are zero, every
  /// slider position gives an altitude of zero.
  /// </summary>
  public static double   minOrbitAltitude = 0.0;
  public static double   maxOrbitAltitude = 0.0;
  public static double   orbitAltitude = 0.0;
  public static double   orbitInclination = 0.0;
  public static string   spacecraftPropulsionMethodName = "Liquid-fuel rocket";
  public static string   spacecraftPropulsionFuelName = "Liquid Oxygen/Hydrogen";
  public static double   spacecraftSpecificImpulse = 455.0;
  /// <summary>
  /// Both sliders set deltaV back to defaultDeltaV before asking for travel parameters to be
  /// recomputed.
  /// </summary>
  public static double   deltaV = 0.0;
  public static double   defaultDeltaV = 0.0;
  public static double   defaultFuelMass = 0.0;
  public static double   launcherSpecificImpulse = 343.0;

  /// <summary>
  /// The lift-off, launch, final transit, final capture and landing delta-v values are the ones the
  /// details view lists one by one and adds up for its total.
  /// </summary>
  public static double   minLiftOffDeltaV = 0.0;
  public static double   minLaunchDeltaV = 0.0;
  public static double   launchOrbitalSpeed = 0.0;
  public static double   minTransitDeltaV = 0.0;
  public static double   finalTransitDeltaV = 0.0;
  public static double   minCaptureDeltaV = 0.0;
  public static double   finalCaptureDeltaV = 0.0;
  public static double   minLandingDeltaV = 0.0;

  public static double   minLaunchDeltaV1 = 0.0;
  public static double   minLaunchDeltaV2 = 0.0;
  public static double   minLandingDeltaV1 = 0.0;
  public static double   minLandingDeltaV2 = 0.0;
  public static double   finalTransitDeltaV1 = 0.0;
  public static double   finalTransitDeltaV2 = 0.0;
  public static double   finalCaptureDeltaV1 = 0.0;
  public static double   finalCaptureDeltaV2 = 0.0;

  /// <summary>
  /// The five leg fuel masses are summed for the displayed fuel total. The launcher phase masses
  /// are added separately as rocket mass.
  /// </summary>
  public static double   liftOffFuelMass = 0.0;
  public static double   launchFuelMass = 0.0;
  public static double   transitFuelMass = 0.0;
  public static double   captureFuelMass = 0.0;
  public static double   landingFuelMass = 0.0;
  public static double   launcherFuelMass = 0.0;
  public static double   totalMass = 0.0;

  public static double   travelTime = 0.0;
  public static double   liftOffTime = 0.0;
  public static double   launchTime = 0.0;
  public static double   transitTime = 0.0;
  public static double   captureTime = 0.0;
  public static double   landingTime = 0.0;

  /// <summary>
  /// These DateTime fields hold DateTime.MinValue until something assigns them.
  /// </summary>
  public static DateTime liftOffDate;
  public static DateTime launchDate;
  public static DateTime transitDate;
  public static DateTime captureDate;
  public static DateTime landingDate;
  public static DateTime arrivalDate;

  public static double   transitSpeedFactor = 1.0;
  public static double   captureSpeedFactor = 1.0;
}
