/*
 * Fills the status texts under this object: the selected ship's own date, two launch lines, a
 * minimum-distance line and the launch window dropdown. Each frame it scans every ship for the
 * earliest future lift-off. It then decides what the lines say: target info for a selected
 * free-flying ship, a countdown to the next launch, or a launch window countdown. It also writes
 * Globals.timeToNextLaunch, which TimeFastForwardControl reads to cap fast-forward speed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipsStatusTexts : MonoBehaviour {
	private int launchWindowTarget = -1;
	private Text textSelectedSpaceship;
	private Text textNextLaunchLine1;
	private Text textNextLaunchLine2;
	private Text textMinDistance;
	private Text spaceshipLabel;
	private GameObject launchWindowGameObject;
	LaunchWindowDropdown launchWindowDropdownObject;

	/// <summary>
	/// Children are looked up by index 0 to 5, so their order in the hierarchy must match these
	/// assignments. The spaceship label starts hidden and is shown only while a ship is selected
	/// outside cinematic mode.
	/// </summary>
	void Start() {
		textSelectedSpaceship = gameObject.transform.GetChild(0).GetComponent<Text>();
		textSelectedSpaceship.color = Color.cyan;
		textSelectedSpaceship.enabled = true;
		textNextLaunchLine1 = gameObject.transform.GetChild(1).GetComponent<Text>();
		textNextLaunchLine1.color = Color.red;
		textNextLaunchLine1.enabled = true;
		textNextLaunchLine2 = gameObject.transform.GetChild(2).GetComponent<Text>();
		textNextLaunchLine2.color = Color.red;
		textNextLaunchLine2.enabled = true;
		textMinDistance = gameObject.transform.GetChild(3).GetComponent<Text>();
		textMinDistance.color = Color.yellow;
		textMinDistance.enabled = true;
		spaceshipLabel = gameObject.transform.GetChild(4).GetComponent<Text>();
		spaceshipLabel.color = Color.cyan;
		spaceshipLabel.enabled = false;
		launchWindowGameObject = gameObject.transform.GetChild(5).gameObject;
		launchWindowDropdownObject = launchWindowGameObject.GetComponent<LaunchWindowDropdown>();
	}

	void Update() {
		// DateTime.MaxValue.Ticks is the "no launch found" sentinel; the checks below compare
		// against it.
		long nextLaunchTimeDifference = DateTime.MaxValue.Ticks;
		bool isFreeFlight = false;
		bool displayLaunchWindowDropdown = false;
		if(Universe.spaceshipList != null) {
			if(Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP
			   && Globals.cinematicModeStatus == CinematicModeStatus.Off) {
				textSelectedSpaceship.text = Utils.dateToString(Universe.spaceCameraComponent.targetComponent.spaceshipObject.spaceshipDate);
				spaceshipLabel.enabled = true;
				isFreeFlight = Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightMode;
			} else {
				textSelectedSpaceship.text = "";
				spaceshipLabel.enabled = false;
			}
			Spaceship nextLaunchSpaceship = null;
			// Artificial satellites are skipped, and only lift-offs strictly after the current
			// date count. On equal times, the strict comparison keeps the earlier ship in list
			// order.
			for(int i=0;i<Universe.spaceshipList.nSpaceships;i++) {
				if(Universe.spaceshipList.spaceships[i].spaceshipModelType != SpaceshipModelType.ArtificialSatellite) {
					long timeDifference = Universe.spaceshipList.spaceships[i].liftOffDate.Ticks - Globals.date.Ticks;
					if(timeDifference > 0L && timeDifference < nextLaunchTimeDifference) {
						nextLaunchTimeDifference = timeDifference;
						nextLaunchSpaceship = Universe.spaceshipList.spaceships[i];
					}
				}
			}
			if(Globals.cinematicModeStatus != CinematicModeStatus.Full) {
				textNextLaunchLine1.text = "";
				textNextLaunchLine2.text = "";
				textMinDistance.text = "";
			}
			// Free-flight target information takes precedence over any launch countdown.
			if(isFreeFlight) {
				if(Globals.selectSpaceshipTarget) {
					textNextLaunchLine1.text = "<color=red>Select Target</color>";
					textNextLaunchLine2.text = "";
					textMinDistance.text = "";
				} else if(Universe.spaceCameraComponent.targetComponent.spaceshipObject.destinationObject == Universe.spaceCameraComponent.targetComponent.spaceshipObject.getParent()) {
					textNextLaunchLine1.text = "<color=green>Target: " + Universe.spaceCameraComponent.targetComponent.spaceshipObject.destinationObject.name + "</color>";
					textNextLaunchLine2.text = "";
					textMinDistance.text = "";
				} else {
					textNextLaunchLine1.text = "<color=yellow>Target: " + Universe.spaceCameraComponent.targetComponent.spaceshipObject.destinationObject.name + "</color>";
					textNextLaunchLine2.text = "<color=yellow>Distance: " + Utils.distanceToString(Universe.spaceCameraComponent.targetComponent.spaceshipObject.distanceFromTarget) + "</color>";
					// The closest-approach line appears only when either apsis distance is under
					// Runiverse, and it shows the smaller one. For example, 5 at apoapsis against
					// 8 at periapsis shows the apoapsis.
					if(Universe.spaceCameraComponent.targetComponent.spaceshipObject.distanceAtPeriapsis < Constants.Runiverse || Universe.spaceCameraComponent.targetComponent.spaceshipObject.distanceAtApoapsis < Constants.Runiverse) {
						if(Universe.spaceCameraComponent.targetComponent.spaceshipObject.distanceAtApoapsis < Universe.spaceCameraComponent.targetComponent.spaceshipObject.distanceAtPeriapsis) {
							textMinDistance.text = "Distance at Apoapsis:\n   " + Utils.distanceToString(Universe.spaceCameraComponent.targetComponent.spaceshipObject.distanceAtApoapsis);
						} else {
							textMinDistance.text = "Distance at Periapsis:\n   " + Utils.distanceToString(Universe.spaceCameraComponent.targetComponent.spaceshipObject.distanceAtPeriapsis);
						}
					}
				}
			} else if(nextLaunchTimeDifference < DateTime.MaxValue.Ticks) {
				textNextLaunchLine1.text = "Next Launch in " + Utils.timeToString(nextLaunchTimeDifference/Constants.secondsToTicks);
				textNextLaunchLine2.text = "from " + nextLaunchSpaceship.originObject.name + " to " + nextLaunchSpaceship.destinationObject.name;
				textMinDistance.text = "";
			} else {
				if(Globals.cinematicModeStatus == CinematicModeStatus.Off) {
					// Before the window opens, the countdown is to its start. While it is open,
					// the countdown is to its end, in green. After it ends, the lines clear and
					// the next window is calculated only while time runs forward.
					if(Globals.date < Globals.nextLaunchWindowDate) {
						textNextLaunchLine1.text = "Launch Window in " + Utils.timeToString((Globals.nextLaunchWindowDate.Ticks - Globals.date.Ticks)/Constants.secondsToTicks);
						textNextLaunchLine2.text = "from " + Globals.launchWindowDestinationText;
						textMinDistance.text = "";
					} else if(Globals.date < Globals.nextLaunchWindowEnd) {
						textNextLaunchLine1.text = "<color=green>Window ends in " + Utils.timeToString((Globals.nextLaunchWindowEnd.Ticks - Globals.date.Ticks)/Constants.secondsToTicks) + "</color>";
						textNextLaunchLine2.text = "";
						textMinDistance.text = "";
					} else {
						textNextLaunchLine1.text = "";
						textNextLaunchLine2.text = "";
						textMinDistance.text = "";
						if(Globals.timeDirection > 0) {
							Utils.calculateNextLaunchWindow();
						}
					}
				} else {
					textNextLaunchLine1.text = "";
					textNextLaunchLine2.text = "";
					textMinDistance.text = "";
				}
			}
		}
		// The dropdown is shown only for a planet or satellite whose parent has more than one
		// child, with time running forward and cinematic mode off.
		if(Globals.timeDirection > 0 && Globals.cinematicModeStatus == CinematicModeStatus.Off && Universe.spaceCameraComponent.targetComponent.parentSpaceObject != null) {
			SpaceObject spaceObject = Universe.spaceCameraComponent.targetComponent;
			if(spaceObject.parentSpaceObject.nChildren > 1) {
				if(spaceObject.objectType == spaceObjectType.PLANET || spaceObject.objectType == spaceObjectType.SATELLITE) {
					displayLaunchWindowDropdown = true;
				}
			}
		}
		if(displayLaunchWindowDropdown) {
			launchWindowGameObject.SetActive(true);
		} else {
			// resetLaunchWindow runs on every frame the dropdown stays hidden, before it is
			// deactivated.
			launchWindowDropdownObject.resetLaunchWindow();
			launchWindowGameObject.SetActive(false);
		}
		// The sentinel is published as 0, so 0 means no upcoming launch.
		if(nextLaunchTimeDifference == DateTime.MaxValue.Ticks) {
			Globals.timeToNextLaunch = 0L;
		} else {
			Globals.timeToNextLaunch = nextLaunchTimeDifference;
		}
	}
}
