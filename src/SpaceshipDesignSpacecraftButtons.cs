/*
 * Keeps one of nine spacecraft children active to match SpaceshipDesignScreen.spaceshipModelType,
 * showing the shuttle first. Start fetches children by position 0 through 8, so the hierarchy
 * order must line up with the enum cases in the switch. Update compares the shared model type with
 * a cached selection. Only when they differ does it deactivate all nine children and activate the
 * matching one, so unchanged frames do no work.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignSpacecraftButtons : MonoBehaviour {

  private GameObject shuttleSpacecraft;
  private GameObject falconSpacecraft;
  private GameObject ferrySpacecraft;
  private GameObject lewisSpacecraft;
  private GameObject orionSpacecraft;
  private GameObject daedalusSpacecraft;
  private GameObject antimatterSpacecraft;
  private GameObject ramjetSpacecraft;
  private GameObject warpSpacecraft;
  private SpaceshipModelType selectedSpacecraft;

	void Start () {
    this.shuttleSpacecraft   = this.transform.GetChild (0).gameObject;
    this.falconSpacecraft    = this.transform.GetChild (1).gameObject;
    this.ferrySpacecraft     = this.transform.GetChild (2).gameObject;
    this.lewisSpacecraft     = this.transform.GetChild (3).gameObject;
    this.orionSpacecraft     = this.transform.GetChild (4).gameObject;
    this.daedalusSpacecraft  = this.transform.GetChild (5).gameObject;
    this.antimatterSpacecraft= this.transform.GetChild (6).gameObject;
    this.ramjetSpacecraft    = this.transform.GetChild (7).gameObject;
    this.warpSpacecraft      = this.transform.GetChild (8).gameObject;
    // The initial layout shows only the shuttle, which matches the STS value cached at the end of
    // Start.
    this.shuttleSpacecraft.SetActive (true);
    this.falconSpacecraft.SetActive (false);
    this.ferrySpacecraft.SetActive (false);
    this.lewisSpacecraft.SetActive (false);
    this.orionSpacecraft.SetActive (false);
    this.daedalusSpacecraft.SetActive (false);
    this.antimatterSpacecraft.SetActive (false);
    this.ramjetSpacecraft.SetActive (false);
    this.warpSpacecraft.SetActive (false);
    // If the shared model type is already something other than STS, the first Update sees the
    // difference and switches the visible child.
    this.selectedSpacecraft = SpaceshipModelType.STS;
  }

	void Update () {
    SpaceshipModelType spacecraft = SpaceshipDesignScreen.spaceshipModelType;
    if (spacecraft != this.selectedSpacecraft) {
      this.selectedSpacecraft = spacecraft;
      // Every child is deactivated before the switch, so a model type with no matching case leaves
      // no spacecraft visible.
      this.shuttleSpacecraft.SetActive (false);
      this.falconSpacecraft.SetActive (false);
      this.ferrySpacecraft.SetActive (false);
      this.lewisSpacecraft.SetActive (false);
      this.orionSpacecraft.SetActive (false);
      this.daedalusSpacecraft.SetActive (false);
      this.antimatterSpacecraft.SetActive (false);
      this.ramjetSpacecraft.SetActive (false);
      this.warpSpacecraft.SetActive (false);
      // Each case activates the child fetched at the position given for that model in Start. A new
      // model needs a child, a field and a case added in matching order.
      switch (this.selectedSpacecraft) {
        case SpaceshipModelType.STS :
          this.shuttleSpacecraft.SetActive (true);
          break;
        case SpaceshipModelType.FalconHeavy :
          this.falconSpacecraft.SetActive (true);
          break;
        case SpaceshipModelType.NuclearFerry :
          this.ferrySpacecraft.SetActive (true);
          break;
        case SpaceshipModelType.LewisIonRocket :
          this.lewisSpacecraft.SetActive (true);
          break;
        case SpaceshipModelType.ProjectOrion :
          this.orionSpacecraft.SetActive (true);
          break;
        case SpaceshipModelType.ProjectDaedalus :
          this.daedalusSpacecraft.SetActive (true);
          break;
        case SpaceshipModelType.AntimatterRocket :
          this.antimatterSpacecraft.SetActive (true);
          break;
        case SpaceshipModelType.BussardRamjet :
          this.ramjetSpacecraft.SetActive (true);
          break;
        case SpaceshipModelType.WarpShip :
          this.warpSpacecraft.SetActive (true);
          break;
      }
    }
	}
}
