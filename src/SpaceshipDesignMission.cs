/*
 * Shows the mission type as text, starting at Orbit. The label is rewritten only when
 * SpaceshipDesignScreen.mission differs from the cached value. Values other than Orbit or Landing
 * show Unknown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignMission : MonoBehaviour {

  private Text textSpaceshipMission;
  private MissionType mission;
	
	void Start () {
    this.textSpaceshipMission = this.GetComponent<Text> ();
    this.textSpaceshipMission.text = "Orbit";
    this.mission = MissionType.Orbit;
  }

	void Update () {
    if (this.mission != SpaceshipDesignScreen.mission) {
      this.mission = SpaceshipDesignScreen.mission;
      switch (this.mission) {
        case MissionType.Orbit :
          this.textSpaceshipMission.text = "Orbit";
          break;
        case MissionType.Landing :
          this.textSpaceshipMission.text = "Landing";
          break;
        default :
          this.textSpaceshipMission.text = "Unknown";
          break;
      }
    }
	}
}
