// Through the host's scene and player loop: time, planet motion, camera and target, target
// info, the object info screen, links, Lagrange points and cinematic mode.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ViewTests
{
    /// <summary>
    /// A fixed UTC game date, so positions and angles don't depend on the real clock.
    /// </summary>
    private static readonly DateTime Fixed = new DateTime(2026, 12, 13, 23, 20, 0, DateTimeKind.Utc);

    /// <summary>The text of the screen line whose path ends with the given name, or null.</summary>
    private static string Line(Host host, string name)
    {
        // Matching "/name: " lets a name carry its parent, as in "TimeFastForwardControl/Active".
        // The text after the first ": " is returned, so "Canvas/main/TimeScale: Time speed x 1"
        // gives "Time speed x 1". Null means the element is not on screen, which the tests use to
        // check that something is hidden.
        foreach (string line in host.ShowScreen().Split('\n'))
            if (line.Contains("/" + name + ": ")) return line.Substring(line.IndexOf(": ") + 2).TrimEnd();
        return null;
    }

    private static double Km()
    {
        // Dividing by 1000 lets the tests compare against kilometre figures, such as 1.496e8 per
        // AU or 9.4607e12 per light year.
        return Universe.spaceCameraComponent.getDistaceFromTarget() / 1000.0;
    }

    private static void Target(Host host, SpaceObject body)
    {
        Universe.spaceCameraComponent.setNewTarget(body.gameObject);
        // Three frames let the camera and the texts follow the new target before anything is read.
        host.RunFrames(3);
    }

    private static SpaceObject Body(string name)
    {
        return Host.Find(name).GetComponent<SpaceObject>();
    }

    /// <summary>
    /// Collects what is written to the console while the commands run. The finally block restores
    /// the console even when a command throws.
    /// </summary>
    private static string Typed(Host host, params string[] lines)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { TestHost.Run(host, lines); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void TheDateRunsWithTheClockTheSliderAndTheDirectionButton()
    {
        Host host = TestHost.MainScreen();
        DateTime start = Globals.date;
        host.RunSeconds(0.5);
        // At speed x 1 the game date follows the real clock. The wide range allows for frame
        // timing.
        Assert.InRange((Globals.date - start).TotalSeconds, 0.3, 3);
        Assert.Equal("Time speed x 1", Line(host, "TimeScale"));
        // The slider is the band the time slider draws (y from Screen.height down by 2 font sizes).
        TestHost.Run(host, "drag 100 700 1100 700");
        // Dragging across the whole slider band sets the highest speed.
        Assert.Equal("Time speed x 10000000", Line(host, "TimeScale"));
        start = Globals.date;
        host.RunSeconds(0.5);
        // 0.5 s at x 10000000 is 5,000,000 game seconds, about 58 days, inside the 10 to 200 day
        // range.
        Assert.InRange((Globals.date - start).TotalDays, 10, 200);
        Assert.Equal(Utils.dateToString(Globals.localDate), Line(host, "CurrentDate"));
        // The Forward button flips the direction: the speed turns negative and the label switches
        // to backward.
        TestHost.Run(host, "press Canvas/main/TimeDirectionButton/Forward");
        Assert.Equal("Time speed x -10000000", Line(host, "TimeScale"));
        Assert.Equal("Time: backward", Line(host, "Backward"));
        start = Globals.date;
        host.RunSeconds(0.5);
        Assert.InRange((start - Globals.date).TotalDays, 10, 200);
        // On a touch-capable device the mouse drags the slider too, and a cancelled touch lets it go.
        Input.touchSupported = true;
        try
        {
            // Dragging to the left end gives the lowest magnitude, and the direction stays
            // backward.
            TestHost.Run(host, "drag 1100 700 10 700");
            Assert.Equal("Time speed x -1", Line(host, "TimeScale"));
            // Each touch phase is present for a single frame only, because the list is cleared
            // after each frame.
            foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Canceled })
            {
                Input.touches.Add(new Touch { position = new Vector2(600, 700), phase = phase });
                host.RunFrames(1);
                Input.touches.Clear();
            }
            Assert.False(Globals.movingSlider);
        }
        finally { Input.touchSupported = false; }
        // No exception was raised in the player loop during the test.
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Fact]
    public void FastForwardStepsTheSpeedUpTowardsTheLaunchWindowOnly()
    {
        Host host = TestHost.MainScreen();
        // With no event ahead there is nothing to fast forward to.
        Assert.Contains("can't be pressed", TestHost.Run(host, "press Canvas/main/TimeFastForwardControl/Inactive", "wait 5"));
        Assert.Equal("Time speed x 1", Line(host, "TimeScale"));
        Assert.Null(Line(host, "TimeFastForwardControl/Active"));
        // Choosing entry 3 of the launch window dropdown gives fast forward an event, and the same
        // button is then accepted.
        TestHost.Run(host, "press Canvas/main/SpaceshipsStatusTexts/LaunchWindowDropdown 3", "press Canvas/main/TimeFastForwardControl/Inactive");
        Assert.Equal("Fast forward: on", Line(host, "TimeFastForwardControl/Active"));
        long before = Globals.timeScale;
        host.RunFrames(1);
        // One frame raises the speed by at most one step, a factor of 10. From x 1 it lands
        // between 2 and 10.
        Assert.True(Globals.timeScale > before && Globals.timeScale <= 10 * before);
        // Up one step a frame, capped by the seconds left to the window (a window per real second).
        host.RunFrames(80);
        Assert.InRange(Globals.timeScale, 1000000, 100000000);
        // Near the window the cap (seconds left) pulls the speed down again.
        Globals.date = Globals.nextLaunchWindowDate.AddSeconds(-2000);
        host.RunFrames(40);
        Assert.InRange(Globals.timeScale, 1, 2000);
        // Turning fast forward off brings the speed back to x 1.
        TestHost.Run(host, "press Canvas/main/TimeFastForwardControl/Active");
        Assert.Equal("Time speed x 1", Line(host, "TimeScale"));
        Assert.Equal("Fast forward", Line(host, "TimeFastForwardControl/Inactive"));
    }

    [Fact]
    public void TimeStopsAtTheMinimumAndMaximumDatesWithAMessage()
    {
        Host host = TestHost.MainScreen();
        // The lowest date the game allows. Starting 30 s above it at speed 100000 and running
        // backward, the date must stop exactly there.
        DateTime min = DateTime.MinValue.AddYears(50).AddHours(-1).AddSeconds(-1);
        Globals.date = min.AddSeconds(30);
        Globals.timeScale = 100000;
        TestHost.Run(host, "press Canvas/main/TimeDirectionButton/Forward", "wait 5");
        Assert.Equal(min, Globals.date);
        Assert.Contains("Min Date reached", host.ShowScreen());
        // The Backward button switches the direction to forward, so 30 s below the maximum the
        // date must clamp exactly at DateTime.MaxValue.
        Globals.date = DateTime.MaxValue.AddSeconds(-30);
        TestHost.Run(host, "press Canvas/main/TimeDirectionButton/Backward", "wait 5");
        Assert.Equal(DateTime.MaxValue, Globals.date);
        // The message waits until the first one has faded (2 s counted in frames at the measured fps).
        for (int i = 0; i < 200 && !host.ShowScreen().Contains("Max Date reached"); i++) host.RunFrames(10);
        Assert.Contains("Max Date reached", host.ShowScreen());
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Fact]
    public void TheSceneFollowsTheKeplerElementsAtTheGameDate()
    {
        Host host = TestHost.MainScreen();
        SpaceObject earth = Universe.earth, sun = Universe.sun, moon = Body("Moon");
        // Dividing by Globals.Scale turns scene units back into the metres of the elements, so
        // 1.496e11 is one AU.
        Func<Vector3> fromSun = () => (earth.transform.position - sun.transform.position) / Globals.Scale;
        Globals.date = Fixed;
        // Two frames move the scene transforms to the newly set date.
        host.RunFrames(2);
        Vector3 now = fromSun();
        Assert.InRange(now.magnitude / 1.496e11, 0.98, 1.02);
        // The Moon must stay within 356,000 to 407,000 km of Earth.
        Assert.InRange(((moon.transform.position - earth.transform.position) / Globals.Scale).magnitude, 3.56e8, 4.07e8);
        // Half a sidereal year later Earth is on the far side of the Sun. A full year later it is
        // back within half a degree.
        Globals.date = Fixed.AddDays(365.256 / 2);
        host.RunFrames(2);
        Assert.InRange(Vector3.Angle(now, fromSun()), 175f, 180f);
        Globals.date = Fixed.AddDays(365.256);
        host.RunFrames(2);
        Assert.InRange(Vector3.Angle(now, fromSun()), 0f, 0.5f);
        // Seen from the Sun the date shown is the light travel time (about 8.3 minutes) behind.
        Target(host, sun);
        // The displayed date lags the game date by 480 to 520 seconds.
        Assert.InRange((Globals.date - Globals.localDate).TotalSeconds, 480, 520);
    }

    [Fact]
    public void TheMoonStandsAtTheLongitudeItsJ2000ElementsGive()
    {
        // universe.txt: M 135.27 at J2000 (2000-01-01 12:00), period 27.321661 d, e 0.0554,
        // node 125.08, peri 318.15; the ecliptic longitude is about node + peri + true anomaly.
        Host host = TestHost.MainScreen();
        Globals.date = Fixed;
        host.RunFrames(2);
        // Mean anomaly in radians: the epoch value plus 360 degrees for each elapsed orbital
        // period. E starts at M.
        double M = (135.27 + 360 * (Fixed - new DateTime(2000, 1, 1, 12, 0, 0)).TotalDays / 27.321661) * Math.PI / 180, E = M;
        // Fixed-point iteration of Kepler's equation E = M + e sin E. Each step shrinks the error
        // by at least e = 0.0554, so 20 steps are more than enough.
        for (int k = 0; k < 20; k++) E = M + 0.0554 * Math.Sin(E);
        // Half-angle form tan(nu/2) = sqrt((1+e)/(1-e)) tan(E/2), where 1.0554 and 0.9446 are 1 +
        // e and 1 - e.
        double nu = 2 * Math.Atan2(Math.Sqrt(1.0554) * Math.Sin(E / 2), Math.Sqrt(0.9446) * Math.Cos(E / 2));
        // Scene units are left unscaled here, since only the direction is used.
        Vector3 moon = Body("Moon").transform.position - Universe.earth.transform.position;
        double longitude = Math.Atan2(moon.z, moon.x) * 180 / Math.PI, expected = 125.08 + 318.15 + nu * 180 / Math.PI;
        // The expected value can exceed 360, for example 443 plus nu. IEEERemainder wraps the
        // difference into -180..180, so a whole-turn offset counts as zero.
        Assert.InRange(Math.IEEERemainder(longitude - expected, 360), -0.5, 0.5);
    }

    [Fact]
    public void LabelsFlaresAndGalaxyLayersFollowTheCameraDistance()
    {
        Host host = TestHost.MainScreen();
        // The label is child 1 of each body, except Saturn, where it is child 2.
        Func<string, bool> label = name => Host.Find(name).transform.GetChild(name == "Saturn" ? 2 : 1).GetComponent<MeshRenderer>().enabled;
        Func<string, bool> flare = name => Host.Find(name).GetComponentInChildren<FarFlareObject>().GetComponent<SpriteRenderer>().enabled;
        Func<bool> systemLabel = () => Host.Find("Solar System").GetComponentInChildren<LabelObject>().GetComponent<MeshRenderer>().enabled;
        Assert.True(label("Mars"));
        Assert.True(flare("Mars"));
        // Close to Earth: Mars keeps its label and flare, Earth shows no flare, and neither the
        // system label nor NearbyStars is shown.
        Assert.False(flare("Earth"));
        Assert.False(systemLabel());
        Assert.False(Host.Find("NearbyStars").activeSelf);
        for (int i = 0; i < 10; i++) TestHost.Run(host, "scroll -10");
        // Ten scrolls of -10 zoom out to 0.3 to 3 light years. Planet labels and flares switch off
        // and system labels switch on.
        Assert.InRange(Km() / 9.4607e12, 0.3, 3);
        Assert.False(label("Mars"));
        Assert.False(flare("Mars"));
        Assert.True(systemLabel());
        Assert.True(Host.Find("Alpha Centauri").GetComponentInChildren<LabelObject>().GetComponent<MeshRenderer>().enabled);
        for (int i = 0; i < 8; i++) TestHost.Run(host, "scroll -10");
        // Eight more scrolls reach 1e5 to 1e8 light years. System labels go, nearby galaxies
        // appear and the skybox is turned off.
        Assert.InRange(Km() / 9.4607e12, 1e5, 1e8);
        Assert.False(systemLabel());
        Assert.True(Host.Find("NearbyGalaxies").activeInHierarchy);
        Assert.False(Host.Find("Skybox").activeSelf);
    }

    [Fact]
    public void ATapSelectsABodyAndDragScrollAndKeysMoveTheCamera()
    {
        Host host = TestHost.MainScreen();
        Globals.date = Fixed;
        for (int i = 0; i < 4; i++) TestHost.Run(host, "scroll -5");
        // Four scrolls of -5 bring the camera 200,000 to 2,000,000 km from Earth, where the Moon
        // is then tapped.
        Assert.InRange(Km(), 2e5, 2e6);
        Vector3 moon = Camera.main.WorldToScreenPoint(Body("Moon").transform.position);
        // Invariant formatting keeps the coordinates' decimal point independent of the current
        // culture.
        TestHost.Run(host, FormattableString.Invariant($"tap {moon.x} {moon.y}"), "wait 1s");
        Assert.Equal("Moon", Line(host, "SelectedObjectName"));
        moon = Camera.main.WorldToScreenPoint(Body("Moon").transform.position);
        // Once selected, the Moon is brought to within 5 pixels of (640, 360).
        Assert.InRange(moon.x, 635, 645);
        Assert.InRange(moon.y, 355, 365);
        // A drag turns the camera around the Moon by dx / 200 * 0.95 radians.
        double az = Universe.spaceCameraComponent.getAzimut();
        TestHost.Run(host, "drag 600 300 700 300");
        // A 100 pixel drag gives 100 / 200 * 0.95 = 0.475 radians, and a rightward drag lowers the
        // azimuth.
        Assert.InRange(az - Universe.spaceCameraComponent.getAzimut(), 0.4, 0.55);
        Assert.Equal("Moon", Line(host, "SelectedObjectName"));
        double km = Km();
        TestHost.Run(host, "scroll 1");
        // One scroll step inwards shortens the distance by a factor of 1.1 to 1.3.
        Assert.InRange(km / Km(), 1.1, 1.3);
        km = Km();
        TestHost.Run(host, "key W", "wait 20");
        Assert.True(Km() < km);
        // After two S presses the camera keeps moving away for the 10 frames measured after the
        // wait.
        TestHost.Run(host, "key S", "key S", "wait 20");
        km = Km();
        host.RunFrames(10);
        Assert.True(Km() > km);
        az = Universe.spaceCameraComponent.getAzimut();
        TestHost.Run(host, "key D", "wait 10");
        // D turns the camera so that the azimuth increases.
        Assert.True(Universe.spaceCameraComponent.getAzimut() > az);
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Fact]
    public void TheTargetInfoListsWhatSuitsEachKindOfBody()
    {
        Host host = TestHost.MainScreen();
        // Earth is the default target. Trailing spaces and bars are trimmed before the exact
        // comparison.
        Assert.Equal("Distance: 15928 km | Mass: 1.00 M<size=9>Earth</size> | T = 288 K = 59 °F = 15 °C", Line(host, "SelectedObjectInfo").TrimEnd(' ', '|'));
        Assert.Equal("Planet info", Line(host, "PlanetInfo"));
        Action<string, string> shows = (name, info) =>
        {
            Target(host, Body(name));
            Assert.Equal(name, Line(host, "SelectedObjectName"));
            // Any distance in km, AU or ly is accepted. Regex.Escape is needed because the info
            // texts contain "|", "." and "^".
            Assert.Matches("^Distance: [0-9.]+ (km|AU|ly) \\| " + Regex.Escape(info) + "[ |]*$", Line(host, "SelectedObjectInfo"));
        };
        shows("Moon", "Mass: 1.00 M<size=9>Moon</size> | T = 250 K = -10 °F = -23 °C");
        shows("Sun", "Star Class: G2V | Mass: 1.99x10^30 kg | T = 5772 K");
        shows("Solar System", "Star Class: G2V | Planets: 8 | Dwarf planets: 5");
        shows("Proxima Centauri", "Star Class: M5.5Ve | Confirmed planets: 2 | Distance from Sun 4.25 ly");
        // System 1's star component shows mass and temperature, while the object named on the line
        // above shows the system's planets and distance.
        Target(host, Universe.solarSystems[1].stars[0].starComponent);
        Assert.Matches(@"^Distance: .* \| Star Class: M5.5Ve \| Mass: 0.12 M<size=9>Sun</size> \| T = 2992 K[ |]*$", Line(host, "SelectedObjectInfo"));
        // On a star the planet info button reads "Star info".
        Assert.Equal("Star info", Line(host, "StarInfo"));
        shows("Proxima Centauri b", "Mass: 1.07 M<size=9>Earth</size> | T = 234 K = -38 °F = -39 °C");
    }

    [Fact]
    public void TheInfoScreenShowsTheTargetsDataAndGoesBack()
    {
        Host host = TestHost.MainScreen();
        TestHost.Run(host, "press Canvas/main/InfoButton/Info", "wait 2");
        string screen = host.ShowScreen();
        // The info screen replaces the main canvas and the object info camera replaces the main
        // camera.
        Assert.DoesNotContain("Canvas/main/", screen);
        Assert.Equal("Earth", Line(host, "ObjectInfoScreenTexts/Name"));
        Assert.Equal("Semimajor axis: 1.000 AU | Eccentricity: 0.02 | Axial tilt: 23.44° | Orbital period: 365.26 days | Rotation period: 23.93 hours | Albedo: 0.37 | Temperature = 288 K = 59°F = 15°C | Surface Pressure: 1.000 atm | Radius: 6371 km | Mass: 1.00 M<size=11>Earth</size> | Surface gravity: 9.82 m/s^2 |",
            Line(host, "ObjectInfoScreenTexts/Info"));
        Assert.True(Universe.objectInfoCamera.activeSelf);
        Assert.False(Universe.mainCamera.activeSelf);
        // The info camera shows a copy of Earth's surface; Earth keeps its own.
        Transform pivot = Universe.objectInfoCamera.transform.GetChild(0);
        Assert.Equal(1, pivot.childCount);
        Assert.NotNull(pivot.GetChild(0).GetComponent<SpaceSurface>());
        Assert.NotNull(Universe.earth.transform.GetChild(0).GetComponent<SpaceSurface>());
        TestHost.Run(host, "press Canvas/objectInfo/Back", "wait 2");
        Assert.Null(Line(host, "ObjectInfoScreenTexts/Name"));
        Assert.Equal("Earth", Line(host, "SelectedObjectName"));
        Assert.True(Universe.mainCamera.activeSelf);
        // Going back removes the surface copy from the pivot.
        Assert.Equal(0, pivot.childCount);
        // A star that orbits another shows its orbit; another system's planet has no known pressure.
        Target(host, Body("Alpha Centauri B"));
        TestHost.Run(host, "press Canvas/main/InfoButton/Info", "wait 2");
        // Its text starts with the spectral class, followed by its orbit.
        Assert.StartsWith("Spectral Class: K1V | Semimajor axis: 12.64 AU | Eccentricity: 0.52 |", Line(host, "ObjectInfoScreenTexts/Info"));
        TestHost.Run(host, "press Canvas/objectInfo/Back");
        Target(host, Body("Proxima Centauri b"));
        TestHost.Run(host, "press Canvas/main/InfoButton/Info", "wait 2");
        Assert.Equal("Proxima Centauri b", Line(host, "ObjectInfoScreenTexts/Name"));
        Assert.Contains("Surface Pressure: Unknown", Line(host, "ObjectInfoScreenTexts/Info"));
        // A retrograde (negative) rotation period still turns the preview.
        TestHost.Run(host, "press Canvas/objectInfo/Back");
        // Negating the rotation period makes it retrograde. The preview's rotation must stay a
        // valid number.
        Body("Proxima Centauri b").rotationPeriod *= -1;
        TestHost.Run(host, "press Canvas/main/InfoButton/Info", "wait 1");
        Assert.False(float.IsNaN(pivot.GetChild(0).rotation.w));
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Fact]
    public void TheLinkButtonsOpenTheTargetsAddressesOnly()
    {
        Host host = TestHost.MainScreen();
        Assert.Equal("Wikipedia", Line(host, "WikipediaButton/Button"));
        Assert.Equal("NASA", Line(host, "NasaButton/Button"));
        Assert.Equal("OpenURL: https://en.wikipedia.org/wiki/Earth\nOpenURL: https://science.nasa.gov/earth/\n",
            Typed(host, "press Canvas/main/WikipediaButton/Button", "press Canvas/main/NasaButton/Button").Replace("\r", ""));
        Target(host, Body("Proxima Centauri d"));
        // This body has no NASA page, so that button is hidden and refuses presses, while
        // Wikipedia opens the body's own page.
        Assert.Null(Line(host, "NasaButton/Button"));
        Assert.Equal("Wikipedia", Line(host, "WikipediaButton/Button"));
        Assert.Equal("Canvas/main/NasaButton/Button can't be pressed\n", Typed(host, "press Canvas/main/NasaButton/Button").Replace("\r", ""));
        Assert.Equal("OpenURL: https://en.wikipedia.org/wiki/Proxima_Centauri_d\n", Typed(host, "press Canvas/main/WikipediaButton/Button").Replace("\r", ""));
    }

    [Fact]
    public void TheLagrangeButtonCyclesThePointsAndMovesTheCamera()
    {
        Host host = TestHost.MainScreen();
        Assert.Equal("Lagrange points", Line(host, "LagrangePoints"));
        Vector3 sun = Universe.sun.transform.position;
        double au = 1.496e8;
        // Per point: L1 and L2 lie 1.4 to 1.6 million km from Earth, L3 about 2 AU away, and L4
        // and L5 about 1 AU. au here is in km.
        double[] minKm = { 1.4e6, 1.4e6, 1.9 * au, 0.95 * au, 0.95 * au };
        double[] maxKm = { 1.6e6, 1.6e6, 2.1 * au, 1.05 * au, 1.05 * au };
        // L1 and L3 lie towards the Sun, L2 lies away from it, and L4 and L5 are 60 degrees off.
        float[] angleToSun = { 0, 180, 0, 60, 60 };
        for (int i = 0; i < 5; i++)
        {
            // The first press uses the LagrangePoints button. Later presses use LagrangeSelection,
            // which steps to the next point.
            TestHost.Run(host, "press Canvas/main/LagrangeButton/" + (i == 0 ? "LagrangePoints" : "LagrangeSelection"), "wait 3");
            Assert.Equal("L" + (i + 1), Line(host, "LagrangeSelection/Point"));
            // While a point is selected, the LagrangePoints label is gone.
            Assert.Null(Line(host, "LagrangePoints"));
            Assert.InRange(Km(), minKm[i], maxKm[i]);
            // The camera sits at the point, looking back at Earth (at the origin).
            Vector3 camera = Universe.mainCamera.transform.position;
            Assert.InRange(Vector3.Angle(camera, Universe.sun.transform.position), angleToSun[i] - 2, angleToSun[i] + 2);
        }
        // A sixth press wraps around from L5 to L1.
        TestHost.Run(host, "press Canvas/main/LagrangeButton/LagrangeSelection", "wait 3");
        Assert.Equal("L1", Line(host, "LagrangeSelection/Point"));
        // Turning the camera leaves the point.
        TestHost.Run(host, "drag 600 300 650 300");
        Assert.Equal("Lagrange points", Line(host, "LagrangePoints"));
        // A star has no Lagrange points.
        Target(host, Universe.sun);
        // On a star the button refuses presses and no point stays selected.
        Assert.Contains("can't be pressed", TestHost.Run(host, "press Canvas/main/LagrangeButton/LagrangePoints", "wait 2"));
        Assert.Equal(LagrangePoint.None, Globals.selectedLagrangePoint);
        Assert.Null(Line(host, "LagrangePoints"));
        Assert.Null(Line(host, "LagrangeSelection/Point"));
    }

    [Fact]
    public void CinematicModeBlanksTheInfoTextsAndComesBack()
    {
        Host host = TestHost.MainScreen();
        string[] texts = { "TimeScale", "CurrentDate", "SelectedObjectName", "SelectedObjectInfo" };
        Assert.Equal("Cinematic mode", Line(host, "CinematicButton/Inactive"));
        // The first state hides the target name, info and Lagrange texts, but keeps the time scale
        // and date.
        TestHost.Run(host, "press Canvas/main/CinematicButton/Inactive", "wait 2");
        Assert.Equal("Cinematic mode: on", Line(host, "CinematicButton/Active"));
        Assert.NotNull(Line(host, "TimeScale"));
        Assert.NotNull(Line(host, "CurrentDate"));
        Assert.Null(Line(host, "SelectedObjectName"));
        Assert.Null(Line(host, "SelectedObjectInfo"));
        Assert.Null(Line(host, "LagrangePoints"));
        TestHost.Run(host, "press Canvas/main/CinematicButton/Active", "wait 2");
        // The full state also hides the time scale, the date and the direction button.
        Assert.Equal("Cinematic mode: full", Line(host, "CinematicButton/Full"));
        foreach (string text in texts) Assert.Null(Line(host, text));
        Assert.Null(Line(host, "Forward"));
        TestHost.Run(host, "press Canvas/main/CinematicButton/Full", "wait 2");
        // The third press returns to inactive with every text back and the speed at x 1.
        Assert.Equal("Cinematic mode", Line(host, "CinematicButton/Inactive"));
        foreach (string text in texts) Assert.NotNull(Line(host, text));
        Assert.Equal("Time speed x 1", Line(host, "TimeScale"));
        // The manager's switch cycles the same states.
        for (int i = 0; i < 3; i++) Universe.universeManager.switchCinematicModeStatus();
        Assert.Equal(CinematicModeStatus.Inactive, Globals.cinematicModeStatus);
    }

    // Utils.getStarColor: the star colours as the game shows them.
    [Fact]
    public void HotStarsShineBluishAndCoolStarsOrange()
    {
        TestHost.Boot();
        Color sirius = Body("Sirius A").color, proxima = Universe.solarSystems[1].stars[0].starComponent.color, sun = Universe.sun.color;
        // Sirius must be blue over green over red, Proxima red over green over blue, and the Sun
        // nearly white with a slight red lean. Each message prints the components when a check
        // fails.
        Assert.True(sirius.b > sirius.g && sirius.g > sirius.r, "Sirius " + sirius.r + " " + sirius.g + " " + sirius.b);
        Assert.True(proxima.r > proxima.g && proxima.g > proxima.b, "Proxima " + proxima.r + " " + proxima.g + " " + proxima.b);
        Assert.True(sun.r >= sun.g && sun.g >= sun.b && sun.b > 0.9f, "Sun " + sun.r + " " + sun.g + " " + sun.b);
    }
}
