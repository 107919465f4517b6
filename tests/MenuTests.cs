// The menus through the host's scene and player loop: back to the menu and exit, mode selection,
// campaign progress, settings, music, screenshots, ads, credits, fps and version.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Checks only the object's own active flag (activeSelf), so an object under an inactive parent
    /// still counts as shown.
    /// </summary>
    static bool Shown(string path) => Host.Find(path).activeSelf;

    [Fact]
    public void EscapeAndTheMainMenuButtonLeadBackAndExitEndsTheProgram()
    {
        Host host = TestHost.MainScreen();
        // The main screen carries its own Main menu button, which the second half of this test
        // presses.
        Assert.Contains("Canvas/main/MainMenuButton/Button: Main menu", host.ShowScreen());
        TestHost.Run(host, "key Escape");
        // Escape swaps the canvases and cameras together: the menu canvas and menu camera come on
        // while the main canvas goes off.
        Assert.True(Shown("Canvas/mainMenu") && !Shown("Canvas/main") && Universe.mainMenuCamera.activeSelf);
        // Escape also clears the main-screen flag, hides the universe root and switches off the
        // main camera.
        Assert.False(Globals.mainScreenView || Shown("ObservableUniverse") || Universe.mainCamera.activeSelf);
        // Start then Campaign brings the main screen back, so the button press below starts from
        // the same state as the Escape did.
        TestHost.Run(host, "press Canvas/mainMenu/Start", "press Canvas/modeSelection/Campaign", "press Canvas/main/MainMenuButton/Button");
        Assert.True(Shown("Canvas/mainMenu") && !Shown("Canvas/main") && Universe.mainMenuCamera.activeSelf && !Globals.mainScreenView);
        TestHost.Run(host, "press Canvas/mainMenu/Exit");
        // Exit sets the host's quit flag instead of ending the test run, so the test can still
        // check it.
        Assert.True(host.quit);
        // An empty exceptions list shows that none of the steps above threw during a frame.
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Fact]
    public void ModeSelectionShowsProgressAndKeepsPlanetariumAndLocksForTheFullVersion()
    {
        Host host = TestHost.Boot();
        TestHost.Run(host, "press Canvas/mainMenu/Start");
        // A fresh start counts one of the 14 entries: 1 / 14 = 7.14 %, which is below every
        // threshold and so shows in red.
        Assert.Contains("Canvas/modeSelection/Progress: Progress: <color=red>7.14 %</color> (1 / 14)", host.ShowScreen());
        Assert.Contains("Planetarium/Button: Planetarium mode [can't be pressed]", host.ShowScreen());
        // A press on a control that is not interactable is refused, and Run returns that refusal
        // as text.
        Assert.Equal("Canvas/modeSelection/Options/Planetarium/Button can't be pressed", TestHost.Run(host, "press Canvas/modeSelection/Options/Planetarium/Button"));
        Assert.True(Globals.campaignMode && Shown("Canvas/modeSelection"));
        // Before the purchase, planet 3 of system 0 is not bought and item 1 is still locked.
        Assert.False(Universe.solarSystems[0].getPlanet(3).planetObjectComponent.isPurchased());
        Assert.False(IAP_Manager.isUnlocked(1, -1));
        // Only a test's own purchase opens the free mode.
        TestHost.BuyFullVersion();
        // One second of play passes after the purchase, then the same press now leaves campaign
        // mode and opens the main screen.
        TestHost.Run(host, "wait 1", "press Canvas/modeSelection/Options/Planetarium/Button");
        Assert.False(Globals.campaignMode || Shown("Canvas/modeSelection"));
        Assert.True(Shown("Canvas/main") && Globals.mainScreenView);
        Assert.True(Universe.solarSystems[0].getPlanet(3).planetObjectComponent.isPurchased());
    }

    [Theory]
    [InlineData("UnlockedMercury UnlockedVenus UnlockedMars UnlockedCeres", "<color=yellow>35.71 %</color> (5 / 14)")]
    [InlineData("SS0_P0 SS0_P1 SS0_P3 SS0_P4 SS0_P5 SS0_P6 SS0_P7 SS0_P8 SS1_P0", "<color=green>71.43 %</color> (10 / 14)")]
    public void ProgressTakesItsColourFromTheThresholds(string keys, string progress)
    {
        // A new empty folder means the progress comes only from the preferences file written
        // below.
        string data = Directory.CreateTempSubdirectory("space-tests").FullName;
        // Each space-separated key becomes a line of the form key=1.
        File.WriteAllLines(Path.Combine(data, "playerprefs.txt"), System.Array.ConvertAll(keys.Split(' '), k => k + "=1"));
        Host host = TestHost.Boot(data);
        TestHost.Run(host, "press Canvas/mainMenu/Start");
        Assert.Contains("Progress: " + progress, host.ShowScreen());
    }

    [Fact]
    public void SettingsApplyCancelAndSurviveARestart()
    {
        Host host = TestHost.Boot();
        // The folder is kept so that the second boot reads the same saved settings.
        string data = Application.persistentDataPath;
        TestHost.Run(host, "press Canvas/mainMenu/Settings");
        Assert.Contains("Satellites/NoActive: Artificial satellites: [no]", host.ShowScreen());
        // Each option shows its current choice as the Active variant; a press on an Inactive
        // variant selects it.
        Assert.Contains("Trajectories/MediumActive", host.ShowScreen());
        TestHost.Run(host, "press Canvas/config/Options/Satellites/YesInactive", "press Canvas/config/Options/Trajectories/HighInactive",
            "press Canvas/config/Options/Stars/NoInactive", "press Canvas/config/Options/Clouds/NoInactive",
            "press Canvas/config/Options/Galaxies/NoInactive");
        string screen = host.ShowScreen();
        foreach (string on in new[] { "Satellites/YesActive", "Trajectories/HighActive", "Stars/NoActive", "Clouds/NoActive", "Galaxies/NoActive" })
            Assert.Contains(on, screen);
        // Presses on the screen change only its display; the globals keep their old values until
        // Apply.
        Assert.False(Globals.config_satellites);
        TestHost.Run(host, "press Canvas/config/Cancel");
        Assert.True(Shown("Canvas/mainMenu") && !Shown("Canvas/config"));
        TestHost.Run(host, "press Canvas/mainMenu/Settings");
        // After Cancel, reopening the screen shows the old choices again.
        Assert.Contains("Satellites/NoActive", host.ShowScreen());
        TestHost.Run(host, "press Canvas/config/Options/Satellites/YesInactive", "press Canvas/config/Options/Trajectories/LowInactive",
            "press Canvas/config/Options/Galaxies/NoInactive", "press Canvas/config/Apply");
        Assert.True(Globals.config_satellites && !Globals.config_galaxies && Globals.config_stars);
        Assert.Equal(ConfigDetail.Low, Globals.config_trajectory);
        // Satellites are switched on but not created until the next boot: none now, six after the
        // restart below.
        Assert.Equal(0, Universe.spaceshipList.nSpaceships);

        // A second boot on the same folder reads back the applied settings.
        host = TestHost.Boot(data);
        Assert.True(Globals.config_satellites && !Globals.config_galaxies && Globals.config_clouds);
        Assert.Equal(ConfigDetail.Low, Globals.config_trajectory);
        Assert.Equal(6, Universe.spaceshipList.nSpaceships);
        TestHost.Run(host, "press Canvas/mainMenu/Settings");
        Assert.Contains("Trajectories/LowActive", host.ShowScreen());
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Fact]
    public void MusicSwitchesTheCamerasAndIsKeptForTheNextStart()
    {
        Host host = TestHost.Boot();
        string data = Application.persistentDataPath;
        // The menu music is the AudioSource on the menu camera.
        AudioSource menuMusic = Universe.mainMenuCamera.GetComponent<AudioSource>();
        Assert.True(menuMusic.isPlaying);
        // The MusicOn button is the one shown while music plays; pressing it stops the music and
        // swaps in MusicOff.
        TestHost.Run(host, "press Canvas/mainMenu/MusicButton/MusicOn");
        Assert.False(menuMusic.isPlaying);
        Assert.Contains("MusicOff: Music: off", host.ShowScreen());
        host = TestHost.Boot(data);
        Assert.Contains("MusicOff: Music: off", host.ShowScreen());
        // After the restart only the off button is shown, so the choice was saved.
        Assert.DoesNotContain("MusicOn", host.ShowScreen());
        TestHost.Run(host, "press Canvas/mainMenu/Start", "press Canvas/modeSelection/Campaign");
        // The saved off state also holds for the main camera's own music when a campaign starts.
        Assert.False(Universe.mainCamera.GetComponent<AudioSource>().isPlaying);
        TestHost.Run(host, "key Escape", "press Canvas/mainMenu/MusicButton/MusicOff");
        Assert.True(Universe.mainMenuCamera.GetComponent<AudioSource>().isPlaying);
        Assert.Contains("MusicOn: Music: on", host.ShowScreen());
    }

    [Fact]
    public void AScreenshotIsStoredAndItsMessageFades()
    {
        Host host = TestHost.MainScreen();
        TestHost.Run(host, "press Canvas/main/Screenshot", "wait 1");
        // Exactly one png with the Screenshot_ prefix is written into the data folder.
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "Screenshot_*.png"));
        Assert.Contains("FadingMessage/Message: Screenshot stored: " + Application.persistentDataPath, host.ShowScreen());
        Text message = Host.Find("Canvas/main/FadingMessage/Message").GetComponent<Text>();
        TestHost.Run(host, "wait 1.5s");   // it fades out from 1 s to 2 s
        // Halfway through the fade the alpha must lie strictly between full and none.
        Assert.InRange(message.color.a, 0.05f, 0.95f);
        TestHost.Run(host, "wait 1s");
        // After the fade ends the message object is no longer on screen at all.
        Assert.DoesNotContain("FadingMessage", host.ShowScreen());
    }

    [Fact]
    public void AnArmedAdHidesTheCanvasAndStopsTimeUntilItEnds()
    {
        Host host = TestHost.MainScreen();
        // Ads are armed only after enough triggers, so the loop keeps triggering up to 200 times;
        // the cap makes the test fail instead of looping forever.
        for (int i = 0; i < 200 && !Globals.adsEnabled; i++) Universe.timeManager.triggerAd();
        Assert.True(Globals.adsEnabled);
        // The date is taken before the ad so that a frozen clock can be seen.
        System.DateTime date = Globals.date;
        Universe.timeManager.triggerAd();
        Assert.True(Globals.showingAd);
        Assert.False(InterfaceManager.canvas.activeSelf);
        TestHost.Run(host, "wait 1");
        // One second into the ad the simulated date has not moved, although the canvas is visible
        // again.
        Assert.Equal(date, Globals.date);
        Assert.True(InterfaceManager.canvas.activeSelf);
        TestHost.Run(host, "wait 2");
        // By three seconds the ad is over and both ad flags are cleared, and time runs again.
        Assert.False(Globals.showingAd || Globals.adsEnabled);
        Assert.True(Globals.date > date);
    }

    [Fact]
    public void CreditsScrollFpsAndVersionShow()
    {
        Host host = TestHost.MainScreen();
        // The fps line has two spaces after the colon and one decimal place, for example "Fps:
        // 59.8".
        Assert.Matches(@"DebugInfo:  Fps: \d+\.\d", host.ShowScreen());
        TestHost.Run(host, "key Escape");
        Assert.Contains("Canvas/mainMenu/VersionNumber: " + Application.version, host.ShowScreen());
        TestHost.Run(host, "press Canvas/mainMenu/Credits");
        Transform credits = Host.Find("Canvas/credits/CreditsText").transform;
        float y = credits.localPosition.y;
        TestHost.Run(host, "wait 10");
        // Over ten seconds the credits text moves upward, so its local y grows.
        Assert.True(credits.localPosition.y > y);
    }
}
