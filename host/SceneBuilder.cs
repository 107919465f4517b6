// The host's stand-in for the two Unity scenes, which are not in the repository: it creates the
// objects and components the scripts look up, in the child order their GetChild calls use, and
// fills the inspector fields they read. Missing art (meshes, textures, sprites) is
// simply absent. Scripts run Start when the player loop starts them, so this only builds; objects
// the scene keeps hidden are created inactive. The buttons carry a Text naming them, so that the
// host's printed screen shows which ones are visible, and each control holds what its On Click or
// On Value Changed list holds in a Unity scene: the script handler it calls and the screens it
// shows or hides.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every builder goes through the helpers at the end of this class. Host's scene loader calls
/// BuildLoadingScene for scene 0 and BuildMainScene for any other index, so each root made here
/// with a null parent becomes one of PlayerLoop's roots.
/// </summary>
public static class SceneBuilder
{
    /// <summary>Scene 0: the loading screen, its two texts and the quotes (one is shown).</summary>
    public static GameObject BuildLoadingScene()
    {
        // The only root of scene 0, carrying LoadingScreen; Host wraps it in a one-element array.
        GameObject root = Add("LoadingScreen", null, typeof(LoadingScreen));
        // Children in order: Loading c0, Percentage c1, Quotes c2.
        Txt("Loading", root.transform, "Loading...");
        // An empty Text is skipped by Host's ShowScreen, so the percentage prints only once
        // something fills it.
        Txt("Percentage", root.transform, "");
        // The container stays active; only the quotes inside it are hidden.
        GameObject quotes = Add("Quotes", root.transform);
        string[] lines = {
            "\"Earth is the cradle of humanity, but one cannot remain in the cradle forever.\"\nKonstantin Tsiolkovsky, 1911",
            "\"If I have seen further it is by standing on the shoulders of Giants.\"\nIsaac Newton, 1675",
            "\"The Earth is a very small stage in a vast cosmic arena.\"\nCarl Sagan, 1994",
            "\"That's one small step for man, one giant leap for mankind.\"\nNeil Armstrong, 1969",
        };
        // Each quote is deactivated right after it is made (Quote0 to Quote3), so the screen
        // prints none of them until one is set active again.
        for (int i = 0; i < lines.Length; i++) Txt("Quote" + i, quotes.transform, lines[i]).gameObject.SetActive(false);
        return root;
    }

    /// <summary>
    /// Scene 1. The roots in the order they are started and updated (the player loop keeps their
    /// creation order): the universe, the three cameras, the canvas, the store manager.
    /// </summary>
    public static GameObject[] BuildMainScene(string universeFile)
    {
        // First root, holding both TimeManager and SpaceshipManager on one object.
        GameObject relativisticSpace = Add("RelativisticSpace", null, typeof(TimeManager), typeof(SpaceshipManager));
        // Its children get their indices from the call order below: SpaceshipList c0, Galaxies c1,
        // then whatever UniverseBuilder adds.
        GameObject observableUniverse = Add("ObservableUniverse", relativisticSpace.transform, typeof(UniverseManager));
        // Must run before BuildGalaxies and UniverseBuilder, or the ship templates would not be
        // c0.
        BuildSpaceshipList(observableUniverse.transform);
        BuildGalaxies(observableUniverse.transform);
        // The returned system names become the star dropdown's entries, one per name, in the same
        // order.
        List<string> systems = UniverseBuilder.Build(observableUniverse.transform, universeFile);

        // Second root: the flying camera with its AudioSource.
        GameObject mainCamera = Add("MainCamera", null, typeof(Camera), typeof(SpaceCamera), typeof(AudioSource));
        // Overlays c0-c3, created inactive.
        foreach (string overlay in new[] { "DirectionArrow", "ArtificialHorizon", "ControlsCamera", "Cockpit" })
            Add(overlay, mainCamera.transform).SetActive(false);
        // What Unity's MainCamera tag does: Camera.main (LabelObject, FarFlareObject) is this one.
        Camera.mainCamera = mainCamera.GetComponent<Camera>();

        // Both register in Start and then deactivate themselves.
        GameObject mainMenuCamera = Add("MainMenuCamera", null, typeof(Camera), typeof(MainMenuCamera), typeof(AudioSource));
        // Each menu camera gets Pivot c0 and a lit ParentStar c1.
        Add("Pivot", mainMenuCamera.transform);
        Add("ParentStar", mainMenuCamera.transform, typeof(Light));
        // Built the same way as the main menu camera, as the fourth root.
        GameObject objectInfoCamera = Add("ObjectInfoCamera", null, typeof(Camera), typeof(ObjectInfoCamera), typeof(AudioSource));
        Add("Pivot", objectInfoCamera.transform);
        Add("ParentStar", objectInfoCamera.transform, typeof(Light));

        // The canvas and store handlers are bound to this UniverseManager instance, so it must
        // exist before they are built.
        UniverseManager universe = observableUniverse.GetComponent<UniverseManager>();
        // Built after the three cameras, so its creation order matches its place in the returned
        // array.
        GameObject canvas = BuildCanvas(systems, universe, relativisticSpace.GetComponent<SpaceshipManager>());
        // Last root, after the canvas.
        GameObject iap = BuildStore(universe);
        // The same order as creation, which is the order the roots are started and updated in.
        return new[] { relativisticSpace, mainCamera, mainMenuCamera, objectInfoCamera, canvas, iap };
    }

    // ---------------------------------------------------------------- universe

    /// <summary>
    /// ObservableUniverse c0: c0 lift-off platform, c1 ship template, c2-c31 ship parts, c32-c37
    /// artificial satellites, all inactive templates that SpaceshipList copies.
    /// </summary>
    static void BuildSpaceshipList(Transform universe)
    {
        // First child of ObservableUniverse.
        Transform list = Add("SpaceshipList", universe, typeof(SpaceshipList)).transform;
        // c0 of the list.
        Add("LiftOffPlatform", list, typeof(MeshRenderer));
        // c1, the ship template, with a 30 m radius.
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
        // Kept so that WarpBubble can be hung under it; it is the 30th part, c31.
        GameObject warpShip = Part(list, "AlcubierreWarpShip", 0f, 0f, false);
        // The bubble is a child of the part, not of the list, so the loop below leaves it active
        // under an inactive parent.
        Add("WarpBubble", warpShip.transform, typeof(SgtSingularity));
        // Artificial satellites, radius = half their largest size in m.
        Ship(list, "Sputnik", 0.29f);
        // Satellites take c32 to c37, after the 30 parts.
        Ship(list, "Hubble", 6.6f);
        Ship(list, "ISS", 54.5f);
        Ship(list, "Kepler", 2.35f);
        Ship(list, "TESS", 1.5f);
        Ship(list, "JamesWebb", 10.6f);
        // Deactivates only the 38 direct children; markers and exhausts keep their own active flag
        // but are hidden by their inactive parent.
        for (int i = 0; i < list.childCount; i++) list.GetChild(i).gameObject.SetActive(false);
    }

    /// <summary>A ship or satellite model: [SpaceObject SPACESHIP, SpaceshipAnimation] with its marker.</summary>
    static void Ship(Transform list, string name, float radius)
    {
        // Every ship and satellite gets both components, added in this order.
        GameObject ship = Add(name, list, typeof(SpaceObject), typeof(SpaceshipAnimation));
        SpaceObject so = ship.GetComponent<SpaceObject>();
        // The type is set here rather than left at the field's default.
        so.objectType = spaceObjectType.SPACESHIP;
        so.radius = radius;
        // The marker is the ship's c0.
        Add("Marker", ship.transform, typeof(SpaceshipMarker), typeof(SpriteRenderer));
    }

    /// <summary>
    /// Returns the part so callers such as the warp ship can add children to it.
    /// </summary>
    static GameObject Part(Transform list, string name, float length, float diameter, bool engine)
    {
        GameObject part = Add(name, list, typeof(SpaceshipComponent));
        SpaceshipComponent component = part.GetComponent<SpaceshipComponent>();
        component.length = length;
        component.diameter = diameter;
        // Half the length, e.g. 53.9 m gives 26.95 m; parts with no fixed size get 0.
        component.positionOffset = length / 2f;
        // Engines get an Exhaust c0 with a thruster and a ParticleSystem; other parts have no
        // children.
        if (engine) Add("Exhaust", part.transform, typeof(SgtThruster), typeof(ParticleSystem));
        return part;
    }

    /// <summary>ObservableUniverse c1: the Milky Way, Virgo Supercluster and far-universe layers.</summary>
    static void BuildGalaxies(Transform universe)
    {
        // Second child of ObservableUniverse, holding GalaxyManager.
        Transform galaxies = Add("Galaxies", universe, typeof(GalaxyManager)).transform;
        Transform milkyWay = Add("MilkyWay", galaxies).transform;
        // The Milky Way's Layers c0 holds six layers in this order; its label is c1.
        Transform layers = Add("Layers", milkyWay).transform;
        Add("NearbyStars", layers, typeof(SgtEllipticalStarfield));
        // The skybox layer carries both its renderer and SkyboxManager.
        Add("Skybox", layers, typeof(MeshRenderer), typeof(SkyboxManager));
        Add("Plane", layers, typeof(MeshRenderer));
        Add("LocalNebula", layers, typeof(SgtNebulaStarfield));
        Add("MilkyWayNebula", layers, typeof(SgtNebulaStarfield));
        Add("Nucleus", layers, typeof(SgtNebulaStarfield));
        // A TextMesh, not a UI Text, so Host's ShowScreen never prints this label.
        Add("MilkyWayLabel", milkyWay, typeof(TextMesh)).GetComponent<TextMesh>().text = "Milky Way";
        // Galaxies c1: two starfields, the nearby galaxies first.
        Transform virgo = Add("VirgoSupercluster", galaxies).transform;
        Add("NearbyGalaxies", virgo, typeof(SgtEllipticalStarfield));
        Add("Virgo", virgo, typeof(SgtEllipticalStarfield));
        // Galaxies c2, with a single starfield.
        Transform far = Add("FarUniverse", galaxies).transform;
        Add("Superclusters", far, typeof(SgtEllipticalStarfield));
    }

    // ---------------------------------------------------------------- user interface

    /// <summary>
    /// Canvas c0-c9 in InterfaceManager's order. Only the main menu is shown at load; the buttons
    /// show and hide the others.
    /// </summary>
    static GameObject BuildCanvas(List<string> systems, UniverseManager universe, SpaceshipManager ships)
    {
        // Canvas root with InterfaceManager; every screen below becomes its child.
        GameObject canvas = Add("Canvas", null, typeof(InterfaceManager));
        Transform c = canvas.transform;
        // Each builder adds its screen to the canvas as it runs, so the array index equals the
        // child index: main c0 through modeSelection c9.
        GameObject[] screens = {
            BuildMainScreen(c, universe, ships), BuildDesignScreen(c, systems, ships), BuildDesignDetails(c), BuildObjectInfoScreen(c),
            BuildMainMenu(c), BuildCredits(c), BuildTutorials(c), BuildConfig(c), BuildAskForRating(c), BuildModeSelection(c) };
        // Compares by object name, so exactly the screen named mainMenu stays active.
        foreach (GameObject screen in screens) screen.SetActive(screen.name == "mainMenu");

        // The buttons that go from screen to screen.
        GameObject main = screens[0], design = screens[1], menu = screens[4], config = screens[7], modes = screens[9];
        // Listeners run in the order they are added: first the screen switch, then the manager's
        // handler.
        OnClick(main.transform.Find("MainMenuButton"), "Button", Switch(main, menu), universe.EnterMainMenuScreen);
        // BuildMainScreen already gave this button EnterSpaceshipDesignScreen, so a press runs
        // that first and SetCurrentSystem second.
        OnClick(main.transform.Find("LaunchButton"), "Button", design.transform.Find("Choices/DestinationStarDropdown").GetComponent<DestinationStarDropdown>().SetCurrentSystem);
        // The lambda is needed because MainScreenView takes a bool and On Click lists here are
        // parameterless Actions.
        OnClick(design.transform, "Back", Switch(design, main), () => universe.MainScreenView(true));
        OnClick(design.transform, "Details", Switch(design, screens[2]));
        OnClick(screens[2].transform, "Back", Switch(screens[2], design));
        // Launching runs the ship manager first, then returns to the main screen and its view.
        OnClick(design.transform, "LaunchButton", ships.launchSpaceship, Switch(design, main), () => universe.MainScreenView(true));
        // Unlike the other Back buttons, this one switches no screens itself; everything is left
        // to ExitObjectInfoScreen.
        OnClick(screens[3].transform, "Back", universe.ExitObjectInfoScreen);
        Transform m = menu.transform;
        OnClick(m, "Start", Switch(menu, modes));
        // The switch runs first, so the config screen is already active when enterConfigScreen is
        // called.
        OnClick(m, "Settings", Switch(menu, config), config.GetComponent<ConfigMenu>().enterConfigScreen);
        OnClick(m, "Credits", Switch(menu, screens[5]));
        OnClick(m, "Exit", universe.ExitProgram);
        // Both icons are looked up once, so each Switch below holds fixed references to them.
        GameObject musicOn = m.Find("MusicButton/MusicOn").gameObject, musicOff = m.Find("MusicButton/MusicOff").gameObject;
        // Pressing the shown icon changes the sound and swaps which of the pair is active.
        OnClick(musicOn.transform.parent, "MusicOn", universe.disableSound, Switch(musicOn, musicOff));
        OnClick(musicOn.transform.parent, "MusicOff", universe.enableSound, Switch(musicOff, musicOn));
        OnClick(screens[5].transform, "Back", Switch(screens[5], menu));
        OnClick(screens[6].transform, "Back", Switch(screens[6], menu));
        ConfigMenu configMenu = config.GetComponent<ConfigMenu>();
        // Apply and Cancel both return to the main menu, each after its own ConfigMenu call.
        OnClick(config.transform, "Apply", configMenu.applyConfiguration, Switch(config, menu));
        OnClick(config.transform, "Cancel", configMenu.cancelConfiguration, Switch(config, menu));
        // name null: every Button child (Yes and No) simply hides the rating screen.
        OnClick(screens[8].transform, null, () => screens[8].SetActive(false));
        // setCampaignMode(true) runs before the switch to the main screen and ExitMainMenuScreen.
        OnClick(modes.transform, "Campaign", () => universe.setCampaignMode(true), Switch(modes, main), universe.ExitMainMenuScreen);
        // Planetarium is the same sequence with false; its Button sits one level deeper, under
        // Options/Planetarium.
        OnClick(modes.transform.Find("Options/Planetarium"), "Button", () => universe.setCampaignMode(false), Switch(modes, main), universe.ExitMainMenuScreen);
        // The lambda reads Universe.iapManager only when pressed, not while the scene is built.
        OnClick(modes.transform.Find("Options"), "RestorePurchases", () => Universe.iapManager.RestorePurchases());
        // Returns from the mode choice to the main menu.
        OnClick(modes.transform, "Back", Switch(modes, menu));
        return canvas;
    }

    /// <summary>
    /// Canvas c0, the flight screen. Children are added in the order their indices need, and
    /// several buttons get handlers here that BuildCanvas adds to later.
    /// </summary>
    static GameObject BuildMainScreen(Transform canvas, UniverseManager universe, SpaceshipManager ships)
    {
        Transform main = Add("main", canvas).transform;
        // Each of these objects holds both a Text and the script that writes it; all start empty,
        // so none print until written.
        Add("TimeScale", main, typeof(Text), typeof(TimeScale));
        Add("CurrentDate", main, typeof(Text), typeof(CurrentDate));
        Add("SelectedObjectName", main, typeof(Text), typeof(SelectedObjectName));
        Add("SelectedObjectInfo", main, typeof(Text), typeof(SelectedObjectInfo));
        Add("DebugInfo", main, typeof(Text), typeof(DebugInfo));
        Transform cinematic = Add("CinematicButton", main, typeof(CinematicButton)).transform;
        // Three icons; the null name below gives each one the same click handler.
        Icons(cinematic, "Inactive", "Cinematic mode", "Active", "Cinematic mode: on", "Full", "Cinematic mode: full");
        OnClick(cinematic, null, cinematic.GetComponent<CinematicButton>().click);
        Transform timeDirection = Add("TimeDirectionButton", main, typeof(TimeDirectionButton)).transform;
        // Two icons sharing one handler.
        Icons(timeDirection, "Forward", "Time: forward", "Backward", "Time: backward");
        OnClick(timeDirection, null, timeDirection.GetComponent<TimeDirectionButton>().click);
        Transform fastForward = Add("TimeFastForwardControl", main, typeof(TimeFastForwardControl)).transform;
        Icons(fastForward, "Inactive", "Fast forward", "Active", "Fast forward: on");
        // The Inactive icon turns fast-forward on and the Active one turns it off.
        OnClick(fastForward, "Inactive", () => universe.SetTimeFastForward(true));
        OnClick(fastForward, "Active", () => universe.SetTimeFastForward(false));
        Transform info = Add("InfoButton", main, typeof(InfoButton)).transform;
        Icons(info, "Info", "Info", "SatelliteInfo", "Moon info", "PlanetInfo", "Planet info", "StarInfo", "Star info");
        // All four info icons open the same object info screen.
        OnClick(info, null, universe.EnterObjectInfoScreen);
        Transform lagrange = Add("LagrangeButton", main, typeof(LagrangeButton)).transform;
        Icons(lagrange, "LagrangePoints", "Lagrange points");
        // LagrangeSelection has a Button but no Text of its own, and becomes c1 after the icon;
        // the null-name OnClick below also gives it click.
        Txt("Point", Add("LagrangeSelection", lagrange, typeof(Button)).transform, "");
        OnClick(lagrange, null, lagrange.GetComponent<LagrangeButton>().click);
        Transform hide = Add("HideSpaceshipButton", main, typeof(HideSpaceshipButton)).transform;
        Icons(hide, "Cockpit", "Cockpit view", "Hide", "Hide spaceship", "Show", "Show spaceship");
        OnClick(hide, null, hide.GetComponent<HideSpaceshipButton>().click);

        // Engine c0, EngineSwitch c1, Warp c2.
        Transform engines = Add("EngineButtons", main, typeof(EngineButtons)).transform;
        Transform engine = Add("Engine", engines).transform;
        Icons(engine, "Button", "Engine", "EngineOn", "Engine: on");
        // The engine burns while its button is held down.
        PointerEvents hold = engine.GetChild(0).gameObject.AddComponent<PointerEvents>();
        hold.down.AddListener(() => ships.ActivateEngine(true));
        hold.up.AddListener(() => ships.ActivateEngine(false));
        // The two button children get SwitchEngineAlwaysOn through the null name; OnOff has no
        // Button, so OnClick skips it.
        Transform engineSwitch = Add("EngineSwitch", engines).transform;
        // The on/off Text must be the switch's first Text (GetComponentInChildren), after the icons.
        Add("AlwaysOnInactive", engineSwitch, typeof(Button));
        Add("AlwaysOnActive", engineSwitch, typeof(Button));
        Txt("OnOff", engineSwitch, "");
        OnClick(engineSwitch, null, ships.SwitchEngineAlwaysOn);
        Transform warp = Add("Warp", engines).transform;
        // Both warp icons share SwitchWarpEngine.
        Icons(warp, "Start", "Start warp", "Stop", "Stop warp");
        OnClick(warp, null, ships.SwitchWarpEngine);

        Transform freeFlight = Add("FreeFlightButton", main, typeof(FreeFlightButton)).transform;
        Icons(freeFlight, "FreeFlight", "Free flight");
        // Only the FreeFlight icon opens the picker; the ship entries added below get their own
        // launches.
        OnClick(freeFlight, "FreeFlight", freeFlight.GetComponent<FreeFlightButton>().freeFlightClick);
        // shipNames and launches are parallel: index i pairs a label with its launch handler, so
        // both arrays must keep the same length and order.
        string[] shipNames = { "Shuttle", "Falcon Heavy", "Nuclear Ferry", "Lewis Ion Rocket", "Project Orion",
                               "Project Daedalus", "Antimatter Rocket", "Bussard Ramjet", "Warp Ship" };
        Action[] launches = { ships.launchFreeFlightShuttle, ships.launchFreeFlightFalconHeavy, ships.launchFreeFlightFerry,
                              ships.launchFreeFlightLewisIonRocket, ships.launchFreeFlightOrion, ships.launchFreeFlightDaedalus,
                              ships.launchFreeFlightAntimatter, ships.launchFreeFlightRamjet, ships.launchFreeFlightWarpship };
        for (int i = 0; i < shipNames.Length; i++)
        {
            // Object names drop the spaces, e.g. "Nuclear Ferry" becomes NuclearFerry, so Host
            // paths use the joined form.
            Transform entry = Add(shipNames[i].Replace(" ", ""), freeFlight).transform;
            Icons(entry, "Button", shipNames[i]);
            OnClick(entry, "Button", launches[i]);
            // i counts from 0, so entries 3 to 8 (six of nine) show Buy.
            Txt("Buy", entry, "Buy").gameObject.SetActive(i >= 3);   // the first three are free: never "Buy"
        }

        // DirectionButtons: c0 the current direction, c1 the picker (same indices; the script never
        // switches picks 8-11, so Backward, Forward, Locked and Unlocked show with the picker), c2 select target.
        Transform direction = Add("DirectionButtons", main, typeof(DirectionButtons)).transform;
        // The handlers below are bound by name to this instance.
        DirectionButtons directionButtons = direction.GetComponent<DirectionButtons>();
        string[] directions = { "Clockwise", "ClockwiseStar", "CounterClockwise", "CounterClockwiseStar", "Outward",
                                "OutwardStar", "Inward", "InwardStar", "Backward", "Forward", "Locked", "Unlocked",
                                "Antinormal", "Normal" };
        // c0 and c1 each get one icon per direction, in the same order, so index k means the same
        // direction in both.
        Transform current = Add("CurrentDirection", direction).transform;
        Transform picker = Add("DirectionSelection", direction).transform;
        foreach (string d in directions)
        {
            Icons(current, d, "Direction: " + d);
            // Fourteen icons per row, one per entry of directions.
            Icons(picker, d, "Select " + d);
            // A star variant selects the same direction, around the star.
            OnClick(picker, d, (Action)Delegate.CreateDelegate(typeof(Action), directionButtons, "selectDirection" + d.Replace("Star", "")));
        }
        // name null: every one of the fourteen current-direction icons opens the picker.
        OnClick(current, null, directionButtons.activateDirectionSelection);
        // Added after CurrentDirection and DirectionSelection, so it is c2.
        Icons(direction, "SelectTarget", "Select target");
        OnClick(direction, "SelectTarget", directionButtons.activateTargetSelection);

        // Five Texts c0-c4, then the dropdown as c5.
        Transform status = Add("SpaceshipsStatusTexts", main, typeof(SpaceshipsStatusTexts)).transform;
        foreach (string text in new[] { "SpaceshipDate", "NextLaunchLine1", "NextLaunchLine2", "MinDistance", "SpaceshipLabel" })
            Txt(text, status, "");
        GameObject launchWindow = Add("LaunchWindowDropdown", status, typeof(Dropdown), typeof(LaunchWindowDropdown));
        Dropdown windows = launchWindow.GetComponent<Dropdown>();
        // The caption is the dropdown's Label child, empty until a value is shown.
        windows.captionText = Txt("Label", launchWindow.transform, "");
        // Host's Press sets list.value when an option is taken, which fires this listener.
        windows.onValueChanged.AddListener(launchWindow.GetComponent<LaunchWindowDropdown>().OnValueChanged);
        // Opening the list stops the camera from taking the touches; closing it gives them back.
        PointerEvents list = launchWindow.AddComponent<PointerEvents>();
        list.down.AddListener(universe.launchWindowSelect);
        list.up.AddListener(universe.launchWindowExit);

        Transform launch = Add("LaunchButton", main, typeof(LaunchButton)).transform;
        Icons(launch, "Button", "Launch");
        // The first listener on this button; BuildCanvas appends SetCurrentSystem after it.
        OnClick(launch, "Button", universe.EnterSpaceshipDesignScreen);
        // The handler for this button is added in BuildCanvas, once the main menu exists.
        Icons(Add("MainMenuButton", main, typeof(MainMenuButton)).transform, "Button", "Main menu");
        Transform wikipedia = Add("WikipediaButton", main, typeof(WikipediaButton)).transform;
        Icons(wikipedia, "Button", "Wikipedia");
        OnClick(wikipedia, "Button", universe.OpenWikipedia);
        Transform nasa = Add("NasaButton", main, typeof(NasaButton)).transform;
        Icons(nasa, "Button", "NASA");
        OnClick(nasa, "Button", universe.OpenNasaInfo);
        // A FadingMessage object whose Message Text starts empty.
        Txt("Message", Add("FadingMessage", main, typeof(FadingMessage)).transform, "");
        // Added to main itself, as its last child.
        Icons(main, "Screenshot", "Screenshot");
        OnClick(main, "Screenshot", universe.takeScreenshot);
        return main.gameObject;
    }

    /// <summary>
    /// Canvas c1 [SpaceshipDesignManager]: c0 the choices, c1 the launch button, c2 the design texts
    /// (c10 inclination, c11 altitude, each with its slider), c3 the mission and spacecraft icons,
    /// c4 the back button.
    /// </summary>
    static GameObject BuildDesignScreen(Transform canvas, List<string> systems, SpaceshipManager ships)
    {
        // Canvas c1.
        Transform design = Add("design", canvas, typeof(SpaceshipDesignManager)).transform;
        Transform choices = Add("Choices", design).transform;
        // Origin and DestinationStar are plain Texts; only the four choices below get a Button.
        Add("Origin", choices, typeof(Text), typeof(SpaceshipDesignOrigin));
        Add("DestinationStar", choices, typeof(Text), typeof(SpaceshipDesignDestinationStar));
        // A press on a choice steps it to the next one.
        Add("DestinationPlanet", choices, typeof(Text), typeof(SpaceshipDesignDestinationPlanet), typeof(Button));
        Add("DestinationSatellite", choices, typeof(Text), typeof(SpaceshipDesignDestinationSatellite), typeof(Button));
        Add("Mission", choices, typeof(Text), typeof(SpaceshipDesignMission), typeof(Button));
        Add("SpacecraftType", choices, typeof(Text), typeof(SpaceshipDesignSpacecraftType), typeof(Button));
        // Each choice object is its own Button, so the name picks that object among the choices'
        // children.
        OnClick(choices, "DestinationPlanet", ships.ChangeDestinationPlanet);
        OnClick(choices, "DestinationSatellite", ships.ChangeDestinationSatellite);
        OnClick(choices, "Mission", ships.ChangeMission);
        OnClick(choices, "SpacecraftType", ships.ChangeSpacecraft);
        // The star dropdown follows the six choices.
        GameObject stars = Add("DestinationStarDropdown", choices, typeof(Dropdown), typeof(DestinationStarDropdown));
        Dropdown starList = stars.GetComponent<Dropdown>();
        starList.captionText = Txt("Label", stars.transform, "");
        starList.onValueChanged.AddListener(stars.GetComponent<DestinationStarDropdown>().OnValueChanged);
        // The list's items, one per star system (option), shown while the list is open;
        // DestinationStarElement finds its system by the name in c2.
        starList.template = Add("Template", stars.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        for (int i = 0; i < systems.Count; i++)
        {
            // A press on one of these Toggles is turned by Host's Press into choosing option i of
            // the owning dropdown, i being the item's child index.
            Transform entry = Add("DestinationStar" + i, starList.template, typeof(Toggle), typeof(DestinationStarElement)).transform;
            Add("Background", entry, typeof(Image));
            Add("Checkmark", entry, typeof(Image));
            Txt("Name", entry, systems[i]);
            Txt("Distance", entry, "");
            Txt("Planets", entry, "");
            // Children of each item: Background, Checkmark, Name (c2), Distance, Planets, Locked.
            Txt("Locked", entry, "Locked");
        }
        // Starts with the list closed.
        starList.Hide();

        // The button itself carries Button and Image; its label is a child Text.
        GameObject launch = Add("LaunchButton", design, typeof(Button), typeof(Image), typeof(SpaceshipDesignLaunchButton));
        Txt("Text", launch.transform, "Launch");

        Transform texts = Add("Texts", design).transform;
        // Ten Texts c0-c9, so the two slider rows below are c10 and c11.
        foreach (string text in new[] { "EmptyMass", "Propulsion", "Fuel", "SpecificImpulse", "DeltaV", "TravelTime",
                                        "LaunchDate", "DeltaVForLaunch", "FuelForLaunch", "TotalMass" })
            Txt(text, texts, "");
        // The Slider sits on a child of the Inclination Text. Host's Press clamps a given value
        // into minValue..maxValue, e.g. 200 becomes 180.
        Slider inclination = Add("Slider", Txt("Inclination", texts, "").transform, typeof(Slider), typeof(SpaceshipDesignInclinationSlider)).GetComponent<Slider>();
        inclination.minValue = 0f;   // orbit inclination in degrees, prograde to retrograde
        inclination.maxValue = 180f;
        inclination.onValueChanged.AddListener(inclination.GetComponent<SpaceshipDesignInclinationSlider>().OnValueChanged);
        // Same shape as the inclination row: a Slider under the Altitude Text.
        Slider altitude = Add("Slider", Txt("Altitude", texts, "").transform, typeof(Slider), typeof(SpaceshipDesignAltitudeSlider)).GetComponent<Slider>();
        altitude.minValue = 0f;      // cubed into min..max orbit altitude
        altitude.maxValue = 1f;
        altitude.onValueChanged.AddListener(altitude.GetComponent<SpaceshipDesignAltitudeSlider>().OnValueChanged);

        Transform buttons = Add("Buttons", design).transform;
        // Three mission icons, all calling ChangeMission through the null name.
        Transform missions = Add("MissionButtons", buttons, typeof(SpaceshipDesignMissionButtons)).transform;
        Icons(missions, "LaunchToOrbit", "Launch to orbit", "TransitToOrbit", "Transit to orbit", "TransitToLanding", "Transit to landing");
        OnClick(missions, null, ships.ChangeMission);
        Transform spacecraft = Add("SpacecraftButtons", buttons, typeof(SpaceshipDesignSpacecraftButtons)).transform;
        // Image only, no Button, so these nine icons can't be pressed.
        foreach (string model in new[] { "Shuttle", "Falcon", "Ferry", "Lewis", "Orion", "Daedalus", "Antimatter", "Ramjet", "Warp" })
            Add(model, spacecraft, typeof(Image));
        // Back c4 and Details c5, after Choices, LaunchButton, Texts and Buttons.
        Icons(design, "Back", "Back", "Details", "Details");
        return design.gameObject;
    }

    static GameObject BuildDesignDetails(Transform canvas)
    {
        // Canvas c2; its three Texts start empty and the Back handler is added in BuildCanvas.
        Transform details = Add("designDetails", canvas, typeof(SpaceshipDesignDetails)).transform;
        Txt("Title", details, "");
        Txt("LeftColumn", details, "");
        Txt("RightColumn", details, "");
        Icons(details, "Back", "Back");
        return details.gameObject;
    }

    static GameObject BuildObjectInfoScreen(Transform canvas)
    {
        // Canvas c3; the Texts live in ObjectInfoScreenTexts.
        Transform info = Add("objectInfo", canvas).transform;
        Transform texts = Add("ObjectInfoScreenTexts", info, typeof(ObjectInfoScreenTexts)).transform;
        Txt("Name", texts, "");
        Txt("Info", texts, "");
        Icons(info, "Back", "Back");
        return info.gameObject;
    }

    static GameObject BuildMainMenu(Transform canvas)
    {
        // Canvas c4 and the only screen active at load: Title, four icons, MusicButton,
        // VersionNumber.
        Transform menu = Add("mainMenu", canvas).transform;
        Txt("Title", menu, "Main menu");
        Icons(menu, "Start", "Start", "Settings", "Settings", "Credits", "Credits", "Exit", "Exit");
        // The pair is found later as MusicButton/MusicOn and MusicButton/MusicOff.
        Icons(Add("MusicButton", menu, typeof(MusicButton)).transform, "MusicOn", "Music: on", "MusicOff", "Music: off");
        Add("VersionNumber", menu, typeof(Text), typeof(VersionNumber));
        return menu.gameObject;
    }

    static GameObject BuildCredits(Transform canvas)
    {
        Transform credits = Add("credits", canvas).transform;
        // The animation component sits on the Text's own object.
        Txt("CreditsText", credits, "Credits\nOrbital elements: NASA JPL mean elements for J2000\n" +
            "Star and exoplanet data: published measurements (see the Wikipedia links)").gameObject.AddComponent<CreditsAnimation>();
        Icons(credits, "Back", "Back");
        return credits.gameObject;
    }

    static GameObject BuildTutorials(Transform canvas)
    {
        // Canvas c6: one Text and a Back icon.
        Transform tutorials = Add("tutorials", canvas).transform;
        Txt("Text", tutorials, "Tap a body to fly to it. Drag to turn around it, scroll to zoom.");
        Icons(tutorials, "Back", "Back");
        return tutorials.gameObject;
    }

    /// <summary>ConfigMenu: c3 holds the option groups, each of yes/no (or high/medium/low) button pairs.</summary>
    static GameObject BuildConfig(Transform canvas)
    {
        // Canvas c7: Title c0, Apply c1, Cancel c2, Options c3.
        Transform config = Add("config", canvas, typeof(ConfigMenu)).transform;
        ConfigMenu menu = config.GetComponent<ConfigMenu>();
        Txt("Title", config, "Settings");
        Icons(config, "Apply", "Apply", "Cancel", "Cancel");
        Transform options = Add("Options", config).transform;
        YesNo(options, "Satellites", "Artificial satellites", menu.configArtificialSatellites);
        Transform trajectories = Add("Trajectories", options).transform;
        // Each iteration has its own level variable, so each lambda keeps its own level; names
        // come from the enum, e.g. HighInactive and HighActive.
        foreach (ConfigDetail level in new[] { ConfigDetail.High, ConfigDetail.Medium, ConfigDetail.Low })
        {
            // Both icons of a level call the same handler; only the label differs by its brackets.
            Icons(trajectories, level + "Inactive", "Trajectories: " + level.ToString().ToLower(), level + "Active", "Trajectories: [" + level.ToString().ToLower() + "]");
            OnClick(trajectories, level + "Inactive", () => menu.configTrajectoryDetail((int)level));
            OnClick(trajectories, level + "Active", () => menu.configTrajectoryDetail((int)level));
        }
        // Options holds, in order: Satellites, Trajectories, Stars, Clouds, Galaxies.
        YesNo(options, "Stars", "Procedural stars", menu.configProceduralStars);
        YesNo(options, "Clouds", "Milky Way clouds", menu.configMilkyWayClouds);
        YesNo(options, "Galaxies", "Procedural galaxies", menu.configProceduralGalaxies);
        return config.gameObject;
    }

    /// <summary>
    /// Four icons: yes and no, each in an inactive and an active form.
    /// </summary>
    static void YesNo(Transform options, string name, string label, Action<bool> choose)
    {
        Transform group = Add(name, options).transform;
        Icons(group, "YesInactive", label + ": yes", "YesActive", label + ": [yes]", "NoInactive", label + ": no", "NoActive", label + ": [no]");
        // Both yes icons call choose(true) and both no icons choose(false), whichever of each pair
        // is shown.
        OnClick(group, "YesInactive", () => choose(true));
        OnClick(group, "YesActive", () => choose(true));
        OnClick(group, "NoInactive", () => choose(false));
        OnClick(group, "NoActive", () => choose(false));
    }

    static GameObject BuildAskForRating(Transform canvas)
    {
        // Canvas c8; its Yes and No get their only handler in BuildCanvas.
        Transform ask = Add("askForRating", canvas).transform;
        Txt("Text", ask, "Would you rate this app?");
        Icons(ask, "Yes", "Rate now", "No", "Not now");
        return ask.gameObject;
    }

    /// <summary>ModeSelectionMenu: c2/c1 the planetarium button and its Text, c4 the progress Text.</summary>
    static GameObject BuildModeSelection(Transform canvas)
    {
        // Canvas c9: Title c0, Campaign c1, Options c2, Back c3, Progress c4.
        Transform modes = Add("modeSelection", canvas, typeof(ModeSelectionMenu)).transform;
        Txt("Title", modes, "Select mode");
        Icons(modes, "Campaign", "Campaign mode");
        Transform options = Add("Options", modes).transform;
        Icons(options, "RestorePurchases", "Restore purchases");
        // Inside Options: RestorePurchases c0, then Planetarium c1 with its Button c0.
        Icons(Add("Planetarium", options).transform, "Button", "Planetarium mode");
        Icons(modes, "Back", "Back");
        Txt("Progress", modes, "");
        return modes.gameObject;
    }

    /// <summary>
    /// IAP_Manager: c0 canvas {c0 {c0 buy (c2 its price)}, c1 {c0 unlock planet, c1 unlock star
    /// system}, c2 {c0 connection status [Button] {c0, c1 Text}}}.
    /// </summary>
    static GameObject BuildStore(UniverseManager universe)
    {
        // A root of its own, outside the UI canvas.
        GameObject iap = Add("IAP_Manager", null, typeof(IAP_Manager));
        Transform storeCanvas = Add("StoreCanvas", iap.transform).transform;
        Transform buy = Add("Buy", storeCanvas).transform;
        // The buy button holds Text c0, Icon c1 and Price c2, which starts empty.
        Transform buyButton = Add("BuyFullVersion", buy, typeof(Button)).transform;
        Txt("Text", buyButton, "Get the full version");
        Add("Icon", buyButton, typeof(Image));
        Txt("Price", buyButton, "");
        OnClick(buy, "BuyFullVersion", universe.BuyFullVersion);
        Transform unlock = Add("Unlock", storeCanvas).transform;
        Icons(unlock, "UnlockPlanet", "Unlock planet", "UnlockStarSystem", "Unlock star system");
        // name null: both unlock icons call UnlockSelectedContent.
        OnClick(unlock, null, universe.UnlockSelectedContent);
        Transform status = Add("Status", storeCanvas).transform;
        // The status button holds two empty Texts, c0 and c1.
        Transform connection = Add("ConnectionStatus", status, typeof(Button)).transform;
        Txt("Text", connection, "");
        Txt("AuxText", connection, "");
        OnClick(status, "ConnectionStatus", universe.tryReconnect);
        return iap;
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>A new object under parent (a scene root when null) with these components.</summary>
    internal static GameObject Add(string name, Transform parent, params Type[] components)
    {
        // Objects start active; callers deactivate them afterwards where needed.
        GameObject go = new GameObject(name);
        // false keeps the new object's local transform as it was made, rather than keeping its
        // world position.
        if (parent != null) go.transform.SetParent(parent, false);
        // Components are added in the order given.
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    static Text Txt(string name, Transform parent, string text)
    {
        // Returns the Text rather than the object, so callers can set fields or reach its
        // gameObject.
        Text t = Add(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Adds calls, in order, to the On Click list of parent's child Button of that name, or of
    /// every child Button when name is null.
    /// </summary>
    static void OnClick(Transform parent, string name, params Action[] calls)
    {
        // Looks only at direct children, not deeper descendants.
        for (int i = 0; i < parent.childCount; i++)
        {
            Button button = parent.GetChild(i).GetComponent<Button>();
            // Children without a Button, or with another name, are skipped; a name that matches no
            // child adds nothing and raises no error.
            if (button == null || (name != null && parent.GetChild(i).name != name)) continue;
            // Appends after any listeners already on the button, so calls from several OnClick
            // uses run in the order those uses ran.
            foreach (Action call in calls) button.onClick.AddListener(call);
        }
    }

    /// <summary>A button's pair of SetActive entries: hides one screen and shows another.</summary>
    static Action Switch(GameObject hide, GameObject show)
    {
        // Each call makes a new closure over these two objects.
        return () =>
        {
            // Hide runs before show; with the same object for both it ends up active.
            hide.SetActive(false);
            show.SetActive(true);
        };
    }

    /// <summary>Icon buttons from name, label pairs: each a [Button, Text] showing its label.</summary>
    static void Icons(Transform parent, params string[] nameLabel)
    {
        // Steps through name, label pairs; a trailing name without a label is skipped.
        for (int i = 0; i + 1 < nameLabel.Length; i += 2)
            Add(nameLabel[i], parent, typeof(Button), typeof(Text)).GetComponent<Text>().text = nameLabel[i + 1];
    }
}
