/*
 * Keeps exactly one of three children active: launch to orbit, transit to orbit, or transit to
 * landing. The choice is made each frame from the mission type and the origin and destination
 * indices in SpaceshipDesignScreen. Children are fetched by position 0, 1 and 2, so their order in
 * the hierarchy matters. The cached selection means the children are switched only when the choice
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignMissionButtons : MonoBehaviour {

  private GameObject launchToOrbit;
  private GameObject transitToOrbit;
  private GameObject transitToLanding;
  private SelectedMission selectedMission;

  void Start () {
    this.launchToOrbit = this.transform.GetChild (0).gameObject;
    this.transitToOrbit = this.transform.GetChild (1).gameObject;
    this.transitToLanding = this.transform.GetChild (2).gameObject;
    this.launchToOrbit.SetActive (true);
    this.transitToOrbit.SetActive (false);
    this.transitToLanding.SetActive (false);
    this.selectedMission = SelectedMission.LAUNCH_TO_ORBIT;
	}

	void Update () {
    SelectedMission mission;
    // Landing comes before any location check, so a landing mission shows the landing child even
    // when origin and destination match.
    if (SpaceshipDesignScreen.mission == MissionType.Landing) {
      mission = SelectedMission.TRANSIT_TO_LANDING;
    }
    else if (SpaceshipDesignScreen.originSolarSystemIndex == SpaceshipDesignScreen.destinationSolarSystemIndex &&
             SpaceshipDesignScreen.originPlanetIndex == SpaceshipDesignScreen.destinationPlanetIndex &&
             SpaceshipDesignScreen.originSatelliteIndex == SpaceshipDesignScreen.destinationSatelliteIndex) {
      mission = SelectedMission.LAUNCH_TO_ORBIT;
    }
    else {
      mission = SelectedMission.TRANSIT_TO_ORBIT;
    }
    if (mission != this.selectedMission) {
      this.selectedMission = mission;
      switch (this.selectedMission) {
        case SelectedMission.LAUNCH_TO_ORBIT :
          this.launchToOrbit.SetActive (true);
          this.transitToOrbit.SetActive (false);
          this.transitToLanding.SetActive (false);
          break;
        case SelectedMission.TRANSIT_TO_ORBIT :
          this.launchToOrbit.SetActive (false);
          this.transitToOrbit.SetActive (true);
          this.transitToLanding.SetActive (false);
          break;
        case SelectedMission.TRANSIT_TO_LANDING :
          this.launchToOrbit.SetActive (false);
          this.transitToOrbit.SetActive (false);
          this.transitToLanding.SetActive (true);
          break;
      }
    }
	}
}
