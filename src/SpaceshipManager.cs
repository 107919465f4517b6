/*
 * Connects UI events on the spaceship screens to the shared Universe and Globals state. Start
 * creates the SpaceshipDesign that the design handlers call into, and each design change updates
 * that design and then recalculates travel parameters. Launch buttons pass a model type to the
 * spaceship list, with premium models requiring the full version. The engine and warp methods flip
 * flags in Globals.
 */
using UnityEngine;
using UnityEngine.UI;


public class SpaceshipManager : MonoBehaviour
{
    //Class that handles the spaceship design interface

    SpaceshipDesign spaceshipDesign;

    void Start()
    {
        // The design is stored on Universe rather than in the local field, and every handler below
        // reaches it through Universe.spaceshipDesign.
        Universe.spaceshipDesign = new SpaceshipDesign();
    }

    void Update()
    {
    }

    //Function called when the user changes the destination planet
    public void ChangeDestinationPlanet()
    {
        Universe.spaceshipDesign.changeDestinationPlanet();
        // Destination and spacecraft changes reset delta-v to the default before recalculating, so
        // the new travel parameters are not computed from the delta-v chosen for the previous
        // selection. ChangeMission keeps the current delta-v.
        SpaceshipDesignScreen.deltaV = SpaceshipDesignScreen.defaultDeltaV;
        Universe.spaceshipDesign.calculateTravelParameters();
    }

    //Function called when the user changes the destination satellite
    public void ChangeDestinationSatellite()
    {
        Universe.spaceshipDesign.changeDestinationSatellite();
        SpaceshipDesignScreen.deltaV = SpaceshipDesignScreen.defaultDeltaV;
        Universe.spaceshipDesign.calculateTravelParameters();
    }

    //Function called when the user changes the type of the spacecraft
    public void ChangeSpacecraft()
    {
        Universe.spaceshipDesign.changeSpacecraftType();
        SpaceshipDesignScreen.deltaV = SpaceshipDesignScreen.defaultDeltaV;
        Universe.spaceshipDesign.calculateTravelParameters();
    }

    //Function called when the user changes the type of the mission
    public void ChangeMission()
    {
        Universe.spaceshipDesign.changeMission();
        Universe.spaceshipDesign.calculateTravelParameters();
    }

    //Functions to control the launch button
    public void initSpaceshipDesign()
    {
        Universe.spaceshipDesign.init();
    }

    public void launchSpaceship()
    {
        Universe.spaceshipList.launchSpaceship();
    }

    public void launchFreeFlightShuttle()
    {
        Universe.spaceshipList.launchFreeFlightSpaceship(SpaceshipModelType.STS);
    }

    public void launchFreeFlightFalconHeavy()
    {
        Universe.spaceshipList.launchFreeFlightSpaceship(SpaceshipModelType.FalconHeavy);
    }

    public void launchFreeFlightFerry()
    {
        Universe.spaceshipList.launchFreeFlightSpaceship(SpaceshipModelType.NuclearFerry);
    }

    public void launchFreeFlightLewisIonRocket()
    {
        // Without the full version this model is not launched and Globals.requestSpaceship is set
        // instead. The remaining premium models follow the same pattern.
        if(IAP_Manager.purchasedFullVersion)
        {
            Universe.spaceshipList.launchFreeFlightSpaceship(SpaceshipModelType.LewisIonRocket);
        }
        else
        {
            Globals.requestSpaceship = true;
        }
    }

    public void launchFreeFlightOrion()
    {
        if (IAP_Manager.purchasedFullVersion)
        {
            Universe.spaceshipList.launchFreeFlightSpaceship(SpaceshipModelType.ProjectOrion);
        }
        else
        {
            Globals.requestSpaceship = true;
        }
    }

    public void launchFreeFlightDaedalus()
    {
        if (IAP_Manager.purchasedFullVersion)
        {
            Universe.spaceshipList.launchFreeFlightSpaceship(SpaceshipModelType.ProjectDaedalus);
        }
        else
        {
            Globals.requestSpaceship = true;
        }
    }

    public void launchFreeFlightAntimatter()
    {
        if (IAP_Manager.purchasedFullVersion)
        {
            Universe.spaceshipList.launchFreeFlightSpaceship(SpaceshipModelType.AntimatterRocket);
        }
        else
        {
            Globals.requestSpaceship = true;
        }
    }

    public void launchFreeFlightRamjet()
    {
        if (IAP_Manager.purchasedFullVersion)
        {
            Universe.spaceshipList.launchFreeFlightSpaceship(SpaceshipModelType.BussardRamjet);
        }
        else
        {
            Globals.requestSpaceship = true;
        }
    }

    public void launchFreeFlightWarpship()
    {
        if (IAP_Manager.purchasedFullVersion)
        {
            Universe.spaceshipList.launchFreeFlightSpaceship(SpaceshipModelType.WarpShip);
        }
        else
        {
            Globals.requestSpaceship = true;
        }
    }

    public void ActivateEngine(bool value)
    {
        // While always-on is set, press and release events are ignored, so the engine stays on.
        if (!Globals.engineAlwaysOn)
        {
            Globals.engineOn = value;
        }
    }

    public void SwitchEngineAlwaysOn()
    {
        // Always-on is toggled and engineOn is set to match, so turning always-on off also stops
        // the engine.
        if (Globals.engineAlwaysOn)
        {
            Globals.engineAlwaysOn = false;
            Globals.engineOn = false;
        }
        else
        {
            Globals.engineAlwaysOn = true;
            Globals.engineOn = true;
        }
    }

    public void SwitchWarpEngine()
    {
        // The warp date is refreshed before the state changes.
        Utils.updateWarpDate();

        // Off or stopping moves to starting, and starting or on moves to stopping, so a press
        // during a transition reverses it. Any other state falls back to Warp_Off.
        switch (Globals.warpState)
        {
            case WarpState.Warp_Off:
            case WarpState.Warp_Stopping:
                Globals.warpState = WarpState.Warp_Starting;
                break;

            case WarpState.Warp_Starting:
            case WarpState.Warp_On:
                Globals.warpState = WarpState.Warp_Stopping;
                break;

            default:
                Globals.warpState = WarpState.Warp_Off;
                break;
        }
    }
}
