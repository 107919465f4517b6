// The loading screen, leaving the main menu, and the planet motion the boot rests on, through the
// host's scene and player loop.
using System;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingScreenShowsAQuoteAndPercentThenTheMainMenu()
    {
        Application.persistentDataPath = System.IO.Directory.CreateTempSubdirectory("space-tests").FullName;
        var host = new Host(Host.DefaultUniverseFile, false);
        host.Start();
        host.RunFrames(3);
        string loading = host.ShowScreen();
        Assert.Contains("LoadingScreen/Quotes/Quote", loading);
        Assert.Matches(@"Percentage: \d+ %", loading);
        host.RunFrames(6);
        string menu = host.ShowScreen();
        Assert.DoesNotContain("LoadingScreen", menu);
        Assert.Contains("Canvas/mainMenu/", menu);
        Assert.False(Universe.mainCamera.activeSelf);
        Assert.True(Universe.mainMenuCamera.activeSelf);
    }

    [Fact]
    public void LeavingTheMainMenuShowsTheDateAndEarth()
    {
        Host host = TestHost.MainScreen();
        string screen = host.ShowScreen();
        Assert.Contains("SelectedObjectName: Earth", screen);
        Assert.Contains("CurrentDate: " + DateTime.UtcNow.ToString("dd MMM yyyy"), screen);
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Fact]
    public void EarthLiesWhereItsElementsPutItOnKnownDates()
    {
        TestHost.Boot();
        SpaceObject earth = Universe.earth;
        // March equinox 2026-03-20 14:46 UTC: seen from the Sun, Earth is at ecliptic longitude 180.
        Vector3 equinox = earth.calculatePosition(new DateTime(2026, 3, 20, 14, 46, 0, DateTimeKind.Utc));
        double longitude = Math.Atan2(equinox.z, equinox.x) * 180 / Math.PI;
        Assert.InRange(Math.Abs(Math.Abs(longitude) - 180), 0, 1.5);
        // Perihelion on 2026-01-03: 0.9833 AU; aphelion on 2026-07-06: 1.0167 AU.
        Assert.InRange(earth.calculatePosition(new DateTime(2026, 1, 3, 17, 0, 0)).magnitude / 1.496e11, 0.981, 0.986);
        Assert.InRange(earth.calculatePosition(new DateTime(2026, 7, 6, 17, 0, 0)).magnitude / 1.496e11, 1.014, 1.019);
    }
}
