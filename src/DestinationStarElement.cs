/*
 * Fills one destination-star list entry on start. It reads the star name from the third child's
 * Text and finds the solar system with that name in Universe. It then writes the distance and
 * planet count, disables the toggle when there are no planets, and in campaign mode shows a lock
 * marker for stars not yet unlocked. With no match, both labels keep "Not found".
 */
using UnityEngine;
using UnityEngine.UI;

public class DestinationStarElement : MonoBehaviour {

  public short destinationStarIndex;
  Text destinationStarName;
  Text destinationStarDistance;
  Text destinationStarPlanets;
  GameObject destinationStarLocked;
  Toggle toggleComponent;

  // Use this for initialization
  void Start () {
    // User interface elements cache
    destinationStarName = transform.GetChild(2).GetComponent<Text>();
    destinationStarDistance = transform.GetChild(3).GetComponent<Text>();
    destinationStarPlanets = transform.GetChild(4).GetComponent<Text>();
    destinationStarLocked = transform.GetChild(5).transform.gameObject;
    toggleComponent = GetComponent<Toggle>();

    destinationStarDistance.text = "Not found";
    destinationStarPlanets.text = "Not found";

    // Save the galaxy index
    string starName = destinationStarName.text;
    for (short i = 0; i < Universe.nSolarSystems; ++i)
    {
      if (starName== Universe.solarSystems[i].name)
      {
        // See distance & planets in star
        destinationStarIndex = i;
        // Distances at or below InterstellarSpace show "-" instead of a formatted value.
        if (Universe.solarSystems[i].barycenter.transform.localPosition.magnitude > Constants.InterstellarSpace)
        {
          destinationStarDistance.text = "Distance: " + Utils.distanceToString(Universe.solarSystems[i].barycenter.transform.localPosition.magnitude);
        } else
        {
          destinationStarDistance.text = "Distance: -";
        }
        int num_planets = Universe.solarSystems[i].getTotalPlanets();
        destinationStarPlanets.text = string.Format("Planets: {0:d}", num_planets);
        // A star with zero planets can't be selected.
        if (num_planets == 0)
        {
          toggleComponent.interactable = false;
        } else
        {
          toggleComponent.interactable = true;
        }

        // Unlocked campaign star
        if (Globals.campaignMode && !Universe.solarSystems[i].barycenter.unlockedObject)
        {
          destinationStarLocked.SetActive(true);
        } else
        {
          destinationStarLocked.SetActive(false);
        }

        // Stops at the first name match, so duplicate names resolve to the lowest index.
        return;
      }
    }
  }
	
	// Update is called once per frame
	void Update () {
	}
}
