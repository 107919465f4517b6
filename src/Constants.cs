/*
 * Collects compile-time constants shared across the program: physical quantities, rising distance
 * thresholds that GalaxyManager uses as band edges for its background layers, trajectory limits,
 * time conversions and spaceship presets. Because these are const, each value is folded into its
 * callers at compile time, so a change takes effect only when those callers are rebuilt.
 */
using UnityEngine;

public class Constants
{
    // Release build
    public const bool DEBUG_MODE = false;
    public const bool DEMO_MODE = false;
    public const bool SHOW_FPS = false;
    public const bool MUSIC_ENABLED = true;

    // Physical
    public const float G = 6.67384E-11f;
    public const float Earth_R = 6.3781E+6f;
    public const float Earth_Year = 365.25638f;

    public const float DefaultCameraDistance = 1.06f;
    public const float MaxScale = 0.0065f;
    
    // DISTANCES
    public const float AU = 149600000000.0f;
    /// <summary>
    /// Squared at compile time to about 2.238E+22, which is well inside float range, so callers can
    /// use the square without recomputing it.
    /// </summary>
    public const float AU2 = AU * AU;
    // mass and radii
    public const float Msun = 1.9891E+30f;
    public const float Rsun = 6.96342E+8f;
    public const float Tsun = 5778; //K
    public const float Mjupiter = 1.8986E+27f;
    public const float Rjupiter = 71492000;
    public const float Mearth = 5.9736E+24f;
    public const float Rearth = 6378100;
    public const float Mmoon = 73477000000000000000000.0f;
    public const float Rmoon = 1738140.0f;
    public const float AbsoluteMagnitudeSun = 4.83f;
    public const float ApparentMagnitudeSun = -26.74f;
    
    /// <summary>
    /// The thresholds from here to SuperClusterSpace rise strictly in order. GalaxyManager compares
    /// the camera distance against them and their multiples to pick the visible background layers,
    /// so reordering or overlapping them changes which bands apply.
    /// </summary>
    public const float PlanetNeighborhood = 29919999999.999996f;
    public const float SolarSystemLimit = 2.9919998E+13f;
    public const float InterstellarSpace = 1.4959999E+14f;
    public const float LocalInterstellarCloud = 9.4607306E+17f;
    public const float InterstellarNeighborhood = 9.46073E+18f;
    public const float OrionSpiralArm = 3.784292E+19f;
    public const float IntergalacticSpace = 2.8382192E+20f;
    /// <summary>
    /// Has the same value as Mly below.
    /// </summary>
    public const float ExtragalacticSpace = 9.460731E+21f;
    public const float SuperClusterSpace = 4.7303652E+23f;
    public const float HubbleConstant = 2.1941747E-18f;
    
    public const float Runiverse = 4.4E+26f;
    
    /// <summary>
    /// Stored negated, so the tilt is -23.43 degrees.
    /// </summary>
    public const float earthAxialTilt = 23.43f * -1;
    
    public const float MaxApparentMagnitude = 7.0f;
    public const float ThresholdApparentMagnitude = 12.0f;
    
    // Sprites
    public const int MaxSpriteRadius = 5;
    
    // Fuel
    public const float MaxFuelMass = 1E+9f;

    // Trajectory
    public const float AngleApproximationLimit = 0.05f;
    /// <summary>
    /// These angles are declared in degrees and converted to radians through Mathf.Deg2Rad; for
    /// example, 15 degrees becomes about 0.2618.
    /// </summary>
    public const float MinEpsilon = 15.0f * Mathf.Deg2Rad;
    public const float MinPhaseDiff = 45.0f * Mathf.Deg2Rad;
    public const float MinDistanceStarLinks = 10;
    public const float MinDwarfPlanetInclination = 10f * Mathf.Deg2Rad;
    public const double MaxEccentricity = 0.98;

    public const float c = 299792458.0f; // Speed of light
    /// <summary>
    /// About 8.988E+16, computed at compile time.
    /// </summary>
    public const float c2 = c * c;
    public const float g0 = 9.80665f;
    public const float ly = 9.460731E+15f; // Light year
    public const float Bly = 9.460731E+24f; // Billion light years
    public const float Mly = 9.460731E+21f; // Million light years
    public const float parsec = 3.09E+16f;
    
    public const float MaxDeltaV = 296794530.0f;
    public const float MaxWarpSpeed = 299792430000.0f;
    public const float DefaultWarpSpeed = 2.9979244E+9f;
    public const double lorentzFactorThreshold = 1.00005;
    public const double lorentzSpeedThreshold = 3E+6;
    /// <summary>
    /// Both equal twice standard gravity: 2 * 9.80665 = 19.6133.
    /// </summary>
    public const float liftOffAcceleration = 2.0f * Constants.g0;
    public const float launchAcceleration = 2.0f * Constants.g0;
    public const double minAtmosphereValue = 0.01; // Min value to check for collision with atmosphere
    public const float liftOffOrbitAngle = 0.3f;
    public const float launchOrbitRadius = 1.0156786f;
    public const float lowOrbitRadius = 1.065f;
    public const double minOrbitRadius = 0.0533;
    public const float speedFactorLimit = 0.5f;
    public const float landingOrbitRadius = 1.0156786f;
    public const float escapeOrbitRadius = 1.2f;
    public const float arrivalOrbitRadius = 4.0f;
    
    public const float defaultLandingTime = 7200; // 2 hours
    
    // TIME
    public const double ticksToMs = 1E-4;
    public const double ticksToS = 1E-7;
    public const long secondsToTicks = 10000000L;
    public const long millisecondsToTicks = 10000L;
    /// <summary>
    /// 24 * 3600 seconds per day.
    /// </summary>
    public const double daysToS = 86400;
    
    // MATHS
    public const double degToRad = System.Math.PI / 180.0; // 0.0174532925199432957692
    public const float FOV = 60;
    public const float sqrt2 = 1.41421356237f;
    public const double PIx2 = System.Math.PI * 2;
    
    // SPACESHIPS
    public const float STS_positionOffset = 37.5f;
    /// <summary>
    /// Evaluates to 2.5.
    /// </summary>
    public const float STS_defaultScale = 2.0f * 1.25f;
    public const float STS_defaultPhaseIfuel = 1E+6f;
    public const float STS_defaultPhaseIIfuel = 735000.0f;
    
    public const float SLS_positionOffset = 0.0f;
    public const float SLS_defaultScale = 1.0f;
    public const float SLS_defaultPhaseIfuel = 621000.0f;
    public const float SLS_defaultPhaseIIfuel = 921000.0f;
    public const int timesBeforeAskingForRating = 10;
}
