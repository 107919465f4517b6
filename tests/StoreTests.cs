// The store without a reachable store, campaign unlocks and their keeping across a restart.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Re-read on every access. After TestHost.Boot builds a fresh universe, it returns that boot's
    /// body (planet 3 of system 0), not an object from an earlier boot.
    /// </summary>
    static SpaceObject Mars => Universe.solarSystems[0].getPlanet(3).planetObjectComponent;

    [Fact]
    public void WithoutAStoreTheStatusOffersARetryAndNothingIsBought()
    {
        Host host = TestHost.Boot();
        // No store is reachable, so pressing Settings shows a connection failure straight away.
        TestHost.Run(host, "press Canvas/mainMenu/Settings");
        Assert.Contains("ConnectionStatus/Text: Connection Failure", host.ShowScreen());
        Assert.Contains("ConnectionStatus/AuxText: Couldn't connect to server | Press to retry", host.ShowScreen());
        // Right after a retry starts, the status button is not interactable, so a second retry
        // can't begin. A second later the attempt has failed again.
        Universe.universeManager.tryReconnect();
        Assert.False(Host.Find("IAP_Manager/StoreCanvas/Status/ConnectionStatus").GetComponent<Button>().interactable);
        TestHost.Run(host, "wait 1");
        // Empty output means the press was accepted, since a refused press prints "can't be
        // pressed". The retry still ends in failure.
        Assert.Equal("", TestHost.Run(host, "press IAP_Manager/StoreCanvas/Status/ConnectionStatus", "wait 1"));
        Assert.Contains("ConnectionStatus/Text: Connection Failure", host.ShowScreen());
        // Without a connection the buy button refuses presses, nothing is bought, and the button
        // is not shown at all.
        Assert.Contains("can't be pressed", TestHost.Run(host, "press IAP_Manager/StoreCanvas/Buy/BuyFullVersion", "wait 2"));
        Assert.False(IAP_Manager.purchasedFullVersion || IAP_Manager.connected);
        Assert.DoesNotContain("BuyFullVersion", host.ShowScreen());
        Assert.Empty(PlayerLoop.exceptions);
    }

    [Theory]
    [InlineData(0, 3, "UnlockPlanet: Unlock planet")]
    [InlineData(1, -1, "UnlockStarSystem: Unlock star system")]
    public void TheUnlockButtonOfANearLockedBodyUnlocksItForTheNextStart(int system, int planet, string button)
    {
        Host host = TestHost.MainScreen();
        string data = Application.persistentDataPath;
        // A planet index below zero selects the whole system through its barycenter, as in the
        // second data row.
        SpaceObject body = planet < 0 ? Universe.solarSystems[system].barycenter : Universe.solarSystems[system].getPlanet(planet).planetObjectComponent;
        Universe.spaceCameraComponent.setNewTarget(body.gameObject);
        TestHost.Run(host, "wait 5");
        Assert.Contains(button, host.ShowScreen());
        TestHost.Run(host, "press IAP_Manager/StoreCanvas/Unlock/" + button.Split(':')[0]);
        // The press doesn't unlock the body in the running session; the unlock only takes effect
        // at the next start.
        Assert.False(body.unlockedObject);
        // Restarting on the same data path keeps the saved PlayerPrefs while statics and scene are
        // rebuilt. That is why the next line looks the body up again.
        TestHost.MainScreen(true, data);
        Assert.True((planet < 0 ? Universe.solarSystems[system].barycenter : Universe.solarSystems[system].getPlanet(planet).planetObjectComponent).unlockedObject);
    }

    [Fact]
    public void EveryStarSystemOfferedForUnlockKeepsItsUnlockAfterARestart()
    {
        TestHost.Boot();
        string data = Application.persistentDataPath;
        // System indices 1 to nSolarSystems - 1, skipping system 0. With 5 systems this gives 1,
        // 2, 3, 4.
        int[] systems = Enumerable.Range(1, Universe.nSolarSystems - 1).ToArray();
        foreach (int i in systems)
        {
            Assert.True(IAP_Manager.isUnlockable(i, -1), Universe.solarSystems[i].name);
            IAP_Manager.unlockObject(i, -1);
        }
        TestHost.Boot(data);
        Assert.All(systems, i => Assert.True(Universe.solarSystems[i].barycenter.unlockedObject, Universe.solarSystems[i].name));
    }

    [Fact]
    public void AShipReachingALockedBodyUnlocksItOnlyInCampaignMode()
    {
        Host host = TestHost.MainScreen(false);
        string data = Application.persistentDataPath;
        // Outside campaign mode the call changes nothing and raises no message.
        IAP_Manager.unlockObject(Mars);
        Assert.False(Mars.unlockedObject || Globals.newMessage);
        TestHost.Run(host, "key Escape", "press Canvas/mainMenu/Start", "press Canvas/modeSelection/Campaign");
        IAP_Manager.unlockObject(Mars);
        TestHost.Run(host, "wait 2");
        Assert.True(Mars.unlockedObject);
        // In campaign mode the same call unlocks at once and shows a fading message.
        Assert.Contains("FadingMessage/Message: Mars unlocked", host.ShowScreen());
        TestHost.Boot(data);
        Assert.True(Mars.unlockedObject);
    }
}
