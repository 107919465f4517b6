// J23: the store without a reachable store, campaign unlocks and their keeping across a restart.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    static SpaceObject Mars => Universe.solarSystems[0].getPlanet(3).planetObjectComponent;

    [Fact]
    public void WithoutAStoreTheStatusOffersARetryAndNothingIsBought()
    {
        Host host = TestHost.Boot();
        TestHost.Run(host, "active Canvas/mainMenu off", "active Canvas/config on", "call ConfigMenu.enterConfigScreen");
        Assert.Contains("ConnectionStatus/Text: Connection Failure", host.ShowScreen());
        Assert.Contains("ConnectionStatus/AuxText: Couldn't connect to server | Press to retry", host.ShowScreen());
        Universe.universeManager.tryReconnect();
        Assert.False(Host.Find("IAP_Manager/StoreCanvas/Status/ConnectionStatus").GetComponent<Button>().interactable);
        TestHost.Run(host, "wait 1");
        Assert.Contains("ConnectionStatus/Text: Connection Failure", host.ShowScreen());
        TestHost.Run(host, "call UniverseManager.BuyFullVersion", "wait 2");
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
        SpaceObject body = planet < 0 ? Universe.solarSystems[system].barycenter : Universe.solarSystems[system].getPlanet(planet).planetObjectComponent;
        Universe.spaceCameraComponent.setNewTarget(body.gameObject);
        TestHost.Run(host, "wait 5");
        Assert.Contains(button, host.ShowScreen());
        TestHost.Run(host, "call UniverseManager.UnlockSelectedContent");
        Assert.False(body.unlockedObject);
        TestHost.MainScreen(true, data);
        Assert.True((planet < 0 ? Universe.solarSystems[system].barycenter : Universe.solarSystems[system].getPlanet(planet).planetObjectComponent).unlockedObject);
    }

    [Fact]
    public void SiriusAndEpsilonEridaniUnlockTheSystemsTheDataGivesThem()
    {
        TestHost.Boot();
        string data = Application.persistentDataPath;
        IAP_Manager.unlockObject(4, -1);
        IAP_Manager.unlockObject(5, -1);
        TestHost.Boot(data);
        Assert.Equal(new[] { false, true, true }, new[] { 3, 4, 5 }.Select(i => Universe.solarSystems[i].barycenter.unlockedObject));
    }

    [Fact]
    public void AShipReachingALockedBodyUnlocksItOnlyInCampaignMode()
    {
        Host host = TestHost.MainScreen(false);
        string data = Application.persistentDataPath;
        IAP_Manager.unlockObject(Mars);
        Assert.False(Mars.unlockedObject || Globals.newMessage);
        TestHost.Run(host, "call UniverseManager.setCampaignMode true");
        IAP_Manager.unlockObject(Mars);
        TestHost.Run(host, "wait 2");
        Assert.True(Mars.unlockedObject);
        Assert.Contains("FadingMessage/Message: Mars unlocked", host.ShowScreen());
        TestHost.Boot(data);
        Assert.True(Mars.unlockedObject);
    }
}
