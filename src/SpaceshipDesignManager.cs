/*
 * Keeps the spaceship design screen's text panel in step with the static values on
 * SpaceshipDesignScreen. Start finds the text and slider components by fixed child positions and
 * writes placeholder text. Update then compares each cached field with the screen's current value
 * every frame and rebuilds a line only when the value differs; the propulsion and fuel names are
 * the exception and are rewritten every frame. Purchase state chooses between a full readout and a
 * reduced preview. Warnings raised along the way are combined at the end into
 * Globals.launchDisabled.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public class SpaceshipDesignManager : MonoBehaviour
{
    /// <summary>
    /// Parent of every design text line; Start reads its children by index.
    /// </summary>
    GameObject spaceshipDesignTexts;

    //Text Objects for the Spaceship Design Screen
    Text textSpaceshipEmptyMass;
    Text textSpacecraftPropulsionMethodName;
    Text textSpaceshipFuelName;
    Text textSpaceshipSpecificImpulse;
    Text textSpaceshipDeltaV;
    Text textSpaceshipTravelTime;
    Text textLaunchDate;
    Text textDeltaVRequiredForLaunch;
    Text textFuelRequiredForLaunch;
    Text textTotalMass;

    /// <summary>
    /// The altitude and inclination entries are held as whole objects so Update can hide each text
    /// together with the slider nested under it.
    /// </summary>
    GameObject textAltitudeObject;
    Text textAltitude;
    Slider altitudeSliderObject;

    GameObject textInclinationObject;
    Text textInclination;
    Slider inclinationSliderObject;

    GameObject spaceshipDesignButtons;

    //Variables to keep track of changes in the Spaceship Design Screen
    double specificImpulse, emptyMass, deltaV, travelTime, spaceshipFuelMass;
    DateTime launchDate;
    /// <summary>
    /// Copies of the values the panel last showed. Update compares them with SpaceshipDesignScreen
    /// each frame, and storing -1 or DateTime.MinValue in them makes the next comparison fail for
    /// any other screen value, so that line is rebuilt.
    /// </summary>
    double deltaVRequiredForLaunch, fuelRequiredForLaunch, totalMass;
    

    void Start()
    {
        // Child positions are fixed: child 2 of this object holds the text lines in order 0 to 11,
        // and child 3 holds the buttons. Moving a child in the hierarchy makes a field point at
        // the wrong Text.
        spaceshipDesignTexts = transform.gameObject.transform.GetChild(2).gameObject;
        emptyMass = 78000;
        textSpaceshipEmptyMass = spaceshipDesignTexts.transform.GetChild(0).GetComponent<Text>();
        textSpaceshipEmptyMass.text = "Empty mass: " + Utils.massToString(emptyMass);

        textSpacecraftPropulsionMethodName = spaceshipDesignTexts.transform.GetChild(1).GetComponent<Text>();
        textSpacecraftPropulsionMethodName.text = "Propulsion: Liquid-Fuel Rocket";

        textSpaceshipFuelName = spaceshipDesignTexts.transform.GetChild(2).GetComponent<Text>();
        textSpaceshipFuelName.text = "Fuel: Liquid Oxygen/Hydrogen";

        specificImpulse = 455;
        textSpaceshipSpecificImpulse = spaceshipDesignTexts.transform.GetChild(3).GetComponent<Text>();
        textSpaceshipSpecificImpulse.text = string.Format("Specific Impulse: {0:f0} s", specificImpulse);

        // The cached delta-v starts at 1, so the first Update rewrites the delta-v line, or blanks
        // it for a launch, whenever the screen's value is anything other than 1.
        deltaV = 1;
        textSpaceshipDeltaV = spaceshipDesignTexts.transform.GetChild(4).GetComponent<Text>();
        textSpaceshipDeltaV.text = "Delta-v: " + Utils.speedToString(1000.0*deltaV);

        travelTime = 0;
        spaceshipFuelMass = 0;
        textSpaceshipTravelTime = spaceshipDesignTexts.transform.GetChild(5).GetComponent<Text>();
        textSpaceshipTravelTime.text = "Travel time: Unknown";

        // Tick 0 is DateTime.MinValue, so the first Update rebuilds the launch date unless the
        // screen's lift-off date is also the minimum.
        launchDate = new DateTime(0);
        textLaunchDate = spaceshipDesignTexts.transform.GetChild(6).GetComponent<Text>();
        textLaunchDate.text = "Launch Date: Unknown";

        textDeltaVRequiredForLaunch = spaceshipDesignTexts.transform.GetChild(7).GetComponent<Text>();
        deltaVRequiredForLaunch = 0;
        textDeltaVRequiredForLaunch.text = "Delta-v required for launch: Unknown";

        textFuelRequiredForLaunch = spaceshipDesignTexts.transform.GetChild(8).GetComponent<Text>();
        fuelRequiredForLaunch = 0;
        textFuelRequiredForLaunch.text = "Fuel required for launch: Unknown";

        textTotalMass = spaceshipDesignTexts.transform.GetChild(9).GetComponent<Text>();
        totalMass = 0;
        textTotalMass.text = "Total Mass: Unknown";

        textInclinationObject = spaceshipDesignTexts.transform.GetChild(10).gameObject;
        textInclination = textInclinationObject.GetComponent<Text>();
        // The slider is nested under the text object; Update resets it to 0 whenever the entry is
        // hidden.
        inclinationSliderObject = textInclinationObject.GetComponentInChildren<Slider>();
        textInclination.text = "Inclination:\n Unknown";

        textAltitudeObject = spaceshipDesignTexts.transform.GetChild(11).gameObject;
        textAltitude = textAltitudeObject.GetComponent<Text>();
        altitudeSliderObject = textAltitudeObject.GetComponentInChildren<Slider>();
        textAltitude.text = "Altitude:\n Unknown";

        spaceshipDesignButtons = transform.gameObject.transform.GetChild(3).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        bool fuelMassWarning = false;
        bool changedTravelTimeWarning = false, busyLaunchDateWarning = false;

        // Looks up the destination object from its solar-system, planet and satellite indexes.
        // Together with the spaceship check below, this decides between the full readout and the
        // locked preview.
        bool destinationPlanetUnlocked = Universe.solarSystems[SpaceshipDesignScreen.destinationSolarSystemIndex].getObject(SpaceshipDesignScreen.destinationPlanetIndex, SpaceshipDesignScreen.destinationSatelliteIndex).isPurchased();
        // The model type is cast to an index into the unlocked-spaceship array; owning the full
        // version unlocks every model.
        bool spaceshipIsPurchased = IAP_Manager.unlockedSpaceship[(int)SpaceshipDesignScreen.spaceshipModelType] || IAP_Manager.purchasedFullVersion;
        
        //Check for each change in the spaceship design and update the corresponding text
        if (emptyMass != SpaceshipDesignScreen.emptyMass)
        {
            emptyMass = SpaceshipDesignScreen.emptyMass;
            textSpaceshipEmptyMass.text = "Empty mass: " + Utils.massToString(emptyMass);
        }

        // The names have no cached copy, so these two lines are rewritten on every frame.
        textSpacecraftPropulsionMethodName.text = "Propulsion: " + SpaceshipDesignScreen.spacecraftPropulsionMethodName;
        textSpaceshipFuelName.text = "Fuel: " + SpaceshipDesignScreen.spacecraftPropulsionFuelName;

        if (specificImpulse != SpaceshipDesignScreen.spacecraftSpecificImpulse)
        {
            specificImpulse = SpaceshipDesignScreen.spacecraftSpecificImpulse;
            textSpaceshipSpecificImpulse.text = "Specific Impulse: " + Utils.specificImpulseToString(specificImpulse);
        }

        if (deltaV != SpaceshipDesignScreen.deltaV)
        {
            deltaV = SpaceshipDesignScreen.deltaV;
            // A delta-v of 0 blanks the line. Any other value is labelled Delta-v within one solar
            // system and Max Speed between systems.
            if(deltaV == 0)
            {
                //Remove if it is a launch mission
                textSpaceshipDeltaV.text = "";
            }
            else
            {
                if(SpaceshipDesignScreen.destinationSolarSystemIndex == SpaceshipDesignScreen.originSolarSystemIndex)
                {
                    textSpaceshipDeltaV.text = "Delta-v: " + Utils.speedToString(deltaV);
                }
                else
                {
                    textSpaceshipDeltaV.text = "Max Speed: " + Utils.speedToString(deltaV);
                }
            }
        }

        //Calculate Travel Time and convert it into a string
        if(destinationPlanetUnlocked && spaceshipIsPurchased)
        {
            // A warp ship whose origin and destination share a solar system blanks every line and
            // raises the travel-time warning, which disables launch. It also stores sentinels so
            // that each line is rebuilt once a different design is chosen.
            if(SpaceshipDesignScreen.spaceshipModelType == SpaceshipModelType.WarpShip &&
                SpaceshipDesignScreen.destinationSolarSystemIndex == SpaceshipDesignScreen.originSolarSystemIndex)
            {
                textSpaceshipTravelTime.text = "";
                textLaunchDate.text = "This spaceship is only intended for interstellar travel";
                textDeltaVRequiredForLaunch.text = "";
                textFuelRequiredForLaunch.text = "";
                textTotalMass.text = "";
                textSpaceshipDeltaV.text = "";
                changedTravelTimeWarning = true;
                deltaV = -1;
                deltaVRequiredForLaunch = -1;
                fuelRequiredForLaunch = -1;
                totalMass = -1;
                travelTime = -1;
                launchDate = DateTime.MinValue;
            }
            else
            {
                // Flags arrival past the last representable date. Both sides are scaled by
                // Constants.ticksToS, so the lift-off ticks plus the travel time are compared with
                // DateTime.MaxValue in the same units. The warning reddens the travel-time text
                // and disables launch.
                if (SpaceshipDesignScreen.liftOffDate.Ticks*Constants.ticksToS + SpaceshipDesignScreen.travelTime > DateTime.MaxValue.Ticks * Constants.ticksToS)
                {
                    changedTravelTimeWarning = true;
                }

                // fuelChanged must be taken before spaceshipFuelMass is overwritten on the next
                // line. Otherwise it would always be false, and a change in fuel alone would not
                // rebuild the travel-time line.
                bool fuelChanged = spaceshipFuelMass != (SpaceshipDesignScreen.transitFuelMass + SpaceshipDesignScreen.captureFuelMass + SpaceshipDesignScreen.landingFuelMass);
                spaceshipFuelMass = SpaceshipDesignScreen.transitFuelMass + SpaceshipDesignScreen.captureFuelMass +
                    SpaceshipDesignScreen.landingFuelMass;

                // A total fuel mass above 1.01e9 raises the fuel warning, which reddens the fuel
                // part of the line and disables launch.
                if (spaceshipFuelMass > 1.01e9)
                {
                    fuelMassWarning = true;
                }

                // Travel time and fuel share this one Text, so a change in either rebuilds the
                // whole line.
                if (travelTime != SpaceshipDesignScreen.travelTime || fuelChanged)
                {
                    travelTime = SpaceshipDesignScreen.travelTime;
                    if (changedTravelTimeWarning)
                    {
                        textSpaceshipTravelTime.text = "<color=red>Travel time: " + Utils.timeToString((long)travelTime) + "</color>";
                    }
                    else
                    {
                        textSpaceshipTravelTime.text = "Travel time: " + Utils.timeToString((long)travelTime);
                    }

                    // The separator is red only when both halves are red. With only the
                    // travel-time warning, the result is a red travel time, a plain ", " and plain
                    // fuel text.
                    if (changedTravelTimeWarning && fuelMassWarning)
                    {
                        textSpaceshipTravelTime.text += "<color=red>, </color>";
                    }
                    else
                    {
                        textSpaceshipTravelTime.text += ", ";
                    }

                    if (fuelMassWarning)
                    {
                        textSpaceshipTravelTime.text += "<color=red>Fuel required: " + Utils.massToString(spaceshipFuelMass) + "</color>";
                    }
                    else
                    {
                        textSpaceshipTravelTime.text += "Fuel required: " + Utils.massToString(spaceshipFuelMass);
                    }
                }


                //Check if the Spaceship is busy at that launch date (There are other spaceship flying during that time and this one)
                if (Universe.spaceshipList.busyLaunchDate(SpaceshipDesignScreen.liftOffDate))
                {
                    busyLaunchDateWarning = true;
                }

                //Launch date
                if (launchDate != SpaceshipDesignScreen.liftOffDate)
                {
                    launchDate = SpaceshipDesignScreen.liftOffDate;
                    // The tick gap between now and lift-off is divided by
                    // Constants.secondsToTicks. Long division truncates, so any gap smaller than
                    // that divisor gives 0, and the line shows (NOW) whatever the busy flag says.
                    long timeBeforeLaunch = launchDate.Ticks - Globals.date.Ticks;
                    timeBeforeLaunch = timeBeforeLaunch / Constants.secondsToTicks;

                    if (timeBeforeLaunch == 0)
                    {
                        textLaunchDate.text = "Launch date: " + launchDate.ToString("R") + " (NOW)";
                    }
                    else
                    {
                        // The busy check above runs every frame and always feeds the launch lock.
                        // The red label, however, only appears when this block runs because the
                        // lift-off date changed.
                        if (busyLaunchDateWarning)
                        {
                            textLaunchDate.text = "<color=red>Launch date: " + launchDate.ToString("R") +
                            " (Busy launch date)</color>";
                        }
                        else
                        {

                            textLaunchDate.text = "Launch date: " + launchDate.ToString("R") + " (in " +
                                Utils.timeToString(timeBeforeLaunch) + ")";
                        }
                    }
                }

                //Delta-v for launch
                if (deltaVRequiredForLaunch != (SpaceshipDesignScreen.minLiftOffDeltaV + SpaceshipDesignScreen.minLaunchDeltaV))
                {
                    // The figure shown is the lift-off delta-v plus the launch delta-v, and it is
                    // cached as that sum.
                    deltaVRequiredForLaunch = (SpaceshipDesignScreen.minLiftOffDeltaV + SpaceshipDesignScreen.minLaunchDeltaV);
                    textDeltaVRequiredForLaunch.text = "Delta-v required for launch: " + Utils.speedToString(deltaVRequiredForLaunch);
                }

                //Fuel required for launch
                if (fuelRequiredForLaunch != SpaceshipDesignScreen.launcherFuelMass)
                {
                    fuelRequiredForLaunch = SpaceshipDesignScreen.launcherFuelMass;
                    textFuelRequiredForLaunch.text = "Fuel required for launch: " + Utils.massToString(fuelRequiredForLaunch);
                }

                if (totalMass != SpaceshipDesignScreen.totalMass)
                {
                    totalMass = SpaceshipDesignScreen.totalMass;
                    textTotalMass.text = "Total Mass: " + Utils.massToString(totalMass);
                }
            }
        }
        else
        {
            // In the locked branch launch is always disabled, because the busy flag is set
            // unconditionally before anything else.
            busyLaunchDateWarning = true;
            // This is the same warp-ship case as in the purchased branch and is handled the same
            // way.
            if (SpaceshipDesignScreen.spaceshipModelType == SpaceshipModelType.WarpShip &&
                SpaceshipDesignScreen.destinationSolarSystemIndex == SpaceshipDesignScreen.originSolarSystemIndex)
            {
                textSpaceshipTravelTime.text = "";
                textLaunchDate.text = "This spaceship is only intended for interstellar travel";
                textDeltaVRequiredForLaunch.text = "";
                textFuelRequiredForLaunch.text = "";
                textTotalMass.text = "";
                textSpaceshipDeltaV.text = "";
                changedTravelTimeWarning = true;
                deltaV = -1;
                deltaVRequiredForLaunch = -1;
                fuelRequiredForLaunch = -1;
                totalMass = -1;
                travelTime = -1;
                launchDate = DateTime.MinValue;
            }
            else
            {
                // A locked destination in the same solar system still previews the travel time and
                // transit date for models whose enum value is below STS_Fuel. Every other locked
                // case blanks those lines.
                if (SpaceshipDesignScreen.originSolarSystemIndex == SpaceshipDesignScreen.destinationSolarSystemIndex &&
                    (int)SpaceshipDesignScreen.spaceshipModelType < (int)SpaceshipModelType.STS_Fuel)
                {
                    if (SpaceshipDesignScreen.liftOffDate.Ticks * Constants.ticksToS + SpaceshipDesignScreen.travelTime >
                        DateTime.MaxValue.Ticks * Constants.ticksToS)
                    {
                        changedTravelTimeWarning = true;
                    }

                    // Only the travel time is written here, and spaceshipFuelMass is reset to 0
                    // further down. While the fuel sum is non-zero, this condition therefore stays
                    // true on later frames as well.
                    if (travelTime != SpaceshipDesignScreen.travelTime || spaceshipFuelMass != (SpaceshipDesignScreen.transitFuelMass + SpaceshipDesignScreen.captureFuelMass + SpaceshipDesignScreen.landingFuelMass))
                    {
                        travelTime = SpaceshipDesignScreen.travelTime;
                        if (changedTravelTimeWarning)
                        {
                            textSpaceshipTravelTime.text = "<color=red>Travel time: " + Utils.timeToString((long)travelTime) + "</color>";
                        }
                        else
                        {
                            textSpaceshipTravelTime.text = "Travel time: " + Utils.timeToString((long)travelTime);
                        }
                    }

                    // Shows transitDate and counts down to it.
                    long timeBeforeLaunch = SpaceshipDesignScreen.transitDate.Ticks - Globals.date.Ticks;
                    // The seconds until the transit date are recomputed and rewritten every frame,
                    // so the countdown keeps moving.
                    timeBeforeLaunch = timeBeforeLaunch / Constants.secondsToTicks;

                    textLaunchDate.text = "Transit date: " + SpaceshipDesignScreen.transitDate.ToString("R") + " (in " +
                        Utils.timeToString(timeBeforeLaunch) + ")";

                    // Forces the delta-v, travel and launch date texts to be rebuilt after this
                    // locked preview.
                    deltaV = -1;
                    travelTime = -1;
                    launchDate = DateTime.MinValue;
                }
                else
                {
                    textSpaceshipTravelTime.text = "";
                    textLaunchDate.text = "";
                    travelTime = 0;
                    launchDate = DateTime.MinValue;
                }

                // Launch figures are blanked and their caches zeroed, so each one reappears once
                // its screen value differs from 0.
                textDeltaVRequiredForLaunch.text = "";
                textFuelRequiredForLaunch.text = "";
                textTotalMass.text = "";
                spaceshipFuelMass = 0;
                deltaVRequiredForLaunch = 0;
                fuelRequiredForLaunch = 0;
                totalMass = 0;
            }
        }

        //Inclination only applies to each satellite and to the current satellite, not the ones
        //acting as destination
        if ((SpaceshipDesignScreen.destinationPlanetIndex == SpaceshipDesignScreen.originPlanetIndex) &&
            (SpaceshipDesignScreen.destinationSolarSystemIndex == SpaceshipDesignScreen.originSolarSystemIndex)
            && (SpaceshipDesignScreen.destinationSatelliteIndex == SpaceshipDesignScreen.originSatelliteIndex))
        {
            // The inclination entry is shown only when origin and destination are the same planet
            // and satellite in the same system. Otherwise the slider is set back to 0 before the
            // entry is hidden.
            textInclinationObject.SetActive(true);
            textInclination.text = "Inclination:\n " + string.Format("{0:f2}°", SpaceshipDesignScreen.orbitInclination);
        }
        else
        {
            inclinationSliderObject.value = 0;
            textInclinationObject.SetActive(false);
        }

        //Altitude only applies to orbit missions
        if (SpaceshipDesignScreen.mission == MissionType.Orbit)
        {
            // As with inclination, a mission other than Orbit zeroes the altitude slider and hides
            // the entry.
            textAltitudeObject.SetActive(true);
            textAltitude.text = "Altitude:\n " + Utils.distanceToString(SpaceshipDesignScreen.orbitAltitude);
        }
        else
        {
            altitudeSliderObject.value = 0;
            textAltitudeObject.SetActive(false);
        }

        // The flag is recomputed from this frame's local warnings, so launch is re-enabled on the
        // first frame that raises none.
        Globals.launchDisabled = changedTravelTimeWarning || busyLaunchDateWarning || fuelMassWarning;
    }
}
