/*
 * Drives a cycling control for the followed spaceship that switches between showing the ship,
 * cockpit view and hiding the ship, using the shared Globals.hideSpaceships and
 * Globals.cockpitMode flags. click advances the flags and the camera zoom, and Update chooses
 * which of three child buttons to show. For most ships the cycle is shown, cockpit, hidden, shown.
 * A FalconHeavy skips the cockpit step and goes shown, hidden, shown.
 */
using UnityEngine;

public class HideSpaceshipButton : MonoBehaviour {

	private GameObject buttonShowSpaceship;
	private GameObject buttonSpaceshipCockpit;
	private GameObject buttonHideSpaceship;
	// Use this for initialization
	void Start () 
	{
		buttonSpaceshipCockpit = transform.GetChild (0).gameObject;
		buttonHideSpaceship = transform.GetChild (1).gameObject;
		buttonShowSpaceship = transform.GetChild (2).gameObject;
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool visible = false;
		bool cinematicMode = Globals.cinematicModeStatus == CinematicModeStatus.Full;

		if (Universe.spaceCameraComponent.targetComponent != null && !Globals.selectSpaceshipTarget)
		{
			if (Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP &&
				Universe.spaceCameraComponent.targetComponent.spaceshipObject.spaceshipModelType != SpaceshipModelType.ArtificialSatellite
				)
			{
				visible = true;
			}
		}

		if (visible)
		{
			// A FalconHeavy never gets the cockpit step; while ships are hidden, Update forces
			// cockpitMode false for it.
			bool hideCockpitOption = Universe.spaceCameraComponent.targetComponent.spaceshipObject.spaceshipModelType == SpaceshipModelType.FalconHeavy;
			if (Globals.hideSpaceships)
			{
				if (hideCockpitOption)
				{
					Globals.cockpitMode = false;
					buttonHideSpaceship.SetActive(false);
					buttonSpaceshipCockpit.SetActive(false);
					buttonShowSpaceship.SetActive(!cinematicMode);
				}
				else
				{
					buttonHideSpaceship.SetActive(Globals.cockpitMode && !cinematicMode);
					buttonSpaceshipCockpit.SetActive(false);
					buttonShowSpaceship.SetActive(!Globals.cockpitMode && !cinematicMode);
				}
			}
			else
			{
				buttonSpaceshipCockpit.SetActive(!hideCockpitOption && !cinematicMode);
				buttonHideSpaceship.SetActive(hideCockpitOption && !cinematicMode);
				buttonShowSpaceship.SetActive(false);
			}
		}
		else
		{
			buttonShowSpaceship.SetActive(false);
			buttonHideSpaceship.SetActive(false);
			buttonSpaceshipCockpit.SetActive(false);
			// Losing an eligible target resets both flags, so the next ship starts in the shown
			// state.
			Globals.hideSpaceships = false;
			Globals.cockpitMode = false;
		}

	}

	public void click ()
	{
		if (Globals.hideSpaceships)
		{
			if (Globals.cockpitMode)
			{
				// Leaving the cockpit keeps hideSpaceships true, so the following click is the one
				// that shows ships again.
				Globals.cockpitMode = false;
				Universe.spaceCameraComponent.exitCockpitMode();
				Universe.spaceCameraComponent.zoomMax();
			}
			else
			{
				Globals.hideSpaceships = false;
			}
		}
		else
		{
			Spaceship spaceshipComponent = Universe.spaceCameraComponent.targetComponent.spaceshipObject;

			Globals.hideSpaceships = true;
			if (spaceshipComponent.spaceshipModelType != SpaceshipModelType.FalconHeavy)
			{
				Globals.cockpitMode = true;
				Universe.spaceCameraComponent.zoomCockpit();
			}
		}
	}
}
