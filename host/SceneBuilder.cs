// The host's stand-in for the two Unity scenes, which are not in the repository: it creates the
// objects and components the scripts look up, in the child order their GetChild calls use, and
// fills the inspector fields they read (see SCENE.md). Missing art (meshes, textures, sprites) is
// simply absent. Scripts run Start when the player loop starts them, so this only builds; objects
// the scene keeps hidden are created inactive. The buttons carry a Text naming them, so that the
// host's printed screen shows which ones are visible.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class SceneBuilder
{
    /// <summary>Scene 0: the loading screen, its two texts and the quotes (one is shown).</summary>
    public static GameObject BuildLoadingScene()
    {
        GameObject root = Add("LoadingScreen", null, typeof(LoadingScreen));
        Txt("Loading", root.transform, "Loading...");
        Txt("Percentage", root.transform, "");
        GameObject quotes = Add("Quotes", root.transform);
        string[] lines = {
            "\"Earth is the cradle of humanity, but one cannot remain in the cradle forever.\"\nKonstantin Tsiolkovsky, 1911",
            "\"If I have seen further it is by standing on the shoulders of Giants.\"\nIsaac Newton, 1675",
            "\"The Earth is a very small stage in a vast cosmic arena.\"\nCarl Sagan, 1994",
            "\"That's one small step for man, one giant leap for mankind.\"\nNeil Armstrong, 1969",
        };
        for (int i = 0; i < lines.Length; i++) Txt("Quote" + i, quotes.transform, lines[i]).gameObject.SetActive(false);
        return root;
    }

    /// <summary>
    /// Scene 1. The roots in the order they are started and updated (the player loop keeps their
    /// creation order): the universe, the three cameras, the canvas, the store manager.
    /// </summary>
    public static GameObject[] BuildMainScene(string universeFile)
    {
        GameObject relativisticSpace = Add("RelativisticSpace", null, typeof(TimeManager), typeof(SpaceshipManager));
        GameObject observableUniverse = Add("ObservableUniverse", relativisticSpace.transform, typeof(UniverseManager));
        BuildSpaceshipList(observableUniverse.transform);
        BuildGalaxies(observableUniverse.transform);
        List<string> systems = UniverseBuilder.Build(observableUniverse.transform, universeFile);

        GameObject mainCamera = Add("MainCamera", null, typeof(Camera), typeof(SpaceCamera), typeof(AudioSource));
        foreach (string overlay in new[] { "DirectionArrow", "ArtificialHorizon", "ControlsCamera", "Cockpit" })
            Add(overlay, mainCamera.transform).SetActive(false);
        // What Unity's MainCamera tag does: Camera.main (LabelObject, FarFlareObject) is this one.
        Camera.mainCamera = mainCamera.GetComponent<Camera>();

        // Both register in Start and then deactivate themselves.
        GameObject mainMenuCamera = Add("MainMenuCamera", null, typeof(Camera), typeof(MainMenuCamera), typeof(AudioSource));
        Add("Pivot", mainMenuCamera.transform);
        Add("ParentStar", mainMenuCamera.transform, typeof(Light));
        GameObject objectInfoCamera = Add("ObjectInfoCamera", null, typeof(Camera), typeof(ObjectInfoCamera), typeof(AudioSource));
        Add("Pivot", objectInfoCamera.transform);
        Add("ParentStar", objectInfoCamera.transform, typeof(Light));

        GameObject canvas = BuildCanvas(systems);
        GameObject iap = BuildStore();
        return new[] { relativisticSpace, mainCamera, mainMenuCamera, objectInfoCamera, canvas, iap };
    }

    // ---------------------------------------------------------------- universe

    /// <summary>
    /// ObservableUniverse c0: c0 lift-off platform, c1 ship template, c2-c31 ship parts, c32-c37
    /// artificial satellites, all inactive templates that SpaceshipList copies.
    /// </summary>
    static void BuildSpaceshipList(Transform universe)
    {
        Transform list = Add("SpaceshipList", universe, typeof(SpaceshipList)).transform;
        Add("LiftOffPlatform", list, typeof(MeshRenderer));
        Ship(list, "Spaceship", 30f);
        // Parts: length and diameter in m (0 where the design has no fixed size), positionOffset
        // = half the length (the part's centre over the pad), an exhaust when it is an engine.
        Part(list, "STS_Booster", 45.46f, 3.71f, true);
        Part(list, "STS_ExtTank", 46.9f, 8.4f, false);
        Part(list, "Shuttle", 37.24f, 23.79f, true);
        Part(list, "SLS_Booster", 53.9f, 3.71f, true);
        Part(list, "SLS_MainModule", 64.6f, 8.4f, false);
        Part(list, "SLS_MainEngines", 4.3f, 8.4f, true);
        Part(list, "SLS_Fairing", 19.1f, 8.4f, false);
        Part(list, "Orion_PusherPlate", 0f, 0f, true);
        Part(list, "Orion_Fuel", 0f, 0f, false);
        Part(list, "Orion_FuelSpine", 0f, 0f, false);
        Part(list, "Orion_Payload", 0f, 0f, false);
        Part(list, "X33", 20.9f, 23.5f, true);
        Part(list, "Daedalus_PhaseI", 0f, 0f, true);
        Part(list, "Daedalus_PhaseII", 0f, 0f, true);
        Part(list, "Antimatter_Exhaust", 0f, 0f, true);
        Part(list, "Antimatter_Fuel", 0f, 0f, false);
        Part(list, "Antimatter_Payload", 0f, 0f, false);
        Part(list, "Ramjet", 0f, 0f, true);
        Part(list, "Falcon_Rocket", 41.2f, 12.2f, true);
        Part(list, "Falcon_Interstage", 6.7f, 3.7f, false);
        Part(list, "Falcon_StageII", 13.8f, 3.7f, true);
        Part(list, "TeslaRoadster", 3.946f, 1.851f, false);
        Part(list, "NuclearFerry_Exhaust", 0f, 0f, true);
        Part(list, "NuclearFerry_Fuel", 0f, 0f, false);
        Part(list, "NuclearFerry_Payload", 0f, 0f, false);
        Part(list, "LewisIonRocket_Lander", 0f, 0f, true);
        Part(list, "LewisIonRocket_MainModule", 0f, 0f, true);
        Part(list, "LewisIonRocket_Habitation", 0f, 0f, false);
        Part(list, "LewisIonRocket_Fuel", 0f, 0f, false);
        GameObject warpShip = Part(list, "AlcubierreWarpShip", 0f, 0f, false);
        Add("WarpBubble", warpShip.transform, typeof(SgtSingularity));
        // Artificial satellites, radius = half their largest size in m.
        Ship(list, "Sputnik", 0.29f);
        Ship(list, "Hubble", 6.6f);
        Ship(list, "ISS", 54.5f);
        Ship(list, "Kepler", 2.35f);
        Ship(list, "TESS", 1.5f);
        Ship(list, "JamesWebb", 10.6f);
        for (int i = 0; i < list.childCount; i++) list.GetChild(i).gameObject.SetActive(false);
    }

    /// <summary>A ship or satellite model: [SpaceObject SPACESHIP, SpaceshipAnimation] with its marker.</summary>
    static void Ship(Transform list, string name, float radius)
    {
        GameObject ship = Add(name, list, typeof(SpaceObject), typeof(SpaceshipAnimation));
        SpaceObject so = ship.GetComponent<SpaceObject>();
        so.objectType = spaceObjectType.SPACESHIP;
        so.radius = radius;
        Add("Marker", ship.transform, typeof(SpaceshipMarker), typeof(SpriteRenderer));
    }

    static GameObject Part(Transform list, string name, float length, float diameter, bool engine)
    {
        GameObject part = Add(name, list, typeof(SpaceshipComponent));
        SpaceshipComponent component = part.GetComponent<SpaceshipComponent>();
        component.length = length;
        component.diameter = diameter;
        component.positionOffset = length / 2f;
        if (engine) Add("Exhaust", part.transform, typeof(SgtThruster), typeof(ParticleSystem));
        return part;
    }

    /// <summary>ObservableUniverse c1: the Milky Way, Virgo Supercluster and far-universe layers.</summary>
    static void BuildGalaxies(Transform universe)
    {
        Transform galaxies = Add("Galaxies", universe, typeof(GalaxyManager)).transform;
        Transform milkyWay = Add("MilkyWay", galaxies).transform;
        Transform layers = Add("Layers", milkyWay).transform;
        Add("NearbyStars", layers, typeof(SgtEllipticalStarfield));
        Add("Skybox", layers, typeof(MeshRenderer), typeof(SkyboxManager));
        Add("Plane", layers, typeof(MeshRenderer));
        Add("LocalNebula", layers, typeof(SgtNebulaStarfield));
        Add("MilkyWayNebula", layers, typeof(SgtNebulaStarfield));
        Add("Nucleus", layers, typeof(SgtNebulaStarfield));
        Add("MilkyWayLabel", milkyWay, typeof(TextMesh)).GetComponent<TextMesh>().text = "Milky Way";
        Transform virgo = Add("VirgoSupercluster", galaxies).transform;
        Add("NearbyGalaxies", virgo, typeof(SgtEllipticalStarfield));
        Add("Virgo", virgo, typeof(SgtEllipticalStarfield));
        Transform far = Add("FarUniverse", galaxies).transform;
        Add("Superclusters", far, typeof(SgtEllipticalStarfield));
    }

    // ---------------------------------------------------------------- user interface

    /// <summary>
    /// Canvas c0-c9 in InterfaceManager's order. Only the main menu is shown at load; the buttons
    /// (here the host's commands) show and hide the others.
    /// </summary>
    static GameObject BuildCanvas(List<string> systems)
    {
        GameObject canvas = Add("Canvas", null, typeof(InterfaceManager));
        Transform c = canvas.transform;
        GameObject[] screens = {
            BuildMainScreen(c), BuildDesignScreen(c, systems), BuildDesignDetails(c), BuildObjectInfoScreen(c),
            BuildMainMenu(c), BuildCredits(c), BuildTutorials(c), BuildConfig(c), BuildAskForRating(c), BuildModeSelection(c) };
        foreach (GameObject screen in screens) screen.SetActive(screen.name == "mainMenu");
        return canvas;
    }

    static GameObject BuildMainScreen(Transform canvas)
    {
        Transform main = Add("main", canvas).transform;
        Add("TimeScale", main, typeof(Text), typeof(TimeScale));
        Add("CurrentDate", main, typeof(Text), typeof(CurrentDate));
        Add("SelectedObjectName", main, typeof(Text), typeof(SelectedObjectName));
        Add("SelectedObjectInfo", main, typeof(Text), typeof(SelectedObjectInfo));
        Add("DebugInfo", main, typeof(Text), typeof(DebugInfo));
        Icons(Add("CinematicButton", main, typeof(CinematicButton)).transform,
            "Inactive", "Cinematic mode", "Active", "Cinematic mode: on", "Full", "Cinematic mode: full");
        Icons(Add("TimeDirectionButton", main, typeof(TimeDirectionButton)).transform,
            "Forward", "Time: forward", "Backward", "Time: backward");
        Icons(Add("TimeFastForwardControl", main, typeof(TimeFastForwardControl)).transform,
            "Inactive", "Fast forward", "Active", "Fast forward: on");
        Icons(Add("InfoButton", main, typeof(InfoButton)).transform,
            "Info", "Info", "SatelliteInfo", "Moon info", "PlanetInfo", "Planet info", "StarInfo", "Star info");
        Transform lagrange = Add("LagrangeButton", main, typeof(LagrangeButton)).transform;
        Icons(lagrange, "LagrangePoints", "Lagrange points");
        Txt("Point", Add("LagrangeSelection", lagrange, typeof(Button)).transform, "");
        Icons(Add("HideSpaceshipButton", main, typeof(HideSpaceshipButton)).transform,
            "Cockpit", "Cockpit view", "Hide", "Hide spaceship", "Show", "Show spaceship");

        Transform engines = Add("EngineButtons", main, typeof(EngineButtons)).transform;
        Icons(Add("Engine", engines).transform, "Button", "Engine", "EngineOn", "Engine: on");
        Transform engineSwitch = Add("EngineSwitch", engines).transform;
        // The on/off Text must be the switch's first Text (GetComponentInChildren), after the icons.
        Add("AlwaysOnInactive", engineSwitch, typeof(Button));
        Add("AlwaysOnActive", engineSwitch, typeof(Button));
        Txt("OnOff", engineSwitch, "");
        Icons(Add("Warp", engines).transform, "Start", "Start warp", "Stop", "Stop warp");

        Transform freeFlight = Add("FreeFlightButton", main, typeof(FreeFlightButton)).transform;
        Icons(freeFlight, "FreeFlight", "Free flight");
        string[] ships = { "Shuttle", "Falcon Heavy", "Nuclear Ferry", "Lewis Ion Rocket", "Project Orion",
                           "Project Daedalus", "Antimatter Rocket", "Bussard Ramjet", "Warp Ship" };
        for (int i = 0; i < ships.Length; i++)
        {
            Transform entry = Add(ships[i].Replace(" ", ""), freeFlight).transform;
            Icons(entry, "Button", ships[i], "Buy", "Buy");
            entry.GetChild(1).gameObject.SetActive(i >= 3);   // the first three are free: never "Buy"
        }

        // DirectionButtons: c0 the current direction, c1 the picker (same indices; the script never
        // switches picks 8-11, so Backward, Forward, Locked and Unlocked show with the picker), c2 select target.
        Transform direction = Add("DirectionButtons", main, typeof(DirectionButtons)).transform;
        string[] directions = { "Clockwise", "ClockwiseStar", "CounterClockwise", "CounterClockwiseStar", "Outward",
                                "OutwardStar", "Inward", "InwardStar", "Backward", "Forward", "Locked", "Unlocked",
                                "Antinormal", "Normal" };
        Transform current = Add("CurrentDirection", direction).transform;
        Transform picker = Add("DirectionSelection", direction).transform;
        foreach (string d in directions)
        {
            Icons(current, d, "Direction: " + d);
            Icons(picker, d, "Select " + d);
        }
        Icons(direction, "SelectTarget", "Select target");

        Transform status = Add("SpaceshipsStatusTexts", main, typeof(SpaceshipsStatusTexts)).transform;
        foreach (string text in new[] { "SpaceshipDate", "NextLaunchLine1", "NextLaunchLine2", "MinDistance", "SpaceshipLabel" })
            Txt(text, status, "");
        GameObject launchWindow = Add("LaunchWindowDropdown", status, typeof(Dropdown), typeof(LaunchWindowDropdown));
        Txt("Label", launchWindow.transform, "");

        Icons(Add("LaunchButton", main, typeof(LaunchButton)).transform, "Button", "Launch");
        Icons(Add("MainMenuButton", main, typeof(MainMenuButton)).transform, "Button", "Main menu");
        Icons(Add("WikipediaButton", main, typeof(WikipediaButton)).transform, "Button", "Wikipedia");
        Icons(Add("NasaButton", main, typeof(NasaButton)).transform, "Button", "NASA");
        Txt("Message", Add("FadingMessage", main, typeof(FadingMessage)).transform, "");
        return main.gameObject;
    }

    /// <summary>
    /// Canvas c1 [SpaceshipDesignManager]: c0 the choices, c1 the launch button, c2 the design texts
    /// (c10 inclination, c11 altitude, each with its slider), c3 the mission and spacecraft icons,
    /// c4 one destination entry per star system.
    /// </summary>
    static GameObject BuildDesignScreen(Transform canvas, List<string> systems)
    {
        Transform design = Add("design", canvas, typeof(SpaceshipDesignManager)).transform;
        Transform choices = Add("Choices", design).transform;
        Add("Origin", choices, typeof(Text), typeof(SpaceshipDesignOrigin));
        Add("DestinationStar", choices, typeof(Text), typeof(SpaceshipDesignDestinationStar));
        Add("DestinationPlanet", choices, typeof(Text), typeof(SpaceshipDesignDestinationPlanet));
        Add("DestinationSatellite", choices, typeof(Text), typeof(SpaceshipDesignDestinationSatellite));
        Add("Mission", choices, typeof(Text), typeof(SpaceshipDesignMission));
        Add("SpacecraftType", choices, typeof(Text), typeof(SpaceshipDesignSpacecraftType));
        Add("DestinationStarDropdown", choices, typeof(Dropdown), typeof(DestinationStarDropdown));

        GameObject launch = Add("LaunchButton", design, typeof(Button), typeof(Image), typeof(SpaceshipDesignLaunchButton));
        Txt("Text", launch.transform, "Launch");

        Transform texts = Add("Texts", design).transform;
        foreach (string text in new[] { "EmptyMass", "Propulsion", "Fuel", "SpecificImpulse", "DeltaV", "TravelTime",
                                        "LaunchDate", "DeltaVForLaunch", "FuelForLaunch", "TotalMass" })
            Txt(text, texts, "");
        Slider inclination = Add("Slider", Txt("Inclination", texts, "").transform, typeof(Slider), typeof(SpaceshipDesignInclinationSlider)).GetComponent<Slider>();
        inclination.minValue = 0f;   // orbit inclination in degrees, prograde to retrograde
        inclination.maxValue = 180f;
        Slider altitude = Add("Slider", Txt("Altitude", texts, "").transform, typeof(Slider), typeof(SpaceshipDesignAltitudeSlider)).GetComponent<Slider>();
        altitude.minValue = 0f;      // cubed into min..max orbit altitude
        altitude.maxValue = 1f;

        Transform buttons = Add("Buttons", design).transform;
        Icons(Add("MissionButtons", buttons, typeof(SpaceshipDesignMissionButtons)).transform,
            "LaunchToOrbit", "Launch to orbit", "TransitToOrbit", "Transit to orbit", "TransitToLanding", "Transit to landing");
        Transform spacecraft = Add("SpacecraftButtons", buttons, typeof(SpaceshipDesignSpacecraftButtons)).transform;
        foreach (string model in new[] { "Shuttle", "Falcon", "Ferry", "Lewis", "Orion", "Daedalus", "Antimatter", "Ramjet", "Warp" })
            Add(model, spacecraft, typeof(Image));

        // DestinationStarElement finds its system by the name in c2.
        Transform destinations = Add("DestinationStars", design).transform;
        for (int i = 0; i < systems.Count; i++)
        {
            Transform entry = Add("DestinationStar" + i, destinations, typeof(Toggle), typeof(DestinationStarElement)).transform;
            Add("Background", entry, typeof(Image));
            Add("Checkmark", entry, typeof(Image));
            Txt("Name", entry, systems[i]);
            Txt("Distance", entry, "");
            Txt("Planets", entry, "");
            Txt("Locked", entry, "Locked");
        }
        return design.gameObject;
    }

    static GameObject BuildDesignDetails(Transform canvas)
    {
        Transform details = Add("designDetails", canvas, typeof(SpaceshipDesignDetails)).transform;
        Txt("Title", details, "");
        Txt("LeftColumn", details, "");
        Txt("RightColumn", details, "");
        return details.gameObject;
    }

    static GameObject BuildObjectInfoScreen(Transform canvas)
    {
        Transform info = Add("objectInfo", canvas).transform;
        Transform texts = Add("ObjectInfoScreenTexts", info, typeof(ObjectInfoScreenTexts)).transform;
        Txt("Name", texts, "");
        Txt("Info", texts, "");
        Icons(info, "Back", "Back");
        return info.gameObject;
    }

    static GameObject BuildMainMenu(Transform canvas)
    {
        Transform menu = Add("mainMenu", canvas).transform;
        Txt("Title", menu, "Main menu");
        Icons(menu, "Start", "Start", "Settings", "Settings", "Credits", "Credits", "Exit", "Exit");
        Icons(Add("MusicButton", menu, typeof(MusicButton)).transform, "MusicOn", "Music: on", "MusicOff", "Music: off");
        Add("VersionNumber", menu, typeof(Text), typeof(VersionNumber));
        return menu.gameObject;
    }

    static GameObject BuildCredits(Transform canvas)
    {
        Transform credits = Add("credits", canvas).transform;
        Txt("CreditsText", credits, "Credits\nOrbital elements: NASA JPL mean elements for J2000\n" +
            "Star and exoplanet data: published measurements (see the Wikipedia links)").gameObject.AddComponent<CreditsAnimation>();
        Icons(credits, "Back", "Back");
        return credits.gameObject;
    }

    static GameObject BuildTutorials(Transform canvas)
    {
        Transform tutorials = Add("tutorials", canvas).transform;
        Txt("Text", tutorials, "Tap a body to fly to it. Drag to turn around it, scroll to zoom.");
        Icons(tutorials, "Back", "Back");
        return tutorials.gameObject;
    }

    /// <summary>ConfigMenu: c3 holds the option groups, each of yes/no (or high/medium/low) button pairs.</summary>
    static GameObject BuildConfig(Transform canvas)
    {
        Transform config = Add("config", canvas, typeof(ConfigMenu)).transform;
        Txt("Title", config, "Settings");
        Icons(config, "Apply", "Apply", "Cancel", "Cancel");
        Transform options = Add("Options", config).transform;
        YesNo(options, "Satellites", "Artificial satellites");
        Transform trajectories = Add("Trajectories", options).transform;
        foreach (string level in new[] { "High", "Medium", "Low" })
            Icons(trajectories, level + "Inactive", "Trajectories: " + level.ToLower(), level + "Active", "Trajectories: [" + level.ToLower() + "]");
        YesNo(options, "Stars", "Procedural stars");
        YesNo(options, "Clouds", "Milky Way clouds");
        YesNo(options, "Galaxies", "Procedural galaxies");
        return config.gameObject;
    }

    static void YesNo(Transform options, string name, string label)
    {
        Icons(Add(name, options).transform, "YesInactive", label + ": yes", "YesActive", label + ": [yes]",
            "NoInactive", label + ": no", "NoActive", label + ": [no]");
    }

    static GameObject BuildAskForRating(Transform canvas)
    {
        Transform ask = Add("askForRating", canvas).transform;
        Txt("Text", ask, "Would you rate this app?");
        Icons(ask, "Yes", "Rate now", "No", "Not now");
        return ask.gameObject;
    }

    /// <summary>ModeSelectionMenu: c2/c1 the planetarium button and its Text, c4 the progress Text.</summary>
    static GameObject BuildModeSelection(Transform canvas)
    {
        Transform modes = Add("modeSelection", canvas, typeof(ModeSelectionMenu)).transform;
        Txt("Title", modes, "Select mode");
        Icons(modes, "Campaign", "Campaign mode");
        Transform options = Add("Options", modes).transform;
        Icons(options, "RestorePurchases", "Restore purchases");
        Icons(Add("Planetarium", options).transform, "Button", "Planetarium mode");
        Icons(modes, "Back", "Back");
        Txt("Progress", modes, "");
        return modes.gameObject;
    }

    /// <summary>
    /// IAP_Manager: c0 canvas {c0 {c0 buy (c2 its price)}, c1 {c0 unlock planet, c1 unlock star
    /// system}, c2 {c0 connection status [Button] {c0, c1 Text}}}.
    /// </summary>
    static GameObject BuildStore()
    {
        GameObject iap = Add("IAP_Manager", null, typeof(IAP_Manager));
        Transform storeCanvas = Add("StoreCanvas", iap.transform).transform;
        Transform buy = Add("BuyFullVersion", Add("Buy", storeCanvas).transform, typeof(Button)).transform;
        Txt("Text", buy, "Get the full version");
        Add("Icon", buy, typeof(Image));
        Txt("Price", buy, "");
        Icons(Add("Unlock", storeCanvas).transform, "UnlockPlanet", "Unlock planet", "UnlockStarSystem", "Unlock star system");
        Transform connection = Add("ConnectionStatus", Add("Status", storeCanvas).transform, typeof(Button)).transform;
        Txt("Text", connection, "");
        Txt("AuxText", connection, "");
        return iap;
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>A new object under parent (a scene root when null) with these components.</summary>
    internal static GameObject Add(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    static Text Txt(string name, Transform parent, string text)
    {
        Text t = Add(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>Icon buttons from name, label pairs: each a [Button, Text] showing its label.</summary>
    static void Icons(Transform parent, params string[] nameLabel)
    {
        for (int i = 0; i + 1 < nameLabel.Length; i += 2)
            Add(nameLabel[i], parent, typeof(Button), typeof(Text)).GetComponent<Text>().text = nameLabel[i + 1];
    }
}
