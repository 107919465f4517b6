/*
 * Shows one of two child buttons (inactive at index 0, active at 1). While Globals.fastforward is
 * on, it moves Globals.timeScale one step per frame toward a cap set by the time around the next
 * event. The cap uses Globals.timeToNextLaunch, written by SpaceshipsStatusTexts.
 */
using UnityEngine;

public class TimeFastForwardControl : MonoBehaviour {
	GameObject fastForwardButtonInactive;
	GameObject fastForwardButtonActive;

	void Start () {
		fastForwardButtonInactive = transform.GetChild(0).gameObject;
		fastForwardButtonActive = transform.GetChild(1).gameObject;
		fastForwardButtonInactive.SetActive(false);
		fastForwardButtonActive.SetActive(false);
	}
	
	void Update () {
		bool activateFastForwardButton = true;
		// The buttons hide when time runs backward, in full cinematic mode, or when a non-ship
		// target has no launch more than secondsToTicks ahead (0 meaning none) and the launch
		// window date has passed. Free-flying ships also need a stable trajectory, and scheduled
		// ones a finite endDate.
		if(Globals.timeDirection < 0 ||
		   (Globals.timeToNextLaunch <= Constants.secondsToTicks && Globals.nextLaunchWindowDate < Globals.date && Universe.spaceCameraComponent.targetComponent.objectType != spaceObjectType.SPACESHIP) ||
		   (Globals.cinematicModeStatus == CinematicModeStatus.Full)) {
			activateFastForwardButton = false;
		} else if(Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP && Universe.spaceCameraComponent.targetComponent.spaceshipObject != null) {
			if(Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightMode) {
				if(!(Universe.spaceCameraComponent.targetComponent.spaceshipObject.inStableTrajectory)) {
					activateFastForwardButton = false;
				}
			} else if(Universe.spaceCameraComponent.targetComponent.spaceshipObject.currentTrajectory != null) {
				if(Universe.spaceCameraComponent.targetComponent.spaceshipObject.currentTrajectory.endDate == System.DateTime.MaxValue) {
					activateFastForwardButton = false;
				}
			}
		}
		if(activateFastForwardButton) {
			long maxTimeScale = Globals.timeScale;
			if(Globals.fastforward) {
				fastForwardButtonInactive.SetActive(false);
				fastForwardButtonActive.SetActive(true);
				if(Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP) {
					Spaceship spaceship = Universe.spaceCameraComponent.targetComponent.spaceshipObject;
					long timeSinceLastEvent;
					long timeToArrive;
					if(Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightMode) {
						if(spaceship.periapsisDate < spaceship.apoapsisDate) {
							timeToArrive = (spaceship.periapsisDate-Globals.date).Ticks;
							// The apsides are half an orbit apart, so this is the time since the
							// last apsis; the smaller of this and the time to arrive sets the cap.
							timeSinceLastEvent = (spaceship.apoapsisDate-spaceship.periapsisDate).Ticks - timeToArrive;
						} else {
							timeToArrive = (spaceship.apoapsisDate-Globals.date).Ticks;
							timeSinceLastEvent = (spaceship.periapsisDate-spaceship.apoapsisDate).Ticks - timeToArrive;
						}
					} else {
						timeSinceLastEvent = Globals.date.Ticks-spaceship.currentTrajectory.startDate.Ticks;
						timeToArrive = spaceship.currentTrajectory.endDate.Ticks-Globals.date.Ticks;
					}
					// The cap is the smaller of the time since the last event and the time
					// remaining, scaled by ticksToS. For example, 100 s since and 400 s to go give
					// a cap of 100. Speed therefore climbs after an event and drops before the
					// next one.
					if(timeSinceLastEvent < timeToArrive) {
						maxTimeScale = (long)(timeSinceLastEvent*Constants.ticksToS);
					} else {
						maxTimeScale = (long)(timeToArrive*Constants.ticksToS);
					}
					// A zero cap in free flight switches fast-forward off.
					if(maxTimeScale == 0L && Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightMode) {
						Globals.fastforward = false;
					}
				} else if(Globals.timeToNextLaunch > 0L) {
					maxTimeScale = (long)(Globals.timeToNextLaunch*Constants.ticksToS);
				} else if(Globals.nextLaunchWindowDate > Globals.date) {
					maxTimeScale = (long)((Globals.nextLaunchWindowDate-Globals.date).Ticks*Constants.ticksToS);
				}
			} else {
				fastForwardButtonInactive.SetActive(true);
				fastForwardButtonActive.SetActive(false);
			}
			
			// When fast-forward is off, maxTimeScale equals timeScale, so nothing changes here.
			// Otherwise there is at most one increase or reduce call per frame.
			if(Globals.timeScale < maxTimeScale) {
				Universe.increaseTimeScale();
			} else if(Globals.timeScale > maxTimeScale) {
				Universe.reduceTimeScale();
			}
		} else {
			fastForwardButtonInactive.SetActive(false);
			fastForwardButtonActive.SetActive(false);
			// timeScale is reset to 1 only when fast-forward was on, then the flag is cleared.
			if(Globals.fastforward) {
				Globals.timeScale = 1L;
			}
			Globals.fastforward = false;
		}
	}
}
