/*
 * Advances the simulation clock every frame and derives a light-delayed local date from it. Update
 * measures the real elapsed ticks and scales them by time scale, direction and, above a threshold,
 * the Lorentz factor. It clamps the result between minDate and DateTime.MaxValue, then calls
 * calculateLocalTime and refreshes timeMs. Time moves only on the main screen while the camera is
 * still and no ad is showing. triggerAd and AdCallback share the showingAd and pressingButton
 * flags with Update, which clears them on the frame after an ad ends.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class TimeManager : MonoBehaviour
{
    //Class responsible for the flow of time and launching ads

    private DateTime minDate = DateTime.MinValue;
    /// <summary>
    /// AdCallback sets this flag and the next Update consumes it, so the ad flags are cleared there
    /// rather than inside the callback.
    /// </summary>
    private bool waitingToClearAd;
   
    void Start()
    {
        // This is the lower clamp for running time backwards: DateTime.MinValue plus 50 years,
        // less one hour and one second.
        minDate = minDate.AddYears(50); //First year is 1951
        minDate = minDate.AddHours(-1);
        minDate = minDate.AddSeconds(-1);

        Globals.date = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc);
        // The clock starts at the current UTC time. Seeding oldTime here means the first Update
        // measures only the time since Start.
        Globals.timeMs = (Globals.date - Globals.epochStart).Ticks / Constants.millisecondsToTicks;
        Globals.oldTime = Globals.date.Ticks;
        Globals.localDate = DateTime.SpecifyKind(Globals.date, DateTimeKind.Utc);

        Utils.initBlinkingValues();

    }

    /// <summary>
    /// Sets Globals.localDate to Globals.date minus the light travel time across the camera
    /// target's distance. When there is no camera target, nothing is updated and the previous local
    /// date stays.
    /// </summary>
    private void calculateLocalTime()
    {
        double distance = 0;

        //Get position of the Sun w.r.t the camera target
        if(Universe.spaceCameraComponent.targetComponent != null && Universe.spaceCameraComponent.target != null)
        {
            if (Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
            {
                Spaceship sc = Universe.spaceCameraComponent.targetComponent.spaceshipObject;
                if (sc.freeFlightMode)
                {
                    // A free-flying ship's position is its parent's position relative to Earth
                    // plus the ship's own offset.
                    double Px = sc.spaceshipObject.parentSpaceObject.transform.localPosition.x -
                        Universe.earth.transform.localPosition.x + sc.Px;

                    double Py = sc.spaceshipObject.parentSpaceObject.transform.localPosition.y -
                        Universe.earth.transform.localPosition.y + sc.Py;

                    double Pz = sc.spaceshipObject.parentSpaceObject.transform.localPosition.z -
                    Universe.earth.transform.localPosition.z + sc.Pz;

                    distance = Math.Sqrt(Px * Px + Py * Py + Pz * Pz);
                }
                else
                {
                    //Check if it is on Down or Up trip
                    if(sc.currentTrajectory == null)//Origin
                    {
                        // With no trajectory, and likewise for non-linear trajectories and
                        // non-spaceship targets, the distance is the length of Earth's local
                        // position vector.
                        distance = Universe.earth.transform.localPosition.magnitude;
                    }
                    else if (sc.currentTrajectory.isLinearTrajectory())//Up/Down trip
                    {
                        // For a linear trip touching solar system 0, take the measured endpoint's
                        // separation from Earth and add R while the trajectory's parent is that
                        // endpoint. Otherwise take the other endpoint's separation and subtract R.
                        if (sc.originObject.solarSystemIndex == 0) //From Earth
                        {
                            if (sc.currentTrajectory.getParentGameObject() == sc.originObject.gameObject)//On its way to the destination
                            {
                                distance = (sc.originObject.transform.localPosition - Universe.earth.transform.localPosition).magnitude;
                                distance += sc.currentTrajectory.R;
                            }
                            else //On the way back to Earth
                            {
                                distance = (sc.destinationObject.transform.localPosition - Universe.earth.transform.localPosition).magnitude;
                                distance -= sc.currentTrajectory.R;
                            }
                        }
                        else if (sc.destinationObject.solarSystemIndex == 0) //To Earth
                        {
                            if (sc.currentTrajectory.getParentGameObject() == sc.destinationObject.gameObject)//On its way to Earth
                            {
                                distance = (sc.destinationObject.transform.localPosition - Universe.earth.transform.localPosition).magnitude;
                                distance += sc.currentTrajectory.R;
                            }
                            else //On the way away
                            {
                                distance = (sc.originObject.transform.localPosition - Universe.earth.transform.localPosition).magnitude;
                                distance -= sc.currentTrajectory.R;
                            }
                        }
                        else //None (Interplanetary)
                        {
                            Vector3 pos = Vector3.zero;
                            Vector3 direction = Vector3.zero;

                            // Between other systems, the code takes the point R along the line
                            // from the parent endpoint toward the other endpoint and uses that
                            // point's distance from the local origin.
                            if (sc.currentTrajectory.getParentGameObject() == sc.originObject.gameObject)
                            {
                                //Final Position
                                pos = sc.originObject.transform.localPosition;
                                direction = (sc.destinationObject.transform.localPosition - pos).normalized;
                            }
                            else
                            {
                                //Final Position
                                pos = sc.destinationObject.transform.localPosition;
                                direction = (sc.originObject.transform.localPosition - pos).normalized;
                            }

                            double Px = pos.x + direction.x * sc.currentTrajectory.R;
                            double Py = pos.y + direction.y * sc.currentTrajectory.R;
                            double Pz = pos.z + direction.z * sc.currentTrajectory.R;

                            distance = Math.Sqrt(Px * Px + Py * Py + Pz * Pz);
                        }

                    }
                    else
                    {
                        distance = Universe.earth.transform.localPosition.magnitude;
                    }
                }
            }
            else
            {
                distance = Universe.earth.transform.localPosition.magnitude;
            }
            
            //Delta time in seconds
            //Max distance = 2500 Ly
            //Max distance = 2500*9.461e15 m = 2.365182552253137E+19 m
            if(distance < 2.365182552253137E+19)
            {
                // The delay is computed in milliseconds and made negative so that the local date
                // lies in the past, then scaled to ticks. The long cast drops fractional
                // milliseconds. For example, a distance equal to Constants.c gives -1000 ms, which
                // is -1000 * Constants.millisecondsToTicks ticks.
                long lightDelayTicks = (long)(-1000*distance/Constants.c)*Constants.millisecondsToTicks;

                // AddTicks throws if the result would fall below DateTime.MinValue. A delay longer
                // than the date's own tick count therefore pins the local date at the minimum
                // instead.
                if (-lightDelayTicks < Globals.date.Ticks)
                {
                    Globals.localDate = Globals.date.AddTicks(lightDelayTicks);
                }
                else
                {
                    Globals.localDate = DateTime.MinValue;
                }
            }
            else
            {
                Globals.localDate = DateTime.MinValue;
            }
        }
    }

    void Update()
    {
        Globals.newTime = DateTime.UtcNow.Ticks;
        
        // If less than Constants.millisecondsToTicks ticks have passed, 50 fps is assumed.
        // Otherwise the rate is 1e7 ticks per second divided by the elapsed ticks, so 200000 ticks
        // gives 50.
        float framerate = 50.0f;

        if (Globals.newTime - Globals.oldTime > Constants.millisecondsToTicks)
        {
            framerate = 1e7f/(Globals.newTime - Globals.oldTime);
        }
        
        // Each reading is averaged with the previous value, so an older frame's weight halves with
        // every new frame.
        Globals.fps = (Globals.fps + framerate) / 2.0f;

        if (!Globals.movingCamera && Globals.mainScreenView && !Globals.showingAd)
        {
            Globals.timeIncrement = Globals.newTime - Globals.oldTime;
            Globals.timeIncrement *= Globals.timeScale * Globals.timeDirection;

            // Relativistic scaling applies only above Constants.lorentzFactorThreshold, and the
            // product is cast back to long.
            if(Globals.lorentzFactor > Constants.lorentzFactorThreshold)
            {
                Globals.timeIncrement = (long)(Globals.timeIncrement*Globals.lorentzFactor);
            }

            // A forward step is cut so the date lands exactly on DateTime.MaxValue, with a
            // message, and time stops once it is there. For example, a date 100 ticks before the
            // maximum with an increment of 300 moves only 100. Backward steps stop at minDate in
            // the same way.
            if (Globals.timeIncrement >= 0)
            {
                if (Globals.date.Ticks < DateTime.MaxValue.Ticks)
                {
                    if(Globals.date.Ticks + Globals.timeIncrement > DateTime.MaxValue.Ticks)
                    {
                        Globals.timeIncrement = DateTime.MaxValue.Ticks - Globals.date.Ticks;
                        Globals.newMessageText = "Max Date reached";
                        Globals.newMessage = true;
                    }
                }
                else
                {
                    Globals.timeIncrement = 0;
                }
            }
            else
            {
                if(Globals.date.Ticks > minDate.Ticks)
                {
                    if (Globals.date.Ticks + Globals.timeIncrement < minDate.Ticks)
                    {
                        Globals.timeIncrement = minDate.Ticks - Globals.date.Ticks;
                        Globals.newMessageText = "Min Date reached";
                        Globals.newMessage = true;
                    }
                }
                else
                {
                    Globals.timeIncrement = 0;
                }

            }

            Globals.date = Globals.date.AddTicks(Globals.timeIncrement);
            calculateLocalTime();

            Globals.timeMs = Globals.date.Ticks / Constants.millisecondsToTicks;
        }
        else
        {
            // While the camera is moving, another screen is open or an ad is showing, the
            // increment is zeroed. oldTime still advances below, so the paused wall-clock time is
            // not added later.
            Globals.timeIncrement = 0;
        }

        Globals.oldTime = Globals.newTime;

        if(waitingToClearAd)
        {
            waitingToClearAd = false;
            Globals.showingAd = false;
            Globals.pressingButton = false;
        }

        Utils.updateBlinkingTime();
    }

    public void triggerAd()
    {
        // Calls alternate between a roll and a show. With ads disabled, a player without the full
        // version gets a 25-in-100 chance (Range returns 0 to 99) of enabling them. The next call
        // shows the ad if one is ready and disables ads again.
        if (Globals.adsEnabled)
        {
            if (Advertisement.IsReady())
            {
                Globals.showingAd = true;
                Globals.pressingButton = true;
                Advertisement.Show(new ShowOptions() { resultCallback = AdCallback });
                // The interface canvas is hidden while the ad plays, and AdCallback shows it
                // again.
                InterfaceManager.canvas.SetActive(false);
                Globals.adsEnabled = false;
            }
        }
        else
        {
            if (!IAP_Manager.purchasedFullVersion)
            {
                int showAd = UnityEngine.Random.Range(0, 100);
                if (showAd < 25)
                {
                    Globals.adsEnabled = true;
                }
                else
                {
                    Globals.adsEnabled = false;
                }
            }
        }
    }

    void AdCallback(ShowResult result)
    {
        // This runs for any ShowResult, and the flags are left for the next Update to clear.
        waitingToClearAd = true;
        InterfaceManager.canvas.SetActive(true);
    }
}
