/*
 * Shows one of three child indicators that matches the shared cinematic mode. On click, it moves
 * that mode to the next stage and wraps from Full back to Inactive.
 */
using UnityEngine;

public class CinematicButton : MonoBehaviour {

	private GameObject buttonCinematicInactive;
	private GameObject buttonCinematicActive;
	private GameObject buttonCinematicFull;
	// Use this for initialization
	void Start () 
	{
		buttonCinematicInactive = transform.GetChild(0).gameObject;
		buttonCinematicActive = transform.GetChild(1).gameObject;
		buttonCinematicFull = transform.GetChild(2).gameObject;
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool inactive = false;
		bool active = false;
		bool full = false;

		// A value outside the three named cases falls to the default branch and shows the Inactive
		// indicator.
		switch (Globals.cinematicModeStatus)
		{
		case CinematicModeStatus.Inactive:
			inactive = true;
			break;
		case CinematicModeStatus.Active:
			active = true;
			break;
		case CinematicModeStatus.Full:
			full = true;
			break;
		default:
			inactive = true;
			break;
		}

		buttonCinematicInactive.SetActive (inactive);
		buttonCinematicActive.SetActive (active);
		buttonCinematicFull.SetActive (full);
	}

	public void click ()
	{
		// ++ adds one to the enum's underlying value, so the Inactive, Active, Full cycle depends
		// on the enum declaring those values consecutively in that order.
		if (Globals.cinematicModeStatus < CinematicModeStatus.Full)
			++Globals.cinematicModeStatus;
		else
			Globals.cinematicModeStatus = CinematicModeStatus.Inactive;
	}
}
