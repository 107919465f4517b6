/*
 * Runs the scene's per-frame universe update and provides the handlers that UI buttons call. Start
 * stores the manager components in Universe's static fields and loads display settings from
 * PlayerPrefs. The first Update then loads the universe, places the space camera on the starting
 * object and switches to the main menu. That switch deactivates this object, so Update pauses
 * until ExitMainMenuScreen turns it back on. Each later Update refreshes positions and scale.
 * Above a Lorentz-factor threshold it also contracts relativistic space along the ship's heading
 * and tints the background by a Doppler factor. Most other methods set Globals flags or switch
 * screens and cameras in matching enter/exit pairs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UniverseManager : MonoBehaviour {

	/// <summary>
	/// Starting indices passed to getObject on the first Update; they choose the object the space
	/// camera opens on.
	/// </summary>
	public short initialSolarSystemIndex = 0;
	public short initialPlanetIndex = 2;
	public short initialSatelliteIndex = -1;
	private short initialStarIndex = 0;
	/// <summary>
	/// Set at the end of the one-time setup in Update so that setup runs only once.
	/// </summary>
	private bool initialized = false;

	// Use this for initialization
	private void Start () {
		// These static references are filled in Start so Update and every button handler can reach
		// the managers; TimeManager and SpaceshipManager are searched on this object and its
		// parents.
		Universe.universeManager = GetComponent<UniverseManager>();
		Universe.timeManager = GetComponentInParent<TimeManager>();
		Universe.spaceshipManager = GetComponentInParent<SpaceshipManager>();
		// PlayerPrefs holds ints, so flags are stored as zero or non-zero; the second argument is
		// the default when the key is missing, which starts satellites off and stars, clouds and
		// galaxies on.
		Globals.config_satellites = PlayerPrefs.GetInt("config_satellites", 0) != 0;
		Globals.config_trajectory = (ConfigDetail)PlayerPrefs.GetInt("config_trajectory", 1);
		Globals.config_stars = PlayerPrefs.GetInt("config_stars", 1) != 0;
		Globals.config_clouds = PlayerPrefs.GetInt("config_clouds", 1) != 0;
		Globals.config_galaxies = PlayerPrefs.GetInt("config_galaxies", 1) != 0;
	}

	// Update is called once per frame
	private void Update () {
		if (!initialized) {
			// The universe must be loaded before Universe.solarSystems is indexed a few lines
			// below.
			Universe.LoadUniverse(gameObject);
			IAP_Manager.initUnlockedObjects();
			Universe.spaceCameraComponent.setOrientation(-(float)Math.PI/4,0);
			SpaceObject initialObject = Universe.solarSystems[initialSolarSystemIndex].getObject(initialStarIndex, initialPlanetIndex, initialSatelliteIndex);
			// The camera starts 2.5 radii from the object's centre in scaled units, e.g. radius 4
			// with Scale 1 gives a distance of 10.
			Universe.spaceCameraComponent.init(initialObject.gameObject, Globals.Scale * 2.5f * initialObject.radius);
			initialized = true;
			MainScreenView(true);
			Universe.mainMenuCameraComponent.LoadRandomObject();
			// This call deactivates this gameObject, so after this frame Update is not called
			// again until ExitMainMenuScreen reactivates it.
			EnterMainMenuScreen();
		}
		Universe.UpdatePositions();
		// Applied every frame so changes to Globals.Scale take effect on the whole observable
		// universe at once.
		Universe.observableUniverse.transform.localScale = Vector3.one * Globals.Scale;
		if (Globals.lorentzFactor > Constants.lorentzFactorThreshold) {
			Vector3 lorentzTransformScale = Vector3.one;
			// Pointing the local y axis along the ship's heading makes the y scale below contract
			// space only along the direction of travel.
			Universe.relativisticSpace.transform.up = Globals.spaceshipDirection;
			// For example, a lengthContraction of 0.4 gives a y scale of 0.6.
			lorentzTransformScale.y = 1.0f - Globals.lengthContraction;
			Universe.relativisticSpace.transform.localScale = lorentzTransformScale;

			Universe.observableUniverse.transform.rotation = Quaternion.identity;

			float spaceshipAlignment;
			// In cockpit mode the view direction is the camera's forward vector. Otherwise the
			// camera's local position direction is used. In both cases alignment is +1 when the
			// view looks along the heading.
			if (Globals.cockpitMode) {
				spaceshipAlignment = -Vector3.Dot(Globals.spaceshipDirection, -Universe.spaceCameraComponent.transform.forward);
			} else {
				spaceshipAlignment = -Vector3.Dot(Globals.spaceshipDirection, Universe.spaceCameraComponent.transform.localPosition.normalized);
			}
			// Relativistic Doppler factor 1/(γ(1 − v·cosθ/c)). With alignment 0 and γ = 2 it is
			// 0.5, and getStarColor(6000, 0.5) gives an effective temperature of about 311, which
			// maps to an orange tint.
			float dopplerFactor = (float)(1.0/(Globals.lorentzFactor * (1 - Globals.spaceshipSpeed * spaceshipAlignment / Constants.c)));
			Globals.backgroundDopplerColor = Utils.getStarColor(6000f, dopplerFactor);
		} else {
			// Below the threshold both effects are undone, so leaving relativistic speed restores
			// normal space and an untinted background.
			Universe.relativisticSpace.transform.localScale = Vector3.one;
			Globals.backgroundDopplerColor = Color.white;
		}
	}

	public void ChangeTimeDirection() {
		// Multiplying by −1 flips the sign on every call, so two calls restore the original
		// direction.
		Globals.timeDirection *= -1;
	}
	
	public void SetTimeFastForward(bool status) {
		// Turning fast-forward off also resets timeScale to 1, so no accelerated rate carries
		// over.
		Globals.fastforward = status;
		if (!status) {
			Globals.timeScale = 1;
		}
	}

	public void MainScreenView(bool isMainScreenActive) {
		Globals.mainScreenView = isMainScreenActive;
	}

	public void switchCinematicModeStatus() {
		// Steps through the enum values in declaration order and wraps back to Inactive after
		// CinematicCamera.
		if (Globals.cinematicModeStatus < CinematicModeStatus.CinematicCamera) {
			Globals.cinematicModeStatus++;
		} else {
			Globals.cinematicModeStatus = CinematicModeStatus.Inactive;
		}
	}

	public void buttonPressed() {
		Globals.pressingButton = true;
	}

	public void buttonReleased() {
		Globals.pressingButton = false;
	}

	public void launchWindowSelect() {
		Globals.selectLaunchWindow = true;
	}

	public void launchWindowExit() {
		Globals.selectLaunchWindow = false;
	}

	public void EnterObjectInfoScreen() {
		// The object info camera loads the surface instance of the space camera's current target.
		// The main camera and the observable universe are disabled while that screen is shown.
		Universe.objectInfoCameraComponent.LoadObject(Universe.spaceCameraComponent.targetComponent.getSurfaceInstance());
		Globals.mainScreenView = false;
		InterfaceManager.mainScreen.SetActive(false);
		InterfaceManager.objectInfoScreen.SetActive(true);
		Universe.mainCamera.SetActive(false);
		Universe.objectInfoCamera.SetActive(true);
		Universe.observableUniverse.SetActive(false);
		Universe.timeManager.triggerAd();
	}

	public void ExitObjectInfoScreen() {
		// Reverses each step of EnterObjectInfoScreen; no ad is triggered on the way out.
		Universe.objectInfoCameraComponent.ClearObject();
		Globals.mainScreenView = true;
		InterfaceManager.objectInfoScreen.SetActive(false);
		InterfaceManager.mainScreen.SetActive(true);
		Universe.objectInfoCamera.SetActive(false);
		Universe.mainCamera.SetActive(true);
		Universe.observableUniverse.SetActive(true);
	}

	public void EnterMainMenuScreen() {
		Universe.mainCamera.SetActive(false);
		Universe.mainMenuCamera.SetActive(true);
		// Disabling this object stops Update, so the universe is not advanced while the menu is
		// shown.
		transform.gameObject.SetActive(false);
		Globals.mainScreenView = false;
	}

	public void ExitMainMenuScreen() {
		Globals.mainScreenView = true;
		Universe.mainMenuCamera.SetActive(false);
		Universe.mainCamera.SetActive(true);
		transform.gameObject.SetActive(true);
	}

	public void EnterSpaceshipDesignScreen() {
		InterfaceManager.spaceshipDesignScreen.SetActive(true);
		InterfaceManager.mainScreen.SetActive(false);
		Globals.mainScreenView = false;
		// Spaceship design setup runs after the design screen is activated and the main screen
		// hidden.
		Universe.spaceshipManager.initSpaceshipDesign();
		Universe.timeManager.triggerAd();
	}

	public void ExitProgram() {
		Application.Quit();
	}

	public void OpenURL(string url){
		Application.OpenURL (url);
	}

	public void OpenWikipedia () {
		// The link is opened only when the target has a non-empty URL.
		if (Universe.spaceCameraComponent.targetComponent.infoUrl != "") {
			Application.OpenURL(Universe.spaceCameraComponent.targetComponent.infoUrl);
		}
	}

	public void OpenNasaInfo () {
		if (Universe.spaceCameraComponent.targetComponent.infoUrlNasa != "") {
			Application.OpenURL(Universe.spaceCameraComponent.targetComponent.infoUrlNasa);
		}
	}

	public void BuyFullVersion() {
		IAP_Manager.BuyFullVersion();
	}

	public void UnlockSelectedContent() {
		int solarSystemIndex = 0;
		int planetIndex = 2;
		// When the design screen is open the unlock uses the chosen destination; otherwise it uses
		// the camera's current target.
		if (InterfaceManager.spaceshipDesignScreen.activeSelf) {
			solarSystemIndex = SpaceshipDesignScreen.destinationSolarSystemIndex;
			planetIndex = SpaceshipDesignScreen.destinationPlanetIndex;
		} else {
			solarSystemIndex = Universe.spaceCameraComponent.targetComponent.solarSystemIndex;
			planetIndex = Universe.spaceCameraComponent.targetComponent.planetIndex;
		}
		IAP_Manager.unlockObject(solarSystemIndex,planetIndex);
	}

	public void enableSound() {
		Globals.soundEnabled = true;
		// The sound setting is persisted as 1 or 0 under "SoundEnabled" so it survives restarts.
		PlayerPrefs.SetInt("SoundEnabled", 1);
	}

	public void disableSound() {
		Globals.soundEnabled = false;
		PlayerPrefs.SetInt("SoundEnabled", 0);
	}

	public void tryReconnect() {
		// Purchasing is reinitialized only while the store is not connected.
		if (!IAP_Manager.connected) {
			Universe.iapManager.InitializePurchasing();
		}
	}

	public void takeScreenshot() {
		// DateTime ticks are 100 ns, so dividing by 1,000,000 gives a name that changes every 0.1
		// s.
		ScreenCapture.CaptureScreenshot("Screenshot_"+DateTime.Now.Ticks/1000000+".png");
		Globals.newMessageText = "Screenshot stored: "+Application.persistentDataPath;
		Globals.newMessage = true;
	}

	public void setCampaignMode(bool playMode) {
		Globals.campaignMode = playMode;
	}
}
