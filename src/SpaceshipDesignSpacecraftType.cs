/*
 * Shows a readable name for the selected spacecraft model, starting at Space Shuttle. The label is
 * rewritten only when SpaceshipDesignScreen.spaceshipModelType differs from the cached type. Each
 * known model maps to a fixed display string, and any other value shows Unknown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignSpacecraftType : MonoBehaviour {

  private Text textScpacecraftType;
  private SpaceshipModelType spacecraftType;

	void Start () {
    this.textScpacecraftType = this.GetComponent<Text> ();
    this.textScpacecraftType.text = "Space Shuttle";
    // The cached type must match the label set above, or the first Update would leave a wrong
    // label until the model changes.
    this.spacecraftType = SpaceshipModelType.STS;
	}

	void Update () {
    // Comparing with the cache each frame means the text is assigned only when the selection
    // actually changes.
    if (this.spacecraftType != SpaceshipDesignScreen.spaceshipModelType) {
      this.spacecraftType = SpaceshipDesignScreen.spaceshipModelType;
      switch (this.spacecraftType) {
        case SpaceshipModelType.STS :
          this.textScpacecraftType.text = "Space Shuttle";
          break;
        case SpaceshipModelType.FalconHeavy :
          this.textScpacecraftType.text = "Falcon Heavy";
          break;
        case SpaceshipModelType.NuclearFerry :
          this.textScpacecraftType.text = "Nuclear Ferry";
          break;
        case SpaceshipModelType.LewisIonRocket :
          this.textScpacecraftType.text = "Lewis Ion Rocket";
          break;
        case SpaceshipModelType.ProjectOrion :
          this.textScpacecraftType.text = "Project Orion";
          break;
        case SpaceshipModelType.ProjectDaedalus :
          this.textScpacecraftType.text = "Project Daedalus";
          break;
        case SpaceshipModelType.AntimatterRocket :
          this.textScpacecraftType.text = "Antimatter Rocket";
          break;
        case SpaceshipModelType.BussardRamjet :
          this.textScpacecraftType.text = "Bussard Ramjet";
          break;
        case SpaceshipModelType.WarpShip :
          this.textScpacecraftType.text = "IXS Enterprise";
          break;
        default :
          this.textScpacecraftType.text = "Unknown";
          break;
      }
    }
	}
}
