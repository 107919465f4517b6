/*
 * Drives a settings screen for five display options: satellites, stars, clouds and galaxies are
 * yes/no choices, and trajectory detail has three levels. Each choice is shown by switching paired
 * active and inactive button objects, so the selected option shows its active image and the others
 * show their inactive one. Edits stay in this component's own fields until applyConfiguration
 * copies them into Globals and PlayerPrefs; cancelConfiguration drops them by reloading from
 * Globals. enterConfigScreen must run before any other public method, because on its first call it
 * looks up the button objects that the others use.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;


public class ConfigMenu : MonoBehaviour
{
	/// <summary>
	/// These fields are found by child index in init and stay null until then. Each set of four
	/// holds the inactive and active images of the Yes choice and then of the No choice.
	/// </summary>
	private GameObject buttonSatellitesYes_inactive;
	private GameObject buttonSatellitesYes_active;
	private GameObject buttonSatellitesNo_inactive;
	private GameObject buttonSatellitesNo_active;
	/// <summary>
	/// The trajectory set has three inactive/active pairs, one for each ConfigDetail level: High,
	/// Medium and Low.
	/// </summary>
	private GameObject buttonTrajectoriesHigh_inactive;
	private GameObject buttonTrajectoriesHigh_active;
	private GameObject buttonTrajectoriesMedium_inactive;
	private GameObject buttonTrajectoriesMedium_active;
	private GameObject buttonTrajectoriesLow_inactive;
	private GameObject buttonTrajectoriesLow_active;
	private GameObject buttonStarsYes_inactive;
	private GameObject buttonStarsYes_active;
	private GameObject buttonStarsNo_inactive;
	private GameObject buttonStarsNo_active;
	private GameObject buttonCloudsYes_inactive;
	private GameObject buttonCloudsYes_active;
	private GameObject buttonCloudsNo_inactive;
	private GameObject buttonCloudsNo_active;
	private GameObject buttonGalaxiesYes_inactive;
	private GameObject buttonGalaxiesYes_active;
	private GameObject buttonGalaxiesNo_inactive;
	private GameObject buttonGalaxiesNo_active;

	/// <summary>
	/// These are the pending values edited on this screen, and they reach Globals only through
	/// applyConfiguration. The initial values written here are replaced from Globals before the
	/// screen is first shown.
	/// </summary>
	private bool config_satellites;
	/// <summary>
	/// enterConfigScreen sets this after the first init, so the child lookups happen only once.
	/// </summary>
	private bool initialized;
	private ConfigDetail config_trajectory = ConfigDetail.High;
	private bool config_stars = true;
	private bool config_clouds = true;
	private bool config_galaxies = true;

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Looks up every button purely by child position. Child 3 of this object holds the five option
	/// groups in the order satellites, trajectories, stars, clouds, galaxies. Each group lists Yes
	/// inactive, Yes active, No inactive, No active, and the trajectory group lists High, Medium
	/// and Low pairs instead. If those children are reordered in the scene, the fields bind to the
	/// wrong objects, and a missing child makes GetChild throw.
	/// </summary>
	private void init()
	{
		GameObject configObjects = transform.GetChild(3).gameObject;

		GameObject satellitesObject = configObjects.transform.GetChild(0).gameObject;
		buttonSatellitesYes_inactive = satellitesObject.transform.GetChild(0).gameObject;
		buttonSatellitesYes_active = satellitesObject.transform.GetChild(1).gameObject;
		buttonSatellitesNo_inactive = satellitesObject.transform.GetChild(2).gameObject;
		buttonSatellitesNo_active = satellitesObject.transform.GetChild(3).gameObject;

		GameObject trajectoriesObject = configObjects.transform.GetChild(1).gameObject;
		buttonTrajectoriesHigh_inactive = trajectoriesObject.transform.GetChild(0).gameObject;
		buttonTrajectoriesHigh_active = trajectoriesObject.transform.GetChild(1).gameObject;
		buttonTrajectoriesMedium_inactive = trajectoriesObject.transform.GetChild(2).gameObject;
		buttonTrajectoriesMedium_active = trajectoriesObject.transform.GetChild(3).gameObject;
		buttonTrajectoriesLow_inactive = trajectoriesObject.transform.GetChild(4).gameObject;
		buttonTrajectoriesLow_active = trajectoriesObject.transform.GetChild(5).gameObject;

		GameObject starsObject = configObjects.transform.GetChild(2).gameObject;
		buttonStarsYes_inactive = starsObject.transform.GetChild(0).gameObject;
		buttonStarsYes_active = starsObject.transform.GetChild(1).gameObject;
		buttonStarsNo_inactive = starsObject.transform.GetChild(2).gameObject;
		buttonStarsNo_active = starsObject.transform.GetChild(3).gameObject;

		GameObject cloudsObject = configObjects.transform.GetChild(3).gameObject;
		buttonCloudsYes_inactive = cloudsObject.transform.GetChild(0).gameObject;
		buttonCloudsYes_active = cloudsObject.transform.GetChild(1).gameObject;
		buttonCloudsNo_inactive = cloudsObject.transform.GetChild(2).gameObject;
		buttonCloudsNo_active = cloudsObject.transform.GetChild(3).gameObject;

		GameObject galaxiesObject = configObjects.transform.GetChild(4).gameObject;
		buttonGalaxiesYes_inactive = galaxiesObject.transform.GetChild(0).gameObject;
		buttonGalaxiesYes_active = galaxiesObject.transform.GetChild(1).gameObject;
		buttonGalaxiesNo_inactive = galaxiesObject.transform.GetChild(2).gameObject;
		buttonGalaxiesNo_active = galaxiesObject.transform.GetChild(3).gameObject;

		// Loads and paints the current Globals values. enterConfigScreen repeats this right after
		// init, so the result is the same.
		config_satellites = Globals.config_satellites;
		config_trajectory = Globals.config_trajectory;
		config_stars = Globals.config_stars;
		config_clouds = Globals.config_clouds;
		config_galaxies = Globals.config_galaxies;

		// For a yes/no option, the Yes pair shows its active image when the value is true and the
		// No pair shows its active image when it is false; for example, false gives Yes inactive
		// and No active.
		buttonSatellitesYes_inactive.SetActive(!config_satellites);
		buttonSatellitesYes_active.SetActive(config_satellites);
		buttonSatellitesNo_inactive.SetActive(config_satellites);
		buttonSatellitesNo_active.SetActive(!config_satellites);
		
		// A level shows its active image only when it equals config_trajectory, and shows its
		// inactive image otherwise.
		buttonTrajectoriesHigh_inactive.SetActive(config_trajectory != ConfigDetail.High);
		buttonTrajectoriesHigh_active.SetActive(config_trajectory == ConfigDetail.High);
		buttonTrajectoriesMedium_inactive.SetActive(config_trajectory != ConfigDetail.Medium);
		buttonTrajectoriesMedium_active.SetActive(config_trajectory == ConfigDetail.Medium);
		buttonTrajectoriesLow_inactive.SetActive(config_trajectory != ConfigDetail.Low);
		buttonTrajectoriesLow_active.SetActive(config_trajectory == ConfigDetail.Low);
		
		buttonStarsYes_inactive.SetActive(!config_stars);
		buttonStarsYes_active.SetActive(config_stars);
		buttonStarsNo_inactive.SetActive(config_stars);
		buttonStarsNo_active.SetActive(!config_stars);
		
		buttonCloudsYes_inactive.SetActive(!config_clouds);
		buttonCloudsYes_active.SetActive(config_clouds);
		buttonCloudsNo_inactive.SetActive(config_clouds);
		buttonCloudsNo_active.SetActive(!config_clouds);
		
		buttonGalaxiesYes_inactive.SetActive(!config_galaxies);
		buttonGalaxiesYes_active.SetActive(config_galaxies);
		buttonGalaxiesNo_inactive.SetActive(config_galaxies);
		buttonGalaxiesNo_active.SetActive(!config_galaxies);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Button handler for the satellites choice: stores the pending value and repaints its four
	/// buttons. Globals are not touched until applyConfiguration.
	/// </summary>
	public void configArtificialSatellites(bool activate)
	{
		config_satellites = activate;
		buttonSatellitesYes_inactive.SetActive(!config_satellites);
		buttonSatellitesYes_active.SetActive(config_satellites);
		buttonSatellitesNo_inactive.SetActive(config_satellites);
		buttonSatellitesNo_active.SetActive(!config_satellites);
	}

	/// <summary>
	/// Takes the level as an int, as a UI event can pass it, and casts it to ConfigDetail without
	/// any check. A value that matches none of High, Medium or Low leaves all three inactive images
	/// showing and no active one.
	/// </summary>
	public void configTrajectoryDetail(int value)
	{
		config_trajectory = (ConfigDetail)value;
		buttonTrajectoriesHigh_inactive.SetActive(config_trajectory != ConfigDetail.High);
		buttonTrajectoriesHigh_active.SetActive(config_trajectory == ConfigDetail.High);
		buttonTrajectoriesMedium_inactive.SetActive(config_trajectory != ConfigDetail.Medium);
		buttonTrajectoriesMedium_active.SetActive(config_trajectory == ConfigDetail.Medium);
		buttonTrajectoriesLow_inactive.SetActive(config_trajectory != ConfigDetail.Low);
		buttonTrajectoriesLow_active.SetActive(config_trajectory == ConfigDetail.Low);
	}
	
	/// <summary>
	/// Follows the same pattern as configArtificialSatellites, for the stars option.
	/// </summary>
	public void configProceduralStars(bool activate)
	{
		config_stars = activate;
		buttonStarsYes_inactive.SetActive(!config_stars);
		buttonStarsYes_active.SetActive(config_stars);
		buttonStarsNo_inactive.SetActive(config_stars);
		buttonStarsNo_active.SetActive(!config_stars);
	}

	/// <summary>
	/// Follows the same pattern, for the clouds option.
	/// </summary>
	public void configMilkyWayClouds(bool activate)
	{
		config_clouds = activate;
		buttonCloudsYes_inactive.SetActive(!config_clouds);
		buttonCloudsYes_active.SetActive(config_clouds);
		buttonCloudsNo_inactive.SetActive(config_clouds);
		buttonCloudsNo_active.SetActive(!config_clouds);
	}
	
	/// <summary>
	/// Follows the same pattern, for the galaxies option.
	/// </summary>
	public void configProceduralGalaxies(bool activate)
	{
		config_galaxies = activate;
		buttonGalaxiesYes_inactive.SetActive(!config_galaxies);
		buttonGalaxiesYes_active.SetActive(config_galaxies);
		buttonGalaxiesNo_inactive.SetActive(config_galaxies);
		buttonGalaxiesNo_active.SetActive(!config_galaxies);
	}

	/// <summary>
	/// Commits the pending values, first to Globals and then to PlayerPrefs under keys named like
	/// the Globals fields. Booleans are written as 1 for true and 0 for false; the trajectory level
	/// is written as its ConfigDetail integer value.
	/// </summary>
	public void applyConfiguration()
	{
		Globals.config_satellites = config_satellites;
		Globals.config_trajectory = config_trajectory;
		Globals.config_stars = config_stars;
		Globals.config_clouds = config_clouds;
		Globals.config_galaxies = config_galaxies;

		if(Globals.config_satellites)
			PlayerPrefs.SetInt("config_satellites", 1);
		else
			PlayerPrefs.SetInt("config_satellites", 0);
		
		PlayerPrefs.SetInt("config_trajectory", (int)(Globals.config_trajectory));
		
		if(Globals.config_stars)
			PlayerPrefs.SetInt("config_stars", 1);
		else
			PlayerPrefs.SetInt("config_stars", 0);

		if(Globals.config_clouds)
			PlayerPrefs.SetInt("config_clouds", 1);
		else
			PlayerPrefs.SetInt("config_clouds", 0);
		
		if(Globals.config_galaxies)
			PlayerPrefs.SetInt("config_galaxies", 1);
		else
			PlayerPrefs.SetInt("config_galaxies", 0);
	}

	/// <summary>
	/// Discards pending edits by reloading them from Globals. Only the fields are reset here;
	/// enterConfigScreen repaints the buttons from Globals on the next visit.
	/// </summary>
	public void cancelConfiguration()
	{
		config_satellites = Globals.config_satellites;
		config_trajectory = Globals.config_trajectory;
		config_stars = Globals.config_stars;
		config_clouds = Globals.config_clouds;
		config_galaxies = Globals.config_galaxies;
	}

	/// <summary>
	/// Runs each time the screen opens. On the first call it runs init; on every call it reloads
	/// the pending values from Globals and repaints every button, so any edit not applied on an
	/// earlier visit is dropped.
	/// </summary>
	public void enterConfigScreen()
	{
		if (!initialized)
		{
			// init must come before the SetActive calls below, because they use the button fields
			// that init fills.
			init();
			initialized = true;
		}

		config_satellites = Globals.config_satellites;
		config_trajectory = Globals.config_trajectory;
		config_stars = Globals.config_stars;
		config_clouds = Globals.config_clouds;
		config_galaxies = Globals.config_galaxies;
		
		buttonSatellitesYes_inactive.SetActive(!config_satellites);
		buttonSatellitesYes_active.SetActive(config_satellites);
		buttonSatellitesNo_inactive.SetActive(config_satellites);
		buttonSatellitesNo_active.SetActive(!config_satellites);
		
		buttonTrajectoriesHigh_inactive.SetActive(config_trajectory != ConfigDetail.High);
		buttonTrajectoriesHigh_active.SetActive(config_trajectory == ConfigDetail.High);
		buttonTrajectoriesMedium_inactive.SetActive(config_trajectory != ConfigDetail.Medium);
		buttonTrajectoriesMedium_active.SetActive(config_trajectory == ConfigDetail.Medium);
		buttonTrajectoriesLow_inactive.SetActive(config_trajectory != ConfigDetail.Low);
		buttonTrajectoriesLow_active.SetActive(config_trajectory == ConfigDetail.Low);
		
		buttonStarsYes_inactive.SetActive(!config_stars);
		buttonStarsYes_active.SetActive(config_stars);
		buttonStarsNo_inactive.SetActive(config_stars);
		buttonStarsNo_active.SetActive(!config_stars);
		
		buttonCloudsYes_inactive.SetActive(!config_clouds);
		buttonCloudsYes_active.SetActive(config_clouds);
		buttonCloudsNo_inactive.SetActive(config_clouds);
		buttonCloudsNo_active.SetActive(!config_clouds);
		
		buttonGalaxiesYes_inactive.SetActive(!config_galaxies);
		buttonGalaxiesYes_active.SetActive(config_galaxies);
		buttonGalaxiesNo_inactive.SetActive(config_galaxies);
		buttonGalaxiesNo_active.SetActive(!config_galaxies);
	}
}
