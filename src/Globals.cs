/*
 * Holds program-wide mutable state as static fields that components read and write directly each
 * frame. Examples are the time direction flipped by TimeDirectionButton, the Lagrange point cycled
 * by LagrangeButton, the sound flag loaded by MusicButton, and the magnitude, Doppler color and
 * config switches used by GalaxyManager. There is no locking or change notification, so readers
 * see whatever value was last assigned.
 */
using System;
using UnityEngine;

public class Globals
{
    public static System.DateTime date;
    public static System.DateTime localDate;

    public static float Scale = 1.0f;
    
    public static System.DateTime epochStart = new System.DateTime(2000, 1, 1, 0, 0, 0);
    
    public static long timeMs = 0; //now time in ms
    public static long newTime = 0;
    public static long oldTime = 0;
    public static long timeIncrement = 0;

    static public long timeClickTicks = 0; // System ticks of the beggining of the timeslider click
    public static long timeScale = 1; //Actual Value of Time missed during Time Warp Speed 
    public static float fps = 100.0f; //FPS of the Game

    /// <summary>
    /// TimeDirectionButton negates this on click, and while it is 0 neither arrow is shown.
    /// </summary>
    public static int timeDirection = 1;

    public static bool fastforward = false;

    public static long timeToNextLaunch = 0;
    /// <summary>
    /// DateTime.MinValue marks that no launch window is set; TimeDirectionButton resets both fields
    /// to it when time runs backward.
    /// </summary>
    public static System.DateTime nextLaunchWindowDate = System.DateTime.MinValue;
    public static System.DateTime nextLaunchWindowEnd = System.DateTime.MinValue;

    public static string launchWindowDestinationText = "";
    public static SpaceObject launchWindowOrigin = null;
    public static SpaceObject launchWindowDestination = null;
    
    public static Vector3 cameraTargetPosition = new Vector3(0, 0, 0);
    
    public static int FONT_SIZE = 16;

    public static bool movingSlider = false;
    public static bool movingCamera = false;
    public static bool pressingButton = false;
    public static bool mainScreenView = true;
    public static bool selectSpaceshipTarget = false;
    public static bool selectLaunchWindow = false;
    public static bool updateLaunchWindow = false;

    public static CinematicModeStatus cinematicModeStatus = CinematicModeStatus.Inactive;

    public static bool engineOn = false;
    public static bool engineAlwaysOn = false;
    public static bool resetAltitudeSlide = false;
    public static bool resetInclinationSlide = false;

    public static double lorentzFactor = 1f;
    public static Vector3 speedVector = Vector3.one;

    public static Vector3 spaceshipDirection = Vector3.zero;
    
    public static bool directionSelection = false;
    public static float spaceshipSpeed = 0.0f;
    
    public static float lengthContraction = 0.0f;
    /// <summary>
    /// GalaxyManager compares this value each frame and tints the skybox with it.
    /// </summary>
    public static Color backgroundDopplerColor = Color.white;
    /// <summary>
    /// Starts at ThresholdApparentMagnitude (12), which GalaxyManager maps to a clamped skybox
    /// illumination of 1.
    /// </summary>
    public static float brigtestObjectMagnitude = Constants.ThresholdApparentMagnitude;

    public static bool launchDisabled = false;
    public static bool soundEnabled = false;
    public static bool adsEnabled = false;
    public static bool showingAd = false;
    public static bool newMessage = false;
    public static string newMessageText = "";
    public static bool hideSpaceships = false;
    public static bool cockpitMode = false;
    
    /// <summary>
    /// LagrangeButton.click cycles this through L1 to L5, and LagrangeButton resets it to None when
    /// the camera target is not a planet or satellite.
    /// </summary>
    public static LagrangePoint selectedLagrangePoint = LagrangePoint.None;
    
    public static bool config_satellites = false;
    public static ConfigDetail config_trajectory = ConfigDetail.High;
    /// <summary>
    /// config_stars, config_clouds and config_galaxies each gate GalaxyManager's layers on top of
    /// the computed luminosities.
    /// </summary>
    public static bool config_stars = true;
    public static bool config_clouds = true;
    public static bool config_galaxies = true;
    public static bool config_complex_orbits = false;
    
    public static bool requestSpaceship = false;
    public static bool campaignMode = true;
    
    public static WarpState warpState = WarpState.Warp_Off;
    public static DateTime warpDate = DateTime.MinValue;
}
