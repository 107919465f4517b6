/*
 * Each frame, shows the common info button plus the one panel that matches the camera target's
 * type, when the target is a satellite, planet or star and cinematic mode is Inactive. In every
 * other case, all four children are hidden.
 */
using UnityEngine;

public class InfoButton : MonoBehaviour {

	private GameObject commonButtonObject;
	private GameObject satelliteInfoObject;
	private GameObject planetInfoObject;
	private GameObject starInfoObject;
	// Use this for initialization
	void Start () 
	{
		commonButtonObject = transform.GetChild (0).gameObject;
		satelliteInfoObject = transform.GetChild (1).gameObject;
		planetInfoObject = transform.GetChild (2).gameObject;
		starInfoObject = transform.GetChild (3).gameObject;
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool visible = false;
		bool satelliteVisible = false;
		bool planetVisible = false;
		bool starVisible = false;
		
		if (Universe.spaceCameraComponent.targetComponent != null && Globals.cinematicModeStatus == CinematicModeStatus.Inactive)
		{
			satelliteVisible = Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SATELLITE;
			planetVisible = Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.PLANET;
			// The three type checks exclude each other, so at most one panel is active alongside
			// the common button.
			starVisible = Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.STAR;

			visible = satelliteVisible || planetVisible || starVisible;
		}
		
		commonButtonObject.SetActive (visible);
		satelliteInfoObject.SetActive (satelliteVisible);
		planetInfoObject.SetActive (planetVisible);
		starInfoObject.SetActive (starVisible);
	}
}
