// Free flight, engine and direction, warp, hiding the ship and the cockpit, through the
// host's scene and player loop, then the rules they rest on.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own host from the main screen and drives it with TestHost.Run steps: press,
/// tap, drag, wait and show. The tests then read the text that a trailing show step or
/// host.ShowScreen returns. Several end by asserting that PlayerLoop.exceptions is empty, so an
/// exception thrown inside a frame fails the test even when the screen looks right.
/// Globals.timeScale, Globals.date and ship fields are set directly to reach slow states within a
/// few thousand frames.
/// </summary>
public class FreeFlightTests
{
    private static Host Launch(string ship)
    {
        Host host = TestHost.MainScreen();
        TestHost.Run(host, "press Canvas/main/FreeFlightButton/FreeFlight", "wait 2", "press Canvas/main/FreeFlightButton/" + ship + "/Button", "wait 2");
        // The nose turns at rotationSpeed radians a second of real time; frames run back to back here.
        Ship.rotationSpeed = 1000f;
        return host;
    }

    /// <summary>The main screen with the full version bought and the warp ship launched.</summary>
    private static Host WarpShip()
    {
        Host host = TestHost.MainScreen();
        // The purchase has to come first: without it the WarpShip entry shows Buy, and pressing it
        // only asks for the full version, as ShipsOfTheFullVersionAskForItInsteadOfLaunching
        // checks.
        TestHost.BuyFullVersion();
        TestHost.Run(host, "press Canvas/main/FreeFlightButton/FreeFlight", "wait 2", "press Canvas/main/FreeFlightButton/WarpShip/Button", "wait 2");
        return host;
    }

    /// <summary>
    /// This reads through the camera's current target, so tests copy it into a local right after
    /// launch; after a crash the selected object becomes Earth.
    /// </summary>
    private static Spaceship Ship => Universe.spaceCameraComponent.targetComponent.spaceshipObject;
    private static Vector3 Nose(Spaceship ship) => ship.spaceshipModelObject.transform.forward;
    /// <summary>
    /// Vx, Vy and Vz are doubles, narrowed here to float for the angle and dot checks.
    /// </summary>
    private static Vector3 Velocity(Spaceship ship) => new Vector3((float)ship.Vx, (float)ship.Vy, (float)ship.Vz);

    // Turns the camera (as a drag does) so that it looks along dir.
    private static void Look(Vector3 dir)
    {
        dir = dir.normalized;
        // The first argument is the elevation asin(y) and the second is atan2(-z, -x), both in
        // radians. For example, dir (0, 0, -1) gives 0 and π/2. Normalizing first keeps the Asin
        // argument within -1 to 1.
        Universe.spaceCameraComponent.setOrientation((float)Math.Asin(dir.y), (float)Math.Atan2(-dir.z, -dir.x));
    }

    /// <summary>Presses the current-direction icon shown, which opens the picker; returns the screen.</summary>
    private static string Picker(Host host)
    {
        Transform icons = Host.Find("Canvas/main/DirectionButtons/CurrentDirection").transform;
        // Each child of CurrentDirection is one icon, such as Clockwise or Locked. Only active
        // ones are pressed, so the button for the shown direction opens the picker. If none is
        // active, nothing is pressed and the screen is still returned.
        for (int i = 0; i < icons.childCount; i++)
            if (icons.GetChild(i).gameObject.activeSelf) TestHost.Run(host, "press Canvas/main/DirectionButtons/CurrentDirection/" + icons.GetChild(i).name);
        return host.ShowScreen();
    }

    private static string Choose(Host host, string direction, int frames)
    {
        // The frames that follow the choice give the nose time to turn; callers pass 1 where only
        // the selection matters.
        Picker(host);
        return TestHost.Run(host, "press Canvas/main/DirectionButtons/DirectionSelection/" + direction, "wait " + frames, "show");
    }

    private static void RunUntil(Host host, Func<bool> done, int frames)
    {
        // done is checked before each frame, so nothing runs if it already holds. After frames
        // frames the loop stops even if done never holds, and the assertion that follows is what
        // fails.
        for (int i = 0; i < frames && !done(); i++) host.RunFrames(1);
    }

    [Fact]
    public void FreeFlightListsTheShipsAndAFreeShipFallsUntilItCrashes()
    {
        Host host = TestHost.MainScreen();
        Assert.Contains("FreeFlightButton/FreeFlight: Free flight", host.ShowScreen());
        string list = TestHost.Run(host, "press Canvas/main/FreeFlightButton/FreeFlight", "wait 2", "show");
        Assert.Contains("FreeFlightButton/Shuttle/Button: Shuttle", list);
        Assert.Contains("FreeFlightButton/WarpShip/Buy: Buy", list);
        string flying = TestHost.Run(host, "press Canvas/main/FreeFlightButton/Shuttle/Button", "wait 10", "show");
        Assert.Contains("SelectedObjectName: Spaceship", flying);
        // The fixed 9556 km is the distance from Earth at launch, and the dot in 0.0 is escaped so
        // that it matches literally.
        Assert.Matches(@"Delta-v: 0\.0 m/s.* \| In orbit around Earth \|   Distance from Earth: 9556 km \|.* \|   \|V\| = .* \|   Vr = .* \|   Vt = ", flying);
        Spaceship ship = Ship;
        // At this time scale the fall lasts well under the 3000-frame limit of the next line.
        Globals.timeScale = 10000;
        RunUntil(host, () => host.ShowScreen().Contains("Message:"), 3000);
        string end = host.ShowScreen();
        Assert.Contains("FadingMessage/Message: Spaceship has crashed", end);
        Assert.Contains("SelectedObjectName: Earth", end);
        // After the crash the ship's model is switched off while the camera moves to Earth.
        Assert.False(ship.spaceshipModelObject.activeSelf);
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Fact]
    public void EngineAlwaysOnPushesAlongTheChosenDirectionAndATapPicksTheDestination()
    {
        Host host = Launch("Shuttle");
        Spaceship ship = Ship;
        Assert.Contains("DirectionSelection/Clockwise: Select Clockwise", Picker(host));
        string chosen = TestHost.Run(host, "press Canvas/main/DirectionButtons/DirectionSelection/Clockwise", "wait 10", "show");
        Assert.Contains("CurrentDirection/Clockwise: Direction: Clockwise", chosen);
        Vector3 nose = Nose(ship);
        // Clockwise is Cross(up, r): with r along (1, 0, 0), Cross((0, 1, 0), (1, 0, 0)) gives (0,
        // 0, -1).
        Assert.InRange(Vector3.Angle(nose, Vector3.Cross(Vector3.up, ship.positionFromParent)), 0f, 0.5f);
        Vector3 v0 = Velocity(ship);
        double used0 = ship.usedDeltaV;
        // The switch's active child is named after its state, so AlwaysOnInactive turns the engine
        // on and AlwaysOnActive (below) turns it off.
        Assert.Contains("EngineSwitch/OnOff:  ON ", TestHost.Run(host, "press Canvas/main/EngineButtons/EngineSwitch/AlwaysOnInactive", "show"));
        Globals.timeScale = 1000;
        RunUntil(host, () => ship.usedDeltaV > 1500, 5000);
        Assert.Contains("EngineSwitch/OnOff: OFF", TestHost.Run(host, "press Canvas/main/EngineButtons/EngineSwitch/AlwaysOnActive", "show"));
        double pushed = ship.usedDeltaV - used0;
        // The velocity gained along the nose held at the start must match the delta-v spent within
        // 3%, so nearly all of the burn went that way.
        Assert.InRange(Vector3.Dot(Velocity(ship) - v0, nose), 0.97 * pushed, 1.03 * pushed);
        Assert.Contains("Periapsis: ", host.ShowScreen());

        Assert.Contains("NextLaunchLine1: <color=red>Select Target</color>", TestHost.Run(host, "press Canvas/main/DirectionButtons/SelectTarget", "show"));
        SpaceObject moon = Universe.solarSystems[0].getObject(0, 2, 0);
        // Turning the camera toward the Moon puts it at the screen centre, which 640 360 is for
        // the 1280 by 720 screen.
        Look(moon.transform.position - ship.spaceshipModelObject.transform.position);
        TestHost.Run(host, "wait 1", "tap 640 360");
        string picked = Choose(host, "Inward", 10);
        Assert.Contains("NextLaunchLine1: <color=yellow>Target: Moon</color>", picked);
        Assert.Same(moon, ship.destinationObject);
        // With the Moon picked, Inward aims the nose at the Moon, while
        // EachDirectionSetsItsIconAndTurnsTheNoseThatWay sees it aim at Earth.
        Assert.InRange(Vector3.Angle(Nose(ship), moon.transform.position - ship.spaceshipModelObject.transform.position), 0f, 0.5f);
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Fact]
    public void WarpRampsUpToTenTimesLightAndDownAgain()
    {
        Host host = WarpShip();
        Spaceship ship = Ship;
        Assert.Contains("EngineButtons/Warp/Start: Start warp", host.ShowScreen());
        string starting = TestHost.Run(host, "press Canvas/main/EngineButtons/Warp/Start", "wait 5", "show");
        // Five frames after Start, the ramp is still under way.
        Assert.Equal(WarpState.Warp_Starting, Globals.warpState);
        Assert.Contains("EngineButtons/Warp/Stop: Stop warp", starting);
        Assert.Contains("CurrentDirection/Locked: Direction: Locked", starting);
        // While warp runs, the direction is locked and the engine switch is hidden.
        Assert.DoesNotContain("EngineSwitch", starting);
        Vector3 heading = Nose(ship);
        Globals.timeScale = 100;
        RunUntil(host, () => Globals.warpState == WarpState.Warp_On, 2000);
        // Two more frames confirm that Warp_On holds once it is reached and is not a passing
        // state.
        host.RunFrames(2);
        Assert.Equal(WarpState.Warp_On, Globals.warpState);
        // The range brackets ten times the speed of light, about 2.998e8 m/s.
        Assert.InRange(ship.vMag, 2.9979e9f, 2.998e9f);
        // Warp keeps the velocity along the heading from before the start, within 0.1 degrees.
        Assert.InRange(Vector3.Angle(Velocity(ship), heading), 0f, 0.1f);
        TestHost.Run(host, "press Canvas/main/EngineButtons/Warp/Stop");
        Assert.Equal(WarpState.Warp_Stopping, Globals.warpState);
        RunUntil(host, () => Globals.warpState == WarpState.Warp_Off, 2000);
        string stopped = TestHost.Run(host, "wait 2", "show");
        Assert.Equal(WarpState.Warp_Off, Globals.warpState);
        // Once stopped, the speed has come back down below 1, and the engine switch returns in its
        // OFF state.
        Assert.InRange(ship.vMag, 0f, 1f);
        Assert.Contains("EngineButtons/Warp/Start: Start warp", stopped);
        Assert.Contains("EngineSwitch/OnOff: OFF", stopped);
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Fact]
    public void HideButtonCyclesVisibleCockpitAndHidden()
    {
        Host host = Launch("NuclearFerry");
        Spaceship ship = Ship;
        Transform model = ship.spaceshipModelObject.transform;
        GameObject cockpit = Host.Find("MainCamera/Cockpit");
        Assert.Contains("HideSpaceshipButton/Cockpit: Cockpit view", host.ShowScreen());
        // The model's last child is checked as a marker of whether the ship is drawn from outside.
        Assert.True(model.GetChild(model.childCount - 1).gameObject.activeSelf);

        string inCockpit = TestHost.Run(host, "press Canvas/main/HideSpaceshipButton/Cockpit", "press Canvas/main/EngineButtons/EngineSwitch/AlwaysOnInactive", "wait 20", "show");
        Assert.Contains("HideSpaceshipButton/Hide: Hide spaceship", inCockpit);
        Assert.True(Globals.cockpitMode && Globals.hideSpaceships);
        Assert.True(cockpit.activeSelf);
        // In cockpit view the camera sits at the model's position within 1e-3, and the cockpit
        // looks along the model's forward axis.
        Assert.InRange((Universe.mainCamera.transform.position - model.position).magnitude, 0f, 1e-3f);
        Assert.InRange(Vector3.Angle(cockpit.transform.forward, model.forward), 0f, 0.5f);
        // Every child from index 1 on is hidden in cockpit view; child 0 is not checked.
        for (int i = 1; i < model.childCount; i++) Assert.False(model.GetChild(i).gameObject.activeSelf);

        string hidden = TestHost.Run(host, "press Canvas/main/HideSpaceshipButton/Hide", "wait 2", "show");
        Assert.Contains("HideSpaceshipButton/Show: Show spaceship", hidden);
        // Hide leaves cockpit mode, so the buttons cycle Cockpit, then Hide, then Show.
        Assert.False(Globals.cockpitMode);
        Assert.False(cockpit.activeSelf);
        Assert.False(model.GetChild(model.childCount - 1).gameObject.activeSelf);

        string shown = TestHost.Run(host, "press Canvas/main/HideSpaceshipButton/Show", "wait 2", "show");
        Assert.Contains("HideSpaceshipButton/Cockpit: Cockpit view", shown);
        for (int i = 1; i < model.childCount; i++) Assert.True(model.GetChild(i).gameObject.activeSelf);
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Fact]
    public void EachDirectionSetsItsIconAndTurnsTheNoseThatWay()
    {
        Host host = Launch("Shuttle");
        Spaceship ship = Ship;
        Globals.timeScale = 100;
        Choose(host, "Clockwise", 1);
        // The engine burns while its button is held.
        TestHost.Run(host, "press Canvas/main/EngineButtons/Engine/Button 0.5");
        // The burn must have spent more than 100 of delta-v, and the engine is off again once the
        // press ends.
        Assert.True(ship.usedDeltaV > 100 && !Globals.engineOn);
        // Back at time scale 1, the ship moves little during the ten frames each choice waits.
        Globals.timeScale = 1;
        // These are re-evaluated at each check, so every wanted direction follows the ship's state
        // at that moment.
        Func<Vector3> r = () => ship.positionFromParent, v = () => Velocity(ship);
        Func<Vector3> toEarth = () => Universe.earth.transform.position - ship.spaceshipModelObject.transform.position;
        var wanted = new (string, Func<Vector3>)[] {
            ("Forward", v), ("Backward", () => -v()), ("Clockwise", () => Vector3.Cross(Vector3.up, r())),
            ("CounterClockwise", () => Vector3.Cross(r(), Vector3.up)), ("Inward", toEarth), ("Outward", () => -toEarth()),
            ("Normal", () => Vector3.Cross(v(), r())), ("Antinormal", () => Vector3.Cross(r(), v())) };
        foreach (var (name, direction) in wanted)
        {
            Assert.Contains("CurrentDirection/" + name + ": Direction: " + name, Choose(host, name, 10));
            Assert.InRange(Vector3.Angle(Nose(ship), direction()), 0f, 1f);
        }
        // Unlocked follows the camera's view; Locked keeps the heading when the camera turns.
        Look(new Vector3(1, 2, 3));
        Assert.Contains("Direction: Unlocked", Choose(host, "Unlocked", 10));
        Assert.InRange(Vector3.Angle(Nose(ship), new Vector3(1, 2, 3)), 0f, 1f);
        // Two frames are enough here because Locked keeps the heading already reached.
        Assert.Contains("Direction: Locked", Choose(host, "Locked", 2));
        Look(new Vector3(-3, 0, 1));
        host.RunFrames(10);
        Assert.InRange(Vector3.Angle(Nose(ship), new Vector3(1, 2, 3)), 0f, 1f);
    }

    [Fact]
    public void AtItsOwnRotationSpeedTheNoseTurnsRoundToTheOppositeDirection()
    {
        Host host = TestHost.MainScreen();
        TestHost.Run(host, "press Canvas/main/FreeFlightButton/FreeFlight", "wait 2", "press Canvas/main/FreeFlightButton/Shuttle/Button", "wait 2");
        Spaceship ship = Ship;
        // This is the radial speed: positive away from the parent, negative toward it.
        Func<float> vr = () => Vector3.Dot(Velocity(ship), ship.positionFromParent.normalized);
        // Unlocked: the burn goes inward along the view; 5 s on, the nose is some 4e-6 rad off the exact opposite of Outward.
        TestHost.Run(host, "press Canvas/main/EngineButtons/Engine/Button 2", "wait 5s");
        // A radial speed under -10 confirms the unlocked burn went inward.
        Assert.True(vr() < -10);
        Choose(host, "Outward", 1);
        TestHost.Run(host, "wait 4s");
        float before = vr();
        TestHost.Run(host, "press Canvas/main/EngineButtons/Engine/Button 1");
        // After the four-second turn, a one-second burn raises the radial speed by more than 5, so
        // the nose has come round from almost exactly opposite to Outward.
        Assert.True(vr() > before + 5);
    }

    [Fact]
    public void ShipsOfTheFullVersionAskForItInsteadOfLaunching()
    {
        Host host = TestHost.MainScreen();
        TestHost.Run(host, "press Canvas/main/FreeFlightButton/FreeFlight", "wait 2");
        int ships = Universe.spaceshipList.nSpaceships;
        foreach (string ship in new[] { "LewisIonRocket", "ProjectOrion", "ProjectDaedalus", "AntimatterRocket", "BussardRamjet", "WarpShip" })
        {
            string screen = TestHost.Run(host, "press Canvas/main/FreeFlightButton/" + ship + "/Button", "show");
            // Each press sets requestSpaceship and reports a connection failure. The ship count
            // stays the same, so none of the six ships is launched.
            Assert.True(Globals.requestSpaceship);
            Assert.Contains("ConnectionStatus/Text: Connection Failure", screen);
            Assert.Equal(ships, Universe.spaceshipList.nSpaceships);
        }
        TestHost.Run(host, "press Canvas/main/FreeFlightButton/FreeFlight");
        // Pressing FreeFlight again clears the pending request.
        Assert.False(Globals.requestSpaceship);
    }

    [Fact]
    public void ReachingTheSurfaceBelowTenMetresASecondIsALanding()
    {
        Host host = Launch("NuclearFerry");
        Spaceship ship = Ship;
        // The ship is put 1 below Earth's radius with zero velocity. Zero is under the ten metres
        // a second in the name, so the contact counts as a landing and not a crash.
        ship.positionFromParent = ship.positionFromParent.normalized * (float)(Universe.earth.radius - 1);
        ship.Vx = ship.Vy = ship.Vz = 0;
        string end = TestHost.Run(host, "wait 2", "show");
        Assert.Contains("FadingMessage/Message: Spaceship has landed", end);
        Assert.Contains("SelectedObjectName: Earth", end);
    }

    [Fact]
    public void ACrashedShipNoLongerCutsTheTimeSpeed()
    {
        Host host = Launch("Shuttle");
        Globals.timeScale = 10000;
        RunUntil(host, () => host.ShowScreen().Contains("Message:"), 3000);
        Assert.Contains("FadingMessage/Message: Spaceship has crashed", host.ShowScreen());
        // After the crash, the drag along y 700 is able to take the time speed up to x 10000000.
        Assert.Contains("TimeScale: Time speed x 10000000", TestHost.Run(host, "drag 100 700 1100 700", "wait 30", "show"));
    }

    [Fact]
    public void CrossingASphereOfInfluenceChangesTheParentAndDropsOrbitDirections()
    {
        Host host = Launch("Shuttle");
        Spaceship ship = Ship;
        SpaceObject moon = Universe.solarSystems[0].getObject(0, 2, 0);
        Choose(host, "CounterClockwise", 1);
        // A fixed date makes the Moon's position, and so this whole setup, the same on every run.
        Globals.date = new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        host.RunFrames(2);
        // The Moon's velocity from its own Kepler placement an hour apart
        Vector3 moonVelocity = (moon.calculatePosition(Globals.date.AddMinutes(30)) - moon.calculatePosition(Globals.date.AddMinutes(-30))) / 3600f;
        Vector3 toMoon = moon.transform.localPosition - Universe.earth.transform.localPosition;
        // The ship is placed 2e6 short of the Moon's centre along the Earth–Moon line, with zero
        // velocity relative to Earth.
        ship.positionFromParent = toMoon - toMoon.normalized * 2e6f;
        ship.Vx = ship.Vy = ship.Vz = 0;
        string near = TestHost.Run(host, "wait 2", "show");
        Assert.Same(moon, ship.spaceshipObject.parentSpaceObject);
        Assert.Same(moon, ship.destinationObject);
        // The CounterClockwise choice made above is dropped to Locked on the crossing, and the
        // Moon becomes the destination.
        Assert.Equal(FreeFlightDirection.Locked, ship.freeFlightLockedDirection);
        Assert.Contains("In orbit around Moon", near);
        // At rest relative to Earth, the ship should move at minus the Moon's velocity relative to
        // the Moon, within 2%.
        Assert.InRange((Velocity(ship) + moonVelocity).magnitude, 0f, 0.02f * moonVelocity.magnitude);

        Vector3 outward = ship.positionFromParent.normalized;
        // Here positionFromParent is measured from the Moon, so 1.01 Hill-sphere radii puts the
        // ship just outside it, moving outward at 100.
        ship.positionFromParent = outward * (float)(1.01 * moon.realHillSphereRadius);
        ship.Vx = 100 * outward.x; ship.Vy = 100 * outward.y; ship.Vz = 100 * outward.z;
        string away = TestHost.Run(host, "wait 2", "show");
        Assert.Same(Universe.earth, ship.spaceshipObject.parentSpaceObject);
        Assert.Contains("In orbit around Earth", away);
        Vector3 expected = moonVelocity + 100 * outward;
        // Back around Earth, the velocity is the Moon's velocity plus the 100 outward, within 2%.
        Assert.InRange((Velocity(ship) - expected).magnitude, 0f, 0.02f * expected.magnitude);
    }

    [Fact]
    public void TheLastBurnIsClippedToTheBudgetAndStopsTheEngine()
    {
        Host host = Launch("Shuttle");
        Spaceship ship = Ship;
        // This leaves 0.001 of budget, less than one burn takes.
        ship.usedDeltaV = ship.MaxDeltaV - 0.001;
        string screen = TestHost.Run(host, "press Canvas/main/EngineButtons/EngineSwitch/AlwaysOnInactive", "wait 5", "show");
        // The comparison is exact, so the final burn must be clipped to precisely the remaining
        // budget.
        Assert.Equal(ship.MaxDeltaV, ship.usedDeltaV);
        // Both the held engine and the always-on switch end up off, and the switch disappears
        // behind the Out of fuel message.
        Assert.False(Globals.engineOn || Globals.engineAlwaysOn);
        Assert.Contains("Out of fuel", screen);
        Assert.DoesNotContain("EngineSwitch", screen);
    }

    [Fact]
    public void SwitchingWarpMidRampCarriesOnFromTheCurrentSpeed()
    {
        Host host = WarpShip();
        Spaceship ship = Ship;
        Globals.timeScale = 10;
        TestHost.Run(host, "press Canvas/main/EngineButtons/Warp/Start");
        // At time scale 10 the loop stops partway through the ramp, once the speed passes 1e4.
        RunUntil(host, () => ship.vMag > 1e4f, 2000);
        float before = ship.vMag;
        TestHost.Run(host, "press Canvas/main/EngineButtons/Warp/Stop");
        Assert.Equal(WarpState.Warp_Stopping, Globals.warpState);
        // Stopping starts from near the current speed, within 0.2 to 1.5 times it, and not from
        // the end of a full ramp.
        Assert.InRange(ship.vMag, 0.2f * before, 1.5f * before);
        float stopping = ship.vMag;
        TestHost.Run(host, "press Canvas/main/EngineButtons/Warp/Start");
        Assert.Equal(WarpState.Warp_Starting, Globals.warpState);
        // Restarting likewise carries on from the stopping speed.
        Assert.InRange(ship.vMag, 0.2f * stopping, 1.5f * stopping);
    }

    [Fact]
    public void NearLightSpeedInInterstellarSpaceSquashesSpaceTintsTheSkyAndShowsTimeDilation()
    {
        Host host = Launch("Shuttle");
        Spaceship ship = Ship;
        ship.spaceshipObject.parentSpaceObject = Universe.solarSystems[0].barycenter;
        // With the parent set to the first system's barycenter and setIndex(0, -1, -1, -1), the
        // ship is placed 2e14 out in interstellar space.
        ship.spaceshipObject.setIndex(0, -1, -1, -1);
        ship.positionFromParent = new Vector3(2e14f, 0, 0);
        ship.Vx = 0.5 * Constants.c; ship.Vy = ship.Vz = 0;
        string screen = TestHost.Run(host, "wait 3", "show");
        // At 0.5 c, gamma is 1/sqrt(1 - 0.25) = 1/0.8660 = 1.1547.
        Assert.Equal(1.1547, Globals.lorentzFactor, 3);
        // The relativistic space is squashed on its local y axis to 1/gamma = 0.866.
        Assert.Equal(0.866f, Universe.relativisticSpace.transform.localScale.y, 3);
        Assert.NotEqual(Color.white, Globals.backgroundDopplerColor);
        Assert.Contains("In interstellar space", screen);
        // Time dilation is gamma - 1 = 15.47%, and length contraction is 1 - 1/gamma = 13.40%.
        Assert.Contains("Time dilation: 15.47 % |   Length contraction: 13.40 %", screen);
    }

    [Fact]
    public void TheFalconHeavyHasNoCockpitSoHidingSkipsIt()
    {
        Host host = Launch("FalconHeavy");
        // Without a cockpit, the first button offered is Hide and not Cockpit view, so the cycle
        // is only Hide and Show, and cockpit mode never turns on.
        Assert.Contains("HideSpaceshipButton/Hide: Hide spaceship", host.ShowScreen());
        Assert.Contains("HideSpaceshipButton/Show: Show spaceship", TestHost.Run(host, "press Canvas/main/HideSpaceshipButton/Hide", "wait 2", "show"));
        Assert.False(Globals.cockpitMode);
        Assert.Contains("HideSpaceshipButton/Hide: Hide spaceship", TestHost.Run(host, "press Canvas/main/HideSpaceshipButton/Show", "wait 2", "show"));
    }
}
