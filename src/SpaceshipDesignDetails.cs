/*
 * Rebuilds a planned-trajectory summary every frame from the static values in
 * SpaceshipDesignScreen. The left column lists each leg (lift off, orbit entry or escape, transit,
 * capture, optional landing) with its delta-v, time and fuel. The right column gives totals and
 * masses. Start takes the three Text components from children 0, 1 and 2, so the children must be
 * ordered title, left, right. Which legs appear depends on comparing origin and destination
 * indices. Legs that are left out are replaced by the same number of blank lines, so the column
 * keeps its height.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignDetails : MonoBehaviour {

  private Text textTitle;
  private Text textLeftColumn;
  private Text textRightColumn;

	void Start () {
    this.textTitle       = this.gameObject.transform.GetChild (0).GetComponent<Text> ();
    this.textLeftColumn  = this.gameObject.transform.GetChild (1).GetComponent<Text> ();
    this.textRightColumn = this.gameObject.transform.GetChild (2).GetComponent<Text> ();
	}
	
	void Update () {
    // Update texts
    this.textTitle.text = "***** Planned Trajectory *****";
    // Times are cast to long before formatting, so any fractional part is dropped.
    this.textLeftColumn.text =
           "Lift Off:" +
           "\n  Delta-v: "   + Utils.speedToString(SpaceshipDesignScreen.minLiftOffDeltaV) +
           "\n  Time: "      + Utils.timeToString((long)SpaceshipDesignScreen.liftOffTime) +
           "\n  Fuel: "      + Utils.massToString(SpaceshipDesignScreen.liftOffFuelMass);
    // Orbit-entry wording is used when system and planet match and either side has no satellite
    // (index below zero) or both satellite indices are equal. For example, origin Earth (-1) to
    // destination Moon (0) takes this branch.
    if ((SpaceshipDesignScreen.originSolarSystemIndex == SpaceshipDesignScreen.destinationSolarSystemIndex) &&
        (SpaceshipDesignScreen.originPlanetIndex == SpaceshipDesignScreen.destinationPlanetIndex) &&
        ((SpaceshipDesignScreen.originSatelliteIndex < 0) ||
         (SpaceshipDesignScreen.destinationSatelliteIndex < 0) ||
         (SpaceshipDesignScreen.originSatelliteIndex == SpaceshipDesignScreen.destinationSatelliteIndex)))
    {
      this.textLeftColumn.text +=
          "\nEnter " + SpaceshipDesignScreen.originName + " orbit :" +
          "\n  Delta-v: " + Utils.speedToString(SpaceshipDesignScreen.minLaunchDeltaV) +
          "\n  Time: "    + Utils.timeToString((long)SpaceshipDesignScreen.launchTime) +
          "\n  Fuel: "    + Utils.massToString(SpaceshipDesignScreen.launchFuelMass);
    }
    else {
      // Other cases take this branch: another system or planet, or two different satellites of one
      // planet. There the leg is labelled as an escape.
      this.textLeftColumn.text +=
          "\n" + SpaceshipDesignScreen.originName + " escape orbit :" +
          "\n  Delta-v: " + Utils.speedToString(SpaceshipDesignScreen.minLaunchDeltaV) +
          "\n  Time: "    + Utils.timeToString((long)SpaceshipDesignScreen.launchTime) +
          "\n  Fuel: "    + Utils.massToString(SpaceshipDesignScreen.launchFuelMass);
    }
    // The transit, capture and landing legs are built only when at least one index differs. A trip
    // to the same place falls to the final else branch.
    if ((SpaceshipDesignScreen.originSolarSystemIndex != SpaceshipDesignScreen.destinationSolarSystemIndex) ||
        (SpaceshipDesignScreen.originPlanetIndex != SpaceshipDesignScreen.destinationPlanetIndex) ||
        (SpaceshipDesignScreen.originSatelliteIndex != SpaceshipDesignScreen.destinationSatelliteIndex))
    {
      string destinationName;
      // A negative satellite index means the destination is the planet itself, so the planet's
      // name is used.
      if (SpaceshipDesignScreen.destinationSatelliteIndex < 0) {
        destinationName = SpaceshipDesignScreen.destinationPlanetName;
      }
      else {
        destinationName = SpaceshipDesignScreen.destinationSatelliteName;
      }
      // For a trip between a planet and one of its own satellites, in either direction, the
      // transit is labelled as going to L1. Earth (-1) to Moon (0) lands here.
      if (SpaceshipDesignScreen.originSolarSystemIndex == SpaceshipDesignScreen.destinationSolarSystemIndex &&
          SpaceshipDesignScreen.originPlanetIndex == SpaceshipDesignScreen.destinationPlanetIndex &&
          SpaceshipDesignScreen.originSatelliteIndex != SpaceshipDesignScreen.destinationSatelliteIndex &&
          (SpaceshipDesignScreen.originSatelliteIndex < 0 ||
           SpaceshipDesignScreen.destinationSatelliteIndex < 0))
      {
        this.textLeftColumn.text +=
            "\nTransit to L1 :" +
            "\n  Delta-v: " + Utils.speedToString(SpaceshipDesignScreen.finalTransitDeltaV) +
            "\n  Time: "    + Utils.timeToString((long)SpaceshipDesignScreen.transitTime) +
            "\n  Fuel: "    + Utils.massToString(SpaceshipDesignScreen.transitFuelMass);
      }
      else {
        string destinationParentName;
        // Here the label names the destination star system if the systems differ. It names the
        // satellite when the trip is between two satellites of one planet, and the planet
        // otherwise. These names come from SpaceshipDesign, not SpaceshipDesignScreen.
        if (SpaceshipDesignScreen.destinationSolarSystemIndex != SpaceshipDesignScreen.originSolarSystemIndex) {
          destinationParentName = SpaceshipDesign.destinationSolarSystemName;
        }
        else if (SpaceshipDesignScreen.destinationSatelliteIndex >= 0 &&
                 SpaceshipDesignScreen.destinationPlanetIndex == SpaceshipDesignScreen.originPlanetIndex)
        {
          destinationParentName = SpaceshipDesign.destinationSatelliteName;
        }
        else {
          destinationParentName = SpaceshipDesign.destinationPlanetName;
        }
        this.textLeftColumn.text +=
           "\nTransit to " + destinationParentName + " :" +
           "\n  Delta-v: " + Utils.speedToString(SpaceshipDesignScreen.finalTransitDeltaV) +
           "\n  Time: "    + Utils.timeToString((long)SpaceshipDesignScreen.transitTime) +
           "\n  Fuel: "    + Utils.massToString(SpaceshipDesignScreen.transitFuelMass);
      }
      this.textLeftColumn.text +=
            "\n" + destinationName + " Capture orbit:" +
            "\n  Delta-v: " + Utils.speedToString(SpaceshipDesignScreen.finalCaptureDeltaV) +
            "\n  Time: "    + Utils.timeToString((long)SpaceshipDesignScreen.captureTime) +
            "\n  Fuel: "    + Utils.massToString(SpaceshipDesignScreen.captureFuelMass);
      // The landing block is shown only for MissionType.Landing. Otherwise four blank lines
      // replace its four lines.
      if (SpaceshipDesignScreen.mission == MissionType.Landing) {
        this.textLeftColumn.text +=
            "\nLanding at " + destinationName + ":" +
            "\n  Delta-v: " + Utils.speedToString(SpaceshipDesignScreen.minLandingDeltaV) +
            "\n  Time: "    + Utils.timeToString((long)SpaceshipDesignScreen.landingTime) +
            "\n  Fuel: "    + Utils.massToString(SpaceshipDesignScreen.landingFuelMass);
      }
      else {
        this.textLeftColumn.text +=
            "\n\n\n\n";
      }
    }
    else {
      // Twelve blank lines replace the transit, capture and landing blocks of four lines each.
      this.textLeftColumn.text +=
            "\n\n\n\n\n\n\n\n\n\n\n\n";
    }
    // All five fuel masses are summed on every branch, so legs the left column leaves out still
    // count toward the total.
    double totalFuelMass = SpaceshipDesignScreen.liftOffFuelMass +
                           SpaceshipDesignScreen.launchFuelMass +
                           SpaceshipDesignScreen.transitFuelMass +
                           SpaceshipDesignScreen.captureFuelMass +
                           SpaceshipDesignScreen.landingFuelMass;
    // The total delta-v adds up the legs as the left column shows them.
    this.textRightColumn.text =
        "Total:" +
        "\n  Delta-v: " + Utils.speedToString(SpaceshipDesignScreen.minLiftOffDeltaV +
                                              SpaceshipDesignScreen.minLaunchDeltaV +
                                              SpaceshipDesignScreen.finalTransitDeltaV +
                                              SpaceshipDesignScreen.finalCaptureDeltaV +
                                              SpaceshipDesignScreen.minLandingDeltaV) +
        "\n  Time: "      + Utils.timeToString((long)(SpaceshipDesignScreen.liftOffTime +
                                                      SpaceshipDesignScreen.launchTime +
                                                      SpaceshipDesignScreen.transitTime +
                                                      SpaceshipDesignScreen.captureTime +
                                                      SpaceshipDesignScreen.landingTime)) +
        "\n  Fuel: "      + Utils.massToString(totalFuelMass) +
        "\n  Rocket mass: "    + Utils.massToString(SpaceshipDesignScreen.launcherPhase1Mass +
                                                    SpaceshipDesignScreen.launcherPhase2Mass) +
        "\n  Spacecraft mass: "+ Utils.massToString(SpaceshipDesignScreen.emptyMass) +
        "\n  Payload: "        + Utils.massToString(SpaceshipDesignScreen.payload) +
        "\n  Total mass: "     + Utils.massToString(totalFuelMass +
                                                    SpaceshipDesignScreen.launcherPhase1Mass +
                                                    SpaceshipDesignScreen.launcherPhase2Mass +
                                                    SpaceshipDesignScreen.emptyMass +
                                                    SpaceshipDesignScreen.payload);
    // Twelve blank lines follow the eight-line totals block. Changing this count changes the right
    // column's text height.
    this.textRightColumn.text += "\n\n\n\n\n\n\n\n\n\n\n\n";
	}
}
