/*
 * Fills a dropdown with launch-window destinations for the object in Globals.launchWindowOrigin
 * and turns the user's pick into Globals.launchWindowDestination. Other code asks for a rebuild by
 * setting Globals.updateLaunchWindow. Update then lists the origin's sibling planets or, for a
 * satellite, the other satellites of its planet, leaving out the origin itself. OnValueChanged
 * maps the chosen index back to that sibling and passes origin and destination to
 * Utils.calculateNextLaunchWindow.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LaunchWindowDropdown : MonoBehaviour
{
	private Dropdown dropDownComponent;
	private List<string> launchWindowList;
	private Text	 selectedText;

	// Use this for initialization
	void Start ()
	{
		launchWindowList = new List<string> ();
		dropDownComponent = gameObject.GetComponent<Dropdown> ();
		dropDownComponent.value = 0;
		dropDownComponent.ClearOptions ();
		selectedText = gameObject.transform.GetChild (0).GetComponent<Text> ();
		selectedText.text = "Select Launch Window";
		// Start takes the space camera's current target as the first origin and asks for an
		// initial build.
		Globals.launchWindowOrigin = Universe.spaceCameraComponent.targetComponent;
		Globals.updateLaunchWindow = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Globals.updateLaunchWindow)
		{
			selectedText.text = "Select Launch Window";
			dropDownComponent.value = 0;
			dropDownComponent.ClearOptions ();
			launchWindowList.Clear ();
			// Entry 0 is a placeholder, so object entries start at index 1.
			launchWindowList.Add("Select Launch Window");

			if (Globals.launchWindowOrigin.objectType == spaceObjectType.PLANET)
			{
				short planets = Universe.solarSystems[Globals.launchWindowOrigin.solarSystemIndex].getTotalPlanets ();
				for(short i = 0; i < planets; i++)
				{
					// Siblings with a lower index than the origin are labelled L1, and those with
					// a higher index L2. The origin's own index is skipped, leaving one entry
					// fewer than the sibling count.
					if (i < Globals.launchWindowOrigin.planetIndex)
					{
						launchWindowList.Add ("From L1 to " + Universe.solarSystems [Globals.launchWindowOrigin.solarSystemIndex].getObject(i, -1).name);
					}
					else if (i > Globals.launchWindowOrigin.planetIndex)
					{
						launchWindowList.Add ("From L2 to " + Universe.solarSystems [Globals.launchWindowOrigin.solarSystemIndex].getObject(i, -1).name);
					}
				}
				// Options are added only for planet and satellite origins; for any other object
				// type the dropdown is left empty.
				dropDownComponent.AddOptions (launchWindowList);
			}
			else if (Globals.launchWindowOrigin.objectType == spaceObjectType.SATELLITE)
			{
				short satellites = Universe.solarSystems[Globals.launchWindowOrigin.solarSystemIndex].getPlanet(Globals.launchWindowOrigin.planetIndex).nsatellites;
				for(short i = 0; i < satellites; i++)
				{
					if (i < Globals.launchWindowOrigin.satelliteIndex)
					{
						launchWindowList.Add ("From L1 to " + Universe.solarSystems [Globals.launchWindowOrigin.solarSystemIndex].getObject(Globals.launchWindowOrigin.planetIndex, i).name);
					}
					else if (i > Globals.launchWindowOrigin.satelliteIndex)
					{
						launchWindowList.Add ("From L2 to " + Universe.solarSystems [Globals.launchWindowOrigin.solarSystemIndex].getObject(Globals.launchWindowOrigin.planetIndex, i).name);
					}
				}
				dropDownComponent.AddOptions (launchWindowList);
			}
		}	
		// Cleared every frame, so each request causes exactly one rebuild.
		Globals.updateLaunchWindow = false;
	}

	public void OnValueChanged(int index)
	{
		Globals.selectLaunchWindow = false;

		if (index == 0)
		{
			Globals.launchWindowDestination = null;
		}
		else
		{
			// Removes the placeholder offset, then steps over the skipped origin. For example,
			// with the origin at planet index 2, dropdown index 3 becomes 2, which is not below 2,
			// so planet 3 is chosen.
			index--;

			if (Globals.launchWindowOrigin.objectType == spaceObjectType.PLANET)
			{
				if (index < Globals.launchWindowOrigin.planetIndex)
				{
					Globals.launchWindowDestination = Universe.solarSystems[Globals.launchWindowOrigin.solarSystemIndex].getObject(index, -1);
				}
				else
				{
					Globals.launchWindowDestination = Universe.solarSystems[Globals.launchWindowOrigin.solarSystemIndex].getObject(index + 1, -1);
				}
			}
			else if(Globals.launchWindowOrigin.objectType == spaceObjectType.SATELLITE)
			{
				if (index < Globals.launchWindowOrigin.satelliteIndex)
				{
					Globals.launchWindowDestination = Universe.solarSystems[Globals.launchWindowOrigin.solarSystemIndex].getObject(Globals.launchWindowOrigin.planetIndex, index);
				}
				else
				{
					Globals.launchWindowDestination = Universe.solarSystems[Globals.launchWindowOrigin.solarSystemIndex].getObject(Globals.launchWindowOrigin.planetIndex, index + 1);
				}
			}
			else
			{
				Globals.launchWindowDestination = null;
			}
		}

		// Runs for every selection, including the placeholder, in which case the destination is
		// null.
		Utils.calculateNextLaunchWindow (Globals.launchWindowOrigin, Globals.launchWindowDestination);
	}

	/// <summary>
	/// Setting value to 0 resets the displayed choice and, through OnValueChanged, clears the
	/// launch-window destination.
	/// </summary>
	public void resetLaunchWindow()
	{
		dropDownComponent.value = 0;
		selectedText.text = "Select Launch Window";
	}
}
