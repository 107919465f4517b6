/*
 * Turns a UI slider into the orbit altitude stored in SpaceshipDesignScreen, then asks
 * Universe.spaceshipDesign to recompute travel parameters after each change. When
 * Globals.resetAltitudeSlide is set, Update moves the slider and altitude back to the minimum and
 * clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignAltitudeSlider : MonoBehaviour {

  private Slider sliderComponent;
  private double currentAltitude;

  void Start () {
    this.sliderComponent = this.GetComponent<Slider> ();
    SpaceshipDesignScreen.orbitAltitude = SpaceshipDesignScreen.minOrbitAltitude;
    this.sliderComponent.value = 0.00f;
  }

  public void OnValueChanged (float newValue) {
    double minAltitude = SpaceshipDesignScreen.minOrbitAltitude;
    double maxAltitude = SpaceshipDesignScreen.maxOrbitAltitude;
    // Cubing the slider position gives finer control near the minimum: with a range of 200 to
    // 1000, position 0.5 gives 200 + 800 × 0.125 = 300.
    SpaceshipDesignScreen.orbitAltitude = minAltitude + (maxAltitude - minAltitude) * Mathf.Pow(newValue, 3.00f);
    SpaceshipDesignScreen.deltaV        = SpaceshipDesignScreen.defaultDeltaV;
    Universe.spaceshipDesign.calculateTravelParameters();
    if (SpaceshipDesignScreen.orbitAltitude != this.currentAltitude) {
      this.currentAltitude = SpaceshipDesignScreen.orbitAltitude;
      Universe.spaceshipDesign.calculateTravelParameters();
    }
  }
	void Update () {
    if (Globals.resetAltitudeSlide) {
      this.sliderComponent.value       = 0.00f;
      SpaceshipDesignScreen.orbitAltitude = SpaceshipDesignScreen.minOrbitAltitude;
      currentAltitude                     = SpaceshipDesignScreen.orbitAltitude;
      Globals.resetAltitudeSlide          = false;
    }
  }
}
