// The flight legs (SpaceshipTrajectory) on the booted universe's bodies: each kind of leg from its
// start point to its end point over its dates, a stable orbit's period, an interstellar leg's times,
// and the Earth-Moon L1 distance.
using System;
using UnityEngine;
using Xunit;

public class TrajectoryTests
{
    static readonly DateTime Start = new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    static Vector3 At(SpaceshipTrajectory leg, DateTime date)
    {
        leg.update(date.Ticks);
        return leg.currentPosition;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.InRange((actual - expected).magnitude, 0, 1e-4 * expected.magnitude + 1);
    }

    [Fact]
    public void ArcsAndTransfersRunFromTheirStartToTheirEndPoint()
    {
        TestHost.Boot();
        SpaceObject earth = Universe.earth;
        DateTime end = Start.AddHours(5);
        // Point to point, both branches (apsis at the start, or at the end run backwards), each motion.
        foreach (TrajectoryType type in new[] { TrajectoryType.orbitTrajectory, TrajectoryType.liftOffTrajectory, TrajectoryType.landingTrajectory })
            foreach (Vector3 pos2 in new[] { new Vector3(-2e7f, 1e6f, 3e6f), new Vector3(1.2e7f, 0, 1.8e7f) })
            {
                var arc = new SpaceshipTrajectory();
                Vector3 pos1 = new Vector3(7e6f, 0, 0);
                arc.createTrajectory(earth, pos1, pos2, Start, end, 1, type);
                Near(pos1, At(arc, Start));
                Near(pos2, At(arc, end));
                Assert.Equal(arc.retrograde, arc.phaseEnd < arc.phaseIni);
                Near(pos2, At(arc, end.AddDays(1)));
            }
        // Radial transfer r1 -> r2: starts in the argPeriapsis direction, ends opposite, either way round.
        foreach (bool retrograde in new[] { false, true })
        {
            var transfer = new SpaceshipTrajectory();
            transfer.createTrajectory(earth, earth, earth, Start, end, 7e6, 4e7, 0.3, 1.0, 2.0, 1, retrograde);
            Vector3 first = At(transfer, Start);
            Assert.Equal(7e6, first.magnitude, 1);
            Assert.Equal(4e7, At(transfer, end).magnitude, 1);
            Assert.InRange(Vector3.Angle(first, transfer.currentPosition), 179.9f, 180f);
            Assert.Equal(retrograde ? -Math.PI : Math.PI, transfer.phaseEnd - transfer.phaseIni, 9);
        }
        // Landing without atmosphere: down to the ground, slowing to rest.
        var landing = new SpaceshipTrajectory();
        landing.createLandingTrajectory(earth, earth, earth, Start, end, 6.5e6, 6.371e6, 0, 0, 0, false);
        Assert.Equal(6.371e6, At(landing, end).magnitude, 1);
        At(landing, end.AddSeconds(-1));
        Assert.InRange(landing.getVr() * landing.getVr() + landing.getVt() * landing.getVt(), 0, 1);
    }

    [Fact]
    public void StableOrbitReturnsToItsStartAfterOnePeriodAndNeverEnds()
    {
        TestHost.Boot();
        var ship = new GameObject().AddComponent<SpaceObject>();
        var orbit = new SpaceshipTrajectory();
        double period = 5554;
        orbit.createStableTrajectory(ship, Universe.earth, 6.8e6, 0.1, 0.5, 1, 2, Start, period, false);
        Vector3 first = At(orbit, Start);
        Assert.Equal(6.8e6 * 0.9, first.magnitude, 0);
        Assert.Equal(6.8e6 * 1.1, At(orbit, Start.AddSeconds(period / 2)).magnitude, 0);
        Near(first, At(orbit, Start.AddSeconds(period)));
        Near(first, At(orbit, Start.AddSeconds(100 * period)));
        Assert.Equal(DateTime.MaxValue, orbit.endDate);
        Assert.Equal(6.8e6, ship.semimajorAxis);
        Assert.Equal(0.1, ship.eccentricity);
    }

    [Fact]
    public void InterstellarLegsTimesAddUpAndItRunsStraightBetweenTheSystems()
    {
        TestHost.Boot();
        SpaceObject earth = Universe.earth;
        SpaceObject proxima = Universe.solarSystems[1].getObject(0, -1);
        var leg = new SpaceshipTrajectory();
        DateTime end = Start.AddYears(20);
        Vector3 startOffset = new Vector3(1e9f, 0, 0), endOffset = new Vector3(0, 0, 1e9f);
        leg.createInterstellarTrajectory(startOffset, earth, endOffset, proxima, Start, end, 3e4, 1e8, 9.80665f, true);
        Assert.True(leg.isLinearTrajectory());
        Assert.Equal((end - Start).TotalMilliseconds, 2 * leg.T_acc + leg.T_vmax, 0);
        Assert.Equal(Start.AddMilliseconds(leg.T_acc), leg.stopAccelerationV1, TimeSpan.FromMilliseconds(1));
        Assert.Equal(1e8, leg.Vmax);
        Assert.Equal("Proxima Centauri b", leg.destinationName);
        Near(startOffset, At(leg, Start));
        Assert.Same(earth.gameObject, leg.getParentGameObject());
        Near(endOffset, At(leg, end));
        Assert.Same(proxima.gameObject, leg.getParentGameObject());
        // The speed profile is symmetric: as far from the start after a quarter as from the end at three quarters.
        double outward = (At(leg, Start.AddYears(5)) - startOffset).magnitude;
        Assert.Equal(1, outward / (endOffset - At(leg, Start.AddYears(15))).magnitude, 4);
        // Too short a window for vmax: it accelerates half way and brakes, never reaching it.
        var dash = new SpaceshipTrajectory();
        dash.createInterstellarTrajectory(startOffset, earth, endOffset, proxima, Start, Start.AddDays(100), 3e4, 1e8, 9.80665f, true);
        Assert.Equal(0, dash.T_vmax);
        Assert.True(dash.Vmax < 1e8);
    }

    [Fact]
    public void EarthMoonL1LiesAbout326000KmFromEarth()
    {
        TestHost.Boot();
        SpaceObject moon = Universe.solarSystems[0].getObject(0, 2, 0);
        double l1 = SpaceshipTrajectory.calculateL1(Universe.earth, moon, Math.PI / 2);
        Assert.InRange(l1, 3.2e8, 3.32e8);
        Assert.InRange(l1 / moon.calculateDistanceFromFocus(Math.PI / 2), 0.84, 0.86);
    }
}
