// Through the host's scene and player loop: the spaceship design screen, launch windows,
// missions from Earth (their phases, status lines and positions) and the artificial satellites.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The static helpers below all act on the state left by the last TestHost call, through Universe
/// and Globals; each test boots its own host first.
/// </summary>
public class MissionTests
{
    /// <summary>The design screen from Earth after those presses of its choices; full = planetarium mode with the full version bought.</summary>
    static Host Design(bool full, params string[] choices)
    {
        Host host = TestHost.MainScreen(!full);
        TestHost.Run(host, "press Canvas/main/LaunchButton/Button");
        // Each choice is pressed once and in order; a choice followed by a number, such as
        // "DestinationStarDropdown 1", passes that number with the press.
        foreach (string choice in choices) TestHost.Run(host, "press Canvas/design/Choices/" + choice);
        // Two seconds of play let the screen's texts catch up with the last press before they are
        // read.
        TestHost.Run(host, "wait 2");
        return host;
    }

    static string Show(Host host, params string[] commands)
    {
        // With no commands, Show only waits and reads, which is how tests pick up changes made
        // from outside, such as a purchase.
        TestHost.Run(host, commands);
        TestHost.Run(host, "wait 2");
        return host.ShowScreen();
    }

    /// <summary>The launch button, which also goes back to the main screen.</summary>
    static Spaceship Launch(Host host)
    {
        // Run returns an empty string only when every press went through; a refusal such as "can't
        // be pressed" fails the assertion here.
        Assert.Equal("", TestHost.Run(host, "press Canvas/design/LaunchButton", "wait 2"));
        // The new ship is taken as the last live entry, at index nSpaceships - 1.
        return Universe.spaceshipList.spaceships[Universe.spaceshipList.nSpaceships - 1];
    }

    static bool LaunchButtonRed()
    {
        // Both the red channel at exactly 1 and the launchDisabled flag must hold; a red tint
        // alone does not count as red here.
        return Host.FindComponent("SpaceshipDesignLaunchButton").GetComponent<Image>().color.r == 1f && Globals.launchDisabled;
    }

    /// <summary>Puts the date at that fraction of the leg (a day for an endless one), with the ship as target, and checks the ship is on it.</summary>
    static string At(Host host, Spaceship ship, SpaceshipTrajectory leg, double fraction)
    {
        // An endless leg (endDate is DateTime.MaxValue) gets one day as its span. For example,
        // fraction 0.5 of a ten-day leg puts the date five days after its start, and fraction 30
        // of an endless leg puts it thirty days after.
        long span = leg.endDate == DateTime.MaxValue ? TimeSpan.TicksPerDay : leg.endDate.Ticks - leg.startDate.Ticks;
        Globals.date = leg.startDate.AddTicks((long)(span * fraction));
        // The camera target is changed only when it differs from the ship, so repeated calls do
        // not restart the camera move.
        if (Universe.spaceCameraComponent.targetComponent != ship.spaceshipObject)
            Universe.spaceCameraComponent.setNewTarget(ship.spaceshipObject.gameObject);
        TestHost.Run(host, "wait 2");
        // Checks that the chosen date really falls inside this leg.
        Assert.Same(leg, ship.currentTrajectory);
        // Linear legs skip the position check; other legs must put the ship at the leg's own
        // position relative to its parent.
        if (!leg.isLinearTrajectory())
        {
            Vector3 offset = ship.spaceshipObject.transform.localPosition - leg.parentObject.transform.localPosition;
            // The allowed error grows with the parent's distance from the Sun: at 1.5e8 units
            // away, rounding adds 150 units.
            float rounding = 1e-6f * (leg.parentObject.transform.localPosition - Universe.sun.transform.localPosition).magnitude;   // floats across the Solar System
            // The tolerance is 1e-5 of the offset, plus that rounding, plus 10 units.
            Assert.InRange((offset - leg.currentPosition).magnitude, 0, 1e-5 * offset.magnitude + rounding + 10);
        }
        return host.ShowScreen();
    }

    /// <summary>How far the ship moves, seen from Earth, over the two seconds around the end of a leg.</summary>
    static float JumpAtEnd(Host host, Spaceship ship, SpaceshipTrajectory leg)
    {
        Vector3[] seen = new Vector3[2];
        for (int i = 0; i < 2; i++)
        {
            // The two samples are one second before and one second after the leg's end (2 * i - 1
            // gives -1, then +1).
            Globals.date = leg.endDate.AddSeconds(2 * i - 1);
            TestHost.Run(host, "wait 2");
            // Positions are taken relative to Earth so that Earth's own motion over those two
            // seconds does not count as a jump.
            seen[i] = ship.spaceshipObject.transform.localPosition - Universe.earth.transform.localPosition;
        }
        return (seen[1] - seen[0]).magnitude;
    }

    [Fact]
    public void DesignScreenShowsTheTripAndFollowsEachChoice()
    {
        Host host = Design(false);
        string screen = host.ShowScreen();
        // On a first open from Earth the design defaults to a Space Shuttle in Earth orbit at
        // 339.6 km and 0°.
        foreach (string text in new[] { "Origin: Earth", "DestinationPlanet: Earth", "Mission: Orbit", "SpacecraftType: Space Shuttle", "Empty mass: 78000 kg",
            "Delta-v required for launch: ", "Fuel required for launch: ", "Total Mass: ", "Travel time: ", "Altitude: |  339.6 km", "Inclination: |  0.00°" })
            Assert.Contains(text, screen);
        Assert.Matches(@"Launch date: .* GMT \(NOW\)", screen);
        Assert.False(LaunchButtonRed());
        // Slider position 0.5 gives 4771 km; the inclination slider takes degrees directly, so
        // 51.6 shows 51.60°.
        screen = Show(host, "press Canvas/design/Texts/Altitude/Slider 0.5", "press Canvas/design/Texts/Inclination/Slider 51.6");
        Assert.Contains("Altitude: |  4771 km", screen);
        Assert.Contains("Inclination: |  51.60°", screen);
        // Choosing the Moon and then the next mission gives a Moon landing, which replaces the
        // orbit sliders with the trip's travel time, fuel and delta-v.
        screen = Show(host, "press Canvas/design/Choices/DestinationSatellite", "press Canvas/design/Choices/Mission");
        Assert.Contains("DestinationSatellite: Moon", screen);
        Assert.Contains("Mission: Landing", screen);
        Assert.Matches(@"Travel time: \d+ days, \d+ h, Fuel required: \d+ kg", screen);
        Assert.Contains("Delta-v: ", screen);
        Assert.DoesNotContain("Altitude", screen);
        Assert.DoesNotContain("Inclination", screen);
        var models = new List<string>();
        // Nine presses go through the whole list of models and return to the Space Shuttle, which
        // also fixes their order.
        for (int i = 0; i < 9; i++)
            models.Add(Regex.Match(Show(host, "press Canvas/design/Choices/SpacecraftType"), "SpacecraftType: (.*)").Groups[1].Value);
        Assert.Equal(new[] { "Falcon Heavy", "Nuclear Ferry", "Lewis Ion Rocket", "Project Orion", "Project Daedalus", "Antimatter Rocket",
            "Bussard Ramjet", "IXS Enterprise", "Space Shuttle" }, models);
        // The list's items show while it is open; a press on one picks it.
        Assert.Contains("DestinationStarDropdown/Template/DestinationStar1/Name: Proxima Centauri", Show(host, "press Canvas/design/Choices/DestinationStarDropdown"));
        screen = Show(host, "press Canvas/design/Choices/DestinationStarDropdown/Template/DestinationStar1");
        // Picking an item closes the list, so its template is gone from the screen.
        Assert.DoesNotContain("Template", screen);
        Assert.Contains("DestinationStar: Proxima Centauri", screen);
        Assert.Contains("Max Speed: ", screen);
        // The warp ship to Proxima Centauri, then to its own system and back: the launch texts come back.
        host = Design(true, Enumerable.Repeat("SpacecraftType", 8).Append("DestinationStarDropdown 1").ToArray());
        // The fuel-for-launch line and the total-mass line are captured together across the line
        // break.
        string texts = Regex.Match(host.ShowScreen(), "FuelForLaunch: .*\n.*TotalMass: .*").Value;
        // Item 0 is the Solar System, where the warp ship cannot fly and the launch texts give way
        // to a notice.
        Assert.Contains("This spaceship is only intended for interstellar travel", Show(host, "press Canvas/design/Choices/DestinationStarDropdown 0"));
        // Back at item 1, the same launch texts return unchanged.
        Assert.Contains(texts, Show(host, "press Canvas/design/Choices/DestinationStarDropdown 1"));
    }

    [Fact]
    public void TheDesignScreenShowsItsDetailsAndOpensAgainOnTheCurrentSystem()
    {
        Host host = Design(false);
        // Star item 3 is chosen only to show that reopening does not keep it.
        Show(host, "press Canvas/design/Choices/DestinationStarDropdown 3");
        string screen = Show(host, "press Canvas/design/Details");
        Assert.Contains("Canvas/designDetails/Title: ***** Planned Trajectory *****", screen);
        // The details screen replaces the design screen; none of the design's objects stay shown.
        Assert.DoesNotContain("Canvas/design/", screen);
        Show(host, "press Canvas/designDetails/Back", "press Canvas/design/Back", "press Canvas/main/LaunchButton/Button");
        // After leaving and reopening, the design starts on the camera's current system, not on
        // the star chosen before.
        Assert.Contains("DestinationStarDropdown/Label: Solar System", host.ShowScreen());
        // To Proxima Centauri b the total delta-v is the sum of the legs shown (the last figure is the total).
        screen = Show(host, "press Canvas/design/Choices/DestinationStarDropdown 1", "press Canvas/design/Details");
        // Each delta-v figure is parsed, and km/s values are scaled to m/s; for example "3.2 km/s"
        // becomes 3200.
        double[] speeds = Regex.Matches(screen, @"Delta-v: ([\d.]+) (k?)m/s").Select(m => double.Parse(m.Groups[1].Value) * (m.Groups[2].Value == "k" ? 1000 : 1)).ToArray();
        // The last figure must equal the sum of all the others within 0.1 % of itself.
        Assert.Equal(speeds[^1], speeds[..^1].Sum(), speeds[^1] * 1e-3);
    }

    [Fact]
    public void EarthOrbitDesignNeedsNoTripFuelAfterAMoonLandingDesign()
    {
        Host host = Design(false);
        // The Earth-orbit total mass is recorded first to compare with later.
        string first = Regex.Match(host.ShowScreen(), @"Total Mass: \d+ kg").Value;
        Show(host, "press Canvas/design/Choices/DestinationSatellite", "press Canvas/design/Choices/Mission");
        // A further press on the satellite choice leaves the Moon; the trip fuel and total mass
        // must then match a fresh Earth-orbit design, with nothing carried over from the landing.
        string screen = Show(host, "press Canvas/design/Choices/DestinationSatellite");
        Assert.Contains("Fuel required: 0 kg", screen);
        Assert.Equal(first, Regex.Match(screen, @"Total Mass: \d+ kg").Value);
    }

    [Fact]
    public void TheTripFuelIsTheSameWhicheverChoiceIsMadeFirst()
    {
        string moonFirst = Design(false, "DestinationSatellite", "SpacecraftType").ShowScreen();
        Assert.Contains("SpacecraftType: Falcon Heavy", moonFirst);
        string line = Regex.Match(moonFirst, "Travel time: .*").Value;
        // Moon then Falcon Heavy and Falcon Heavy then Moon must give the same travel-time and
        // fuel line.
        Assert.Contains(line, Design(false, "SpacecraftType", "DestinationSatellite").ShowScreen());
    }

    [Fact]
    public void LockedModelsAndDestinationsTurnTheLaunchButtonRedAndShowTheStoreButton()
    {
        // Three presses reach the Lewis Ion Rocket, a locked model.
        Host host = Design(false, "SpacecraftType", "SpacecraftType", "SpacecraftType");
        string screen = host.ShowScreen();
        Assert.Contains("SpacecraftType: Lewis Ion Rocket", screen);
        // The store status line shows a connection failure here.
        Assert.Contains("ConnectionStatus/Text: Connection Failure", screen);
        Assert.True(LaunchButtonRed());
        Assert.Equal("Canvas/design/LaunchButton can't be pressed", TestHost.Run(host, "press Canvas/design/LaunchButton"));
        // The refused press created no ship.
        Assert.Equal(0, Universe.spaceshipList.nSpaceships);
        // Five more presses make eight in all, which reaches the IXS Enterprise, a model meant
        // only for interstellar trips.
        screen = Show(host, Enumerable.Repeat("press Canvas/design/Choices/SpacecraftType", 5).ToArray());
        Assert.Contains("This spaceship is only intended for interstellar travel", screen);
        Assert.True(LaunchButtonRed());
        // One more press returns to the Space Shuttle, and the next planet is Mars, which is
        // locked.
        screen = Show(host, "press Canvas/design/Choices/SpacecraftType", "press Canvas/design/Choices/DestinationPlanet");
        Assert.Contains("DestinationPlanet: Mars", screen);
        Assert.Contains("UnlockPlanet: Unlock planet", screen);
        Assert.Matches(@"Transit date: .* GMT \(in ", screen);
        // A locked destination shows a transit date instead of the mass figures.
        Assert.DoesNotContain("Total Mass", screen);
        Assert.True(LaunchButtonRed());
        screen = Show(host, "press Canvas/design/Choices/DestinationStarDropdown 1");
        Assert.Contains("UnlockStarSystem: Unlock star system", screen);
        Assert.True(LaunchButtonRed());
        // Campaign at Proxima Centauri b with the full version: the warp ship there, then to locked Mercury and back.
        string data = System.IO.Directory.CreateTempSubdirectory("space-tests").FullName;
        // These two saved keys make the campaign start at Proxima Centauri b.
        System.IO.File.WriteAllLines(System.IO.Path.Combine(data, "playerprefs.txt"), new[] { "SS1=1", "SS1_P0=1" });
        host = TestHost.MainScreen(true, data);
        TestHost.BuyFullVersion();
        TestHost.Run(host, "press Canvas/main/LaunchButton/Button");
        // Eight presses reach the IXS Enterprise; item 1 of the list then keeps it at Proxima
        // Centauri.
        string texts = Regex.Match(Show(host, Enumerable.Repeat("press Canvas/design/Choices/SpacecraftType", 8).Append("press Canvas/design/Choices/DestinationStarDropdown 1").ToArray()), "FuelForLaunch: .*\n.*TotalMass: .*").Value;
        // The Solar System entry here leads to a locked planet, so the unlock button shows.
        Assert.Contains("UnlockPlanet: Unlock planet", Show(host, "press Canvas/design/Choices/DestinationStarDropdown 0"));
        Assert.Contains(texts, Show(host, "press Canvas/design/Choices/DestinationStarDropdown 1"));
    }

    [Fact]
    public void TheLockedPreviewShowsTheTransitDateItCountsDownTo()
    {
        Host host = Design(false, "DestinationPlanet");
        // The "R" format is the RFC 1123 form, which ends in "GMT", followed by the countdown.
        Assert.Contains("LaunchDate: Transit date: " + SpaceshipDesignScreen.transitDate.ToString("R") + " (in ", host.ShowScreen());
        // A locked model's preview, then the same design bought: the launch date comes back.
        host = Design(false);
        // Three presses reach the Lewis Ion Rocket, whose locked preview shows a transit date.
        Assert.Contains("LaunchDate: Transit date: ", Show(host, Enumerable.Repeat("press Canvas/design/Choices/SpacecraftType", 3).ToArray()));
        TestHost.BuyFullVersion();
        // After the purchase, a plain Show lets the screen update, and the launch date shows "NOW"
        // again.
        Assert.Matches(@"LaunchDate: Launch date: .* GMT \(NOW\)", Show(host));
    }

    [Fact]
    public void LaunchWindowCountsDownToTheWindowThenToItsEndThenToTheNextOne()
    {
        Host host = TestHost.MainScreen();
        string list = Show(host, "press Canvas/main/SpaceshipsStatusTexts/LaunchWindowDropdown");
        string[] options = { "Select Launch Window", "From L1 to Mercury", "From L1 to Venus", "From L2 to Mars", "From L2 to Ceres" };
        // Item 0 is the placeholder, and items 1 to 4 are the windows in the order listed.
        for (int i = 0; i < options.Length; i++) Assert.Contains("LaunchWindowDropdown option " + i + ": " + options[i], list);
        Assert.True(Globals.selectLaunchWindow);
        // Item 3 selects the window to Mars.
        string screen = Show(host, "press Canvas/main/SpaceshipsStatusTexts/LaunchWindowDropdown 3");
        Assert.Contains("LaunchWindowDropdown/Label: From L2 to Mars", screen);
        Assert.DoesNotContain("option", screen);
        Assert.Contains("NextLaunchLine1: Launch Window in ", screen);
        Assert.Contains("NextLaunchLine2: from L2 to Mars", screen);
        DateTime window = Globals.nextLaunchWindowDate;
        // One minute into the window, the first line turns green and counts down to the window's
        // end.
        Globals.date = window.AddMinutes(1);
        Assert.Matches(@"NextLaunchLine1: <color=green>Window ends in \d+ h, \d+ min</color>", Show(host));
        // One minute after the window's end, the next window is about two years later: 700 to 850
        // days after the first.
        Globals.date = Globals.nextLaunchWindowEnd.AddMinutes(1);
        Assert.Contains("Launch Window in 2 years", Show(host));
        Assert.InRange((Globals.nextLaunchWindowDate - window).TotalDays, 700, 850);
        // Selecting the placeholder again removes both countdown lines.
        Assert.DoesNotContain("NextLaunchLine", Show(host, "press Canvas/main/SpaceshipsStatusTexts/LaunchWindowDropdown 0"));
    }

    [Fact]
    public void EarthOrbitMissionLiftsOffEntersOrbitAndStaysInIt()
    {
        Host host = Design(false);
        Spaceship ship = Launch(host);
        Globals.date = ship.liftOffDate.AddSeconds(20);
        TestHost.Run(host, "wait 2");
        // The ship is projected to screen coordinates so that a tap on it selects it.
        Vector3 marker = Camera.main.WorldToScreenPoint(ship.spaceshipObject.transform.position);
        // Invariant formatting keeps a dot as the decimal separator whatever the culture.
        string screen = Show(host, FormattableString.Invariant($"tap {marker.x} {marker.y}"));
        Assert.Contains("SelectedObjectName: Spaceship", screen);
        Assert.Contains("Taking off from Earth | Next Phase in 02 min", screen);
        Assert.Contains("Entering Earth orbit | Next Phase in ", At(host, ship, ship.launchTrajectory, 0.5));
        Assert.Contains("In orbit around Earth | Distance from Earth: 339.6 km", At(host, ship, ship.transitTrajectory, 0.5));
        // The endless orbit leg uses one-day spans, so fraction 30 is thirty days in, and the
        // altitude is unchanged.
        Assert.Contains("In orbit around Earth | Distance from Earth: 339.6 km", At(host, ship, ship.transitTrajectory, 30));
        // The move across the end of the launch leg stays within 5e4 units.
        Assert.InRange(JumpAtEnd(host, ship, ship.launchTrajectory), 0, 5e4);
    }

    [Fact]
    public void MoonLandingPassesThroughEachPhaseToTheGround()
    {
        Host host = Design(false, "DestinationSatellite", "Mission");
        Spaceship ship = Launch(host);
        // SpaceshipAnimation: the boosters fire at lift-off and drop after it, the tank drops before the landing.
        Func<string, GameObject> part = name => Enumerable.Range(0, ship.spaceshipModelObject.transform.childCount).Select(ship.spaceshipModelObject.transform.GetChild).First(t => t.name == name).gameObject;
        Assert.Contains("Taking off from Earth", At(host, ship, ship.liftOffTrajectory, 0.5));
        Assert.True(part("STS_Booster").activeSelf);
        Assert.Equal(1f, part("STS_Booster").GetComponentInChildren<SgtThruster>().Throttle);
        Assert.Contains("Entering Earth orbit | Next Phase in ", At(host, ship, ship.launchTrajectory, 0.5));
        Assert.Contains("In transit to Earth-Moon L1 | Next Phase in ", At(host, ship, ship.transitTrajectory, 0.5));
        Assert.False(part("STS_Booster").activeSelf);
        // In transit, the shuttle's thruster throttle is at zero.
        Assert.Equal(0f, part("Shuttle").GetComponentInChildren<SgtThruster>().Throttle);
        Assert.Contains("Moon capture orbit | Next Phase in ", At(host, ship, ship.captureTrajectory, 0.5));
        Assert.True(part("STS_ExtTank").activeSelf);
        Assert.Contains("Landing at Moon | Arrival in ", At(host, ship, ship.landingTrajectory, 0.5));
        Assert.False(part("STS_ExtTank").activeSelf);
        Assert.True(part("Shuttle").activeSelf);
        // The legs join: each starts where the one before ends.
        foreach (SpaceshipTrajectory leg in new[] { ship.liftOffTrajectory, ship.launchTrajectory, ship.transitTrajectory, ship.captureTrajectory })
            Assert.InRange(JumpAtEnd(host, ship, leg), 0, 5e4);
        // One minute after arrival the ship has landed and the camera's selection is the Moon.
        Globals.date = ship.arrivalDate.AddMinutes(1);
        string screen = Show(host);
        Assert.Contains("Message: Spaceship has landed", screen);
        Assert.Contains("SelectedObjectName: Moon", screen);
        SpaceObject moon = ship.destinationObject;
        // The ship rests on the surface: its distance from the Moon's centre equals the radius
        // within 0.1 %.
        Assert.Equal(moon.radius, (ship.spaceshipObject.transform.localPosition - moon.transform.localPosition).magnitude, moon.radius * 1e-3);
    }

    [Fact]
    public void MarsTransferWaitsForItsWindowThenFliesToMarsOrbit()
    {
        Host host = Design(true, "DestinationPlanet");
        Spaceship ship = Launch(host);
        string screen = host.ShowScreen();
        // The ship launched outside its window, so it waits on the ground with a countdown to its
        // next launch.
        Assert.Contains("NextLaunchLine1: Next Launch in ", screen);
        Assert.Contains("NextLaunchLine2: from Earth to Mars", screen);
        TestHost.Run(host, "tap 100 100", "wait 2");   // a tap looks at every ship, this one still on the ground
        Assert.Empty(PlayerLoop.exceptions);
        DateTime before = Globals.date;
        // Fast-forward for one real second must push the time scale above 1000 and the date
        // forward by more than an hour.
        TestHost.Run(host, "press Canvas/main/TimeFastForwardControl/Inactive", "wait 1s");
        Assert.True(Globals.timeScale > 1000 && Globals.date > before.AddHours(1));
        Assert.Contains("Earth escape orbit | Next Phase in ", At(host, ship, ship.launchTrajectory, 0.5));
        Assert.Contains("In transit to Mars | Next Phase in ", At(host, ship, ship.transitTrajectory, 0.5));
        Assert.Contains("Mars capture orbit | Next Phase in ", At(host, ship, ship.captureTrajectory, 0.5));
        Assert.Contains("In orbit around Mars | Distance from Mars: ", At(host, ship, ship.landingTrajectory, 0.5));
        // Interplanetary legs get a looser bound of 1e6 units.
        foreach (SpaceshipTrajectory leg in new[] { ship.launchTrajectory, ship.transitTrajectory, ship.captureTrajectory })
            Assert.InRange(JumpAtEnd(host, ship, leg), 0, 1e6);
    }

    [Fact]
    public void TransferToAMoonOfMarsJoinsItsLegsAndOrbitsTheMoon()
    {
        // The planet choice gives Mars and the satellite choice gives Phobos.
        Host host = Design(true, "DestinationPlanet", "DestinationSatellite");
        Spaceship ship = Launch(host);
        Assert.Equal("Phobos", ship.destinationObject.name);
        // This call makes the ship the camera target; JumpAtEnd does not set one itself.
        At(host, ship, ship.liftOffTrajectory, 0.5);
        foreach (SpaceshipTrajectory leg in new[] { ship.transitTrajectory, ship.captureTrajectory })
            Assert.InRange(JumpAtEnd(host, ship, leg), 0, 1e6);
        Assert.Contains("In orbit around Phobos", At(host, ship, ship.landingTrajectory, 0.5));
    }

    [Fact]
    public void AChosenLaunchWindowIsClearedWhenTheTargetChanges()
    {
        Host host = TestHost.MainScreen();
        Assert.Contains("NextLaunchLine2: from L2 to Mars", Show(host, "press Canvas/main/SpaceshipsStatusTexts/LaunchWindowDropdown 3"));
        // Four scrolls change the view before the Moon is projected and tapped.
        for (int i = 0; i < 4; i++) TestHost.Run(host, "scroll -5");
        Vector3 moon = Camera.main.WorldToScreenPoint(Host.Find("Moon").transform.position);
        string screen = Show(host, FormattableString.Invariant($"tap {moon.x} {moon.y}"));
        Assert.Contains("SelectedObjectName: Moon", screen);
        Assert.DoesNotContain("NextLaunchLine", screen);
        // Selecting another object clears the chosen window and its destination.
        Assert.Null(Globals.launchWindowDestination);
    }

    [Fact]
    public void FromAMoonTheLaunchWindowsGoToItsSiblingMoons()
    {
        Host host = TestHost.MainScreen();
        // Five seconds of play let the camera settle on Phobos before the list is opened.
        Universe.spaceCameraComponent.setNewTarget(Host.Find("Phobos"));
        Assert.Contains("option 1: From L2 to Deimos", Show(host, "wait 5", "press Canvas/main/SpaceshipsStatusTexts/LaunchWindowDropdown"));
        Assert.Contains("NextLaunchLine2: from L2 to Deimos", Show(host, "press Canvas/main/SpaceshipsStatusTexts/LaunchWindowDropdown 1"));
    }

    [Fact]
    public void ReturnFromTheMoonToEarthJoinsItsLegs()
    {
        Host host = TestHost.MainScreen();
        // The target is the body the ship then leaves from, which is asserted below to be the
        // Moon.
        Universe.spaceCameraComponent.setNewTarget(Universe.solarSystems[0].getObject(0, 2, 0).gameObject);
        // Sixty seconds let the camera reach it before the design screen opens.
        TestHost.Run(host, "wait 60", "press Canvas/main/LaunchButton/Button", "press Canvas/design/Choices/DestinationSatellite", "wait 2");
        // From there the star list is refused, so the design stays in this system.
        Assert.Equal("Canvas/design/Choices/DestinationStarDropdown can't be pressed", TestHost.Run(host, "press Canvas/design/Choices/DestinationStarDropdown 1"));
        Spaceship ship = Launch(host);
        Assert.Equal("Moon", ship.originObject.name);
        Assert.Equal("Earth", ship.destinationObject.name);
        foreach (SpaceshipTrajectory leg in new[] { ship.launchTrajectory, ship.transitTrajectory, ship.captureTrajectory })
            Assert.InRange(JumpAtEnd(host, ship, leg), 0, 1e6);
    }

    [Fact]
    public void InterstellarFlightCrossesToProximaCentauriAndEntersOrbit()
    {
        // Item 1 picks Proxima Centauri, then six presses reach the Antimatter Rocket.
        Host host = Design(true, new[] { "DestinationStarDropdown 1" }.Concat(Enumerable.Repeat("SpacecraftType", 6)).ToArray());
        Assert.Contains("SpacecraftType: Antimatter Rocket", host.ShowScreen());
        Spaceship ship = Launch(host);
        string screen = At(host, ship, ship.transitTrajectory, 0.5);
        Assert.Contains("In transit to Proxima Centauri b | Next Phase in ", screen);
        // Halfway through the crossing, 2.12 ly remain.
        Assert.Contains("Distance to Proxima Centauri b: 2.12 ly", screen);
        Assert.Contains("Time dilation: ", screen);
        SpaceObject planet = ship.destinationObject;
        Assert.Contains("Proxima Centauri b capture orbit", At(host, ship, ship.captureTrajectory, 0.5));
        screen = At(host, ship, ship.landingTrajectory, 0.5);
        Assert.Contains("In orbit around Proxima Centauri b", screen);
        // In orbit, the camera target belongs to system index 1.
        Assert.Equal(1, Universe.spaceCameraComponent.targetComponent.solarSystemIndex);
    }

    [Fact]
    public void SatellitesSwitchedOnOrbitAfterARestartAndCanBeSelected()
    {
        // A new empty folder, so no satellites start switched on.
        string data = System.IO.Directory.CreateTempSubdirectory("space-tests").FullName;
        Host host = TestHost.Boot(data);
        Assert.Equal(0, Universe.spaceshipList.nSpaceships);
        TestHost.Run(host, "press Canvas/mainMenu/Settings", "press Canvas/config/Options/Satellites/YesInactive", "press Canvas/config/Apply");
        // A new main screen on the same folder reads back the applied setting.
        host = TestHost.MainScreen(true, data);
        Spaceship[] satellites = Universe.spaceshipList.spaceships.Take(Universe.spaceshipList.nSpaceships).ToArray();
        // The six satellites are created in this order.
        Assert.Equal(new[] { "ISS", "Hubble", "TESS", "James Webb", "Kepler", "Sputnik 1" }, satellites.Select(s => s.spaceshipObject.name));
        // Only the first five are checked for orbit, since the sixth is no longer flying.
        foreach (Spaceship satellite in satellites.Take(5))
        {
            SpaceObject body = satellite.spaceshipObject;
            float distance = (body.transform.localPosition - body.parentSpaceObject.transform.localPosition).magnitude;
            Assert.Equal(FlightPhase.Transit, satellite.flightPhase);
            // Each one must lie between periapsis a(1 - e) and apoapsis a(1 + e), with a 0.1 %
            // margin on each side.
            Assert.InRange(distance, body.semimajorAxis * (1 - body.eccentricity) * 0.999, body.semimajorAxis * (1 + body.eccentricity) * 1.001);
        }
        // Kepler, the fifth satellite, orbits the Sun rather than Earth.
        Assert.Equal("Sun", satellites[4].spaceshipObject.parentSpaceObject.name);
        Assert.False(satellites[5].spaceshipModelObject.activeSelf);   // re-entered in 1958
        Vector3 iss = Camera.main.WorldToScreenPoint(satellites[0].spaceshipObject.transform.position);
        // A tap on the ISS's screen position selects it and shows its orbit line.
        string screen = Show(host, FormattableString.Invariant($"tap {iss.x} {iss.y}"));
        Assert.Contains("SelectedObjectName: ISS", screen);
        Assert.Contains("In orbit around Earth | Distance from Earth: ", screen);
        Assert.Empty(PlayerLoop.exceptions);
    }
}
