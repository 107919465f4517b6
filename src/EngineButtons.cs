/*
 * Each frame, shows or hides the engine controls and the warp start/stop buttons for the spaceship
 * the camera follows. It also keeps the shared Globals engine and warp state in line with what is
 * visible. The engine and always-on flags are cleared whenever the engine controls are
 * unavailable. An active or starting warp is moved to Warp_Stopping when the warp buttons cannot
 * be shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class EngineButtons : MonoBehaviour {

	private GameObject engineButtonObject;
	private GameObject engineButton;
	private GameObject engineOnPicture;
	private GameObject engineSwitchObject;
	private GameObject engineAlwaysOnActive;
	private GameObject engineAlwaysOnInactive;
	private Text engineOnOffText;
	private GameObject warpButtons;
	private GameObject warpStart;
	private GameObject warpStop;
	// Use this for initialization
	void Start () 
	{
		engineButtonObject = transform.GetChild (0).gameObject;
		engineButton = engineButtonObject.transform.GetChild (0).gameObject;
		engineOnPicture = engineButtonObject.transform.GetChild (1).gameObject;

		engineSwitchObject = transform.GetChild (1).gameObject;
		engineOnOffText = engineSwitchObject.GetComponentInChildren<Text>();
		engineAlwaysOnInactive = engineSwitchObject.transform.GetChild (0).gameObject;
		engineAlwaysOnActive = engineSwitchObject.transform.GetChild (1).gameObject;


		warpButtons = transform.GetChild (2).gameObject;
		warpStart = warpButtons.transform.GetChild (0).gameObject;
		warpStop = warpButtons.transform.GetChild (1).gameObject;

	}

	// Update is called once per frame
	void Update () 
	{

		// ENGINE
		bool engineButtonVisible = false;
		bool warpButtonVisible = false;

		if (Universe.spaceCameraComponent.targetComponent != null && !Globals.selectSpaceshipTarget)
		{
			if (Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
			{
				Spaceship spaceshipComponent = Universe.spaceCameraComponent.targetComponent.spaceshipObject;
				// The engine controls need free-flight mode plus remaining delta-v (usedDeltaV
				// below MaxDeltaV). A BussardRamjet qualifies no matter how much delta-v it has
				// used.
				engineButtonVisible = spaceshipComponent.freeFlightMode && (spaceshipComponent.usedDeltaV < spaceshipComponent.MaxDeltaV ||
				                                                            spaceshipComponent.spaceshipModelType == SpaceshipModelType.BussardRamjet);

				if (spaceshipComponent.spaceshipModelType == SpaceshipModelType.WarpShip &&
				    spaceshipComponent.freeFlightMode)
				{
					warpButtonVisible = true;
				}
			}
		}

		if (Globals.warpState != WarpState.Normal)
		{
			engineButtonVisible = false;
		}

		// Full cinematic mode only hides the objects. engineButtonVisible keeps its value, so the
		// engine flags below are not cleared and the label keeps updating on the hidden object.
		if (Globals.cinematicModeStatus == CinematicModeStatus.Full)
		{
			engineButtonObject.SetActive (false);
			engineSwitchObject.SetActive (false);
			warpButtons.SetActive(false);
		}
		else
		{
			engineButtonObject.SetActive (engineButtonVisible);
			engineSwitchObject.SetActive (engineButtonVisible);
			warpButtons.SetActive(warpButtonVisible);
		}

		if (engineButtonVisible)
		{
			if (Globals.engineOn)
			{
				engineOnOffText.text = " ON ";
				engineOnOffText.color = Color.yellow;
			}
			else
			{
				engineOnOffText.text = "OFF";
				engineOnOffText.color = Color.gray;
			}
			if (Globals.engineAlwaysOn)
			{
				engineAlwaysOnActive.SetActive(true);
				engineAlwaysOnInactive.SetActive(false);
				engineButton.SetActive(false);
				engineOnPicture.SetActive(true);
			}
			else
			{
				engineAlwaysOnActive.SetActive(false);
				engineAlwaysOnInactive.SetActive(true);
				engineButton.SetActive(true);
				engineOnPicture.SetActive(false);
			}
		}
		else 
		{
			// This runs on every frame the controls are unavailable, for example during warp or
			// target selection, so the engine cannot stay on while its button is unavailable.
			Globals.engineOn = false;
			Globals.engineAlwaysOn = false;
		}

		// WARP
		if (warpButtonVisible)
		{
			// Warp_Stopping counts as not warping, so the start button comes back as soon as a
			// stop begins.
			if (Globals.warpState == WarpState.Normal || Globals.warpState == WarpState.Warp_Stopping)
			{
				warpStart.SetActive(true);
				warpStop.SetActive(false);
			}
			else
			{
				warpStart.SetActive(false);
				warpStop.SetActive(true);
			}
		}
		else
		{
			// Utils.updateWarpDate is called before the state changes to Warp_Stopping. A warp
			// that is already Normal or stopping is left alone.
			if (Globals.warpState == WarpState.Warp_On || Globals.warpState == WarpState.Warp_Starting)
			{
				Utils.updateWarpDate();
				Globals.warpState = WarpState.Warp_Stopping;
			}
		}
	}
}
