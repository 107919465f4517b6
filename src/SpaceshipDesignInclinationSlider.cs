/*
 * Copies the slider value straight into the orbit inclination, without scaling. It then resets
 * delta-v to its default and recomputes travel parameters. When Globals.resetInclinationSlide is
 * set, Update moves the slider and inclination back to zero and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignInclinationSlider : MonoBehaviour {

  private Slider sliderComponent;

  void Start () {
    this.sliderComponent = this.GetComponent<Slider> ();
    SpaceshipDesignScreen.orbitInclination = 0.00;
    this.sliderComponent.value = 0.00f;
  }

  public void OnValueChanged (float newValue) {
    SpaceshipDesignScreen.orbitInclination = newValue;
    SpaceshipDesignScreen.deltaV           = SpaceshipDesignScreen.defaultDeltaV;
    Universe.spaceshipDesign.calculateTravelParameters();
  }

	void Update () {
    if (Globals.resetInclinationSlide) {
      this.sliderComponent.value          = 0.00f;
      SpaceshipDesignScreen.orbitInclination = 0.00;
      Globals.resetInclinationSlide       = false;
    }
  }
}
