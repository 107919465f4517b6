/*
 * Shows a free-flight button when the camera is close to a purchased planet or satellite. When the
 * button is toggled open, it shows a list of nine spaceship entries with purchase overlays.
 * freeFlightClick flips the local freeFlightSelected flag, and Update reads that flag each frame
 * to show or hide the entries. The flag is cleared whenever the button itself is hidden, so moving
 * away or leaving Inactive cinematic mode closes the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeFlightButton : MonoBehaviour  {

	private GameObject freeFlightButton;
	private GameObject freeFlightShuttle;
	private GameObject freeFlightFalcon;									// Spaceship Falcon	
	private GameObject freeFlightFerry;										// Spaceship Dragon
	private GameObject freeFlightLewis;										// Spaceship Lewis
	private GameObject freeFlightOrion;										// Spaceship Orion
	private GameObject freeFlightDaedalus;									// Spaceship Daedalus
	private GameObject freeFlightAntimatter;								// Spaceship Antimatter
	private GameObject freeFlightRamjet;									// Spaceship Ramjet
	private GameObject freeFlightWarpship;									// Spaceship Warpship

	private GameObject BuyLewis;        
	private GameObject BuyOrion;        
	private GameObject BuyDaedalus;    
	private GameObject BuyAntimatter;  
	private GameObject BuyRamjet;       
	private GameObject BuyWarpship;     

	private Button freeFlightLewisButton;
	private Button freeFlightOrionButton;
	private Button freeFlightDaedalusButton;
	private Button freeFlightAntimatterButton;
	private Button freeFlightRamjetButton;
	private Button freeFlightWarpshipButton;

	/// <summary>
	/// Local open/closed state of the ship list. Only freeFlightClick can set it to true, and
	/// Update forces it back to false while the button is hidden.
	/// </summary>
	private bool freeFlightSelected = false;

	// Use this for initialization
	void Start () 
	{
		freeFlightButton = transform.GetChild (0).gameObject;
		freeFlightShuttle = transform.GetChild (1).gameObject;
		freeFlightFalcon = transform.GetChild (2).gameObject;
		freeFlightFerry = transform.GetChild (3).gameObject;
		freeFlightLewis = transform.GetChild (4).gameObject;
		freeFlightOrion = transform.GetChild (5).gameObject;
		freeFlightDaedalus = transform.GetChild (6).gameObject;
		freeFlightAntimatter = transform.GetChild (7).gameObject;
        freeFlightRamjet = transform.GetChild (8).gameObject;
        freeFlightWarpship = transform.GetChild (9).gameObject;

		// GetComponentInChildren searches each entry and its descendants and keeps the first
		// Button it finds. The Shuttle, Falcon and Ferry entries get no Button field and are not
		// made interactable here.
		freeFlightLewisButton = freeFlightLewis.GetComponentInChildren<Button>();
		freeFlightOrionButton = freeFlightOrion.GetComponentInChildren<Button>();
		freeFlightDaedalusButton = freeFlightDaedalus.GetComponentInChildren<Button>();
		freeFlightAntimatterButton = freeFlightAntimatter.GetComponentInChildren<Button>();
		freeFlightRamjetButton = freeFlightRamjet.GetComponentInChildren<Button>();
		freeFlightWarpshipButton = freeFlightWarpship.GetComponentInChildren<Button>();

		// Child 1 of each of these six entries is its purchase overlay, which Update toggles from
		// IAP_Manager.purchasedFullVersion.
		BuyLewis = freeFlightLewis.transform.GetChild (1).gameObject;
		BuyOrion = freeFlightOrion.transform.GetChild (1).gameObject;
		BuyDaedalus = freeFlightDaedalus.transform.GetChild (1).gameObject;
		BuyAntimatter = freeFlightAntimatter.transform.GetChild (1).gameObject;
		BuyRamjet = freeFlightRamjet.transform.GetChild (1).gameObject;
		BuyWarpship = freeFlightWarpship.transform.GetChild (1).gameObject;
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool visible = false;
		if (Universe.spaceCameraComponent.targetComponent != null && Globals.cinematicModeStatus == CinematicModeStatus.Inactive)
		{
			if (Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.PLANET || 
			    Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SATELLITE)
			{
				// The camera's distance to the target must not exceed the target's
				// realHillSphereRadius. A distance exactly equal to the radius still counts as in
				// range.
				if (Universe.spaceCameraComponent.targetComponent.isPurchased() && Universe.spaceCameraComponent.getDistaceFromTarget() <= Universe.spaceCameraComponent.targetComponent.realHillSphereRadius)
				{
					visible = true;
				}
			}
		}

		if (!visible)
		{
			freeFlightSelected = false;
		}

		freeFlightButton.SetActive (visible);
		if (freeFlightSelected)
		{
			freeFlightLewisButton.interactable = true;
			freeFlightOrionButton.interactable = true;
			freeFlightDaedalusButton.interactable = true;
			freeFlightAntimatterButton.interactable = true;
			freeFlightRamjetButton.interactable = true;
			freeFlightWarpshipButton.interactable = true;

			freeFlightShuttle.SetActive (true);
			freeFlightFalcon.SetActive (true);
			freeFlightFerry.SetActive (true);
			freeFlightLewis.SetActive (true);
			freeFlightOrion.SetActive (true);
			freeFlightDaedalus.SetActive (true);
			freeFlightAntimatter.SetActive (true);
			freeFlightRamjet.SetActive (true);
			freeFlightWarpship.SetActive (true);

			// The overlays show when the full version is not purchased, on top of entries whose
			// buttons are still set interactable.
			BuyLewis.SetActive (!IAP_Manager.purchasedFullVersion);
			BuyOrion.SetActive (!IAP_Manager.purchasedFullVersion);
			BuyDaedalus.SetActive (!IAP_Manager.purchasedFullVersion);
			BuyAntimatter.SetActive (!IAP_Manager.purchasedFullVersion);      
			BuyRamjet.SetActive (!IAP_Manager.purchasedFullVersion);       
			BuyWarpship.SetActive (!IAP_Manager.purchasedFullVersion);     
		}
		else
		{
			freeFlightShuttle.SetActive (false);
			freeFlightFalcon.SetActive (false);
			freeFlightFerry.SetActive (false);
			freeFlightLewis.SetActive (false);
			freeFlightOrion.SetActive (false);
			freeFlightDaedalus.SetActive (false);
			freeFlightAntimatter.SetActive (false);         
			freeFlightRamjet.SetActive (false);         
			freeFlightWarpship.SetActive (false);         

			// While the list is closed, whether by click or because the button is hidden,
			// Globals.requestSpaceship is cleared every frame.
			Globals.requestSpaceship = false;
		}

	}

	public void freeFlightClick()
	{
		freeFlightSelected = !freeFlightSelected;

		if (freeFlightSelected)
		{
			// The ad is triggered only when the toggle opens the list, not when it closes it.
			Universe.timeManager.triggerAd();
		}
	}

}
