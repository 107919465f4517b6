/*
 * Keeps a fixed-size registry of launched spaceships and builds each launch from template child
 * objects. Start reads 38 children by sibling index into named fields and allocates the array. The
 * launch methods then choose a booster, module and equipment set per model type and instantiate a
 * fresh copy of spaceshipGameObject. They hand everything to a new Spaceship in the next free slot
 * and advance the count. Start must run before any launch method, since the array only exists
 * after it. busyLaunchDate searches the same filled range to reject launch times that are too
 * close together.
 */
using System;
using System.Numerics;
using UnityEngine;


public class SpaceshipList : MonoBehaviour {
	/// <summary>
	/// Upper bound on slots; both interactive launch methods silently do nothing once it is
	/// reached.
	/// </summary>
	private const int MAX_SPACESHIPS = 100;
	/// <summary>
	/// Number of filled slots, which is also the index of the next free one. busyLaunchDate only
	/// scans below it.
	/// </summary>
	public int nSpaceships;
	/// <summary>
	/// Advanced together with nSpaceships by the two interactive launch methods, but not by
	/// launchArtificialSatellites.
	/// </summary>
	int spaceshipCounter;
	public Spaceship[] spaceships;

	public GameObject liftOffPlatform;
	public GameObject spaceshipGameObject;

	GameObject SpaceShuttle, STS_BoosterRocket, STS_ExternalTank;
	GameObject SLS_BoosterRocket, SLS_MainModule, SLS_MainEngines, SLS_Fairing;
	GameObject Orion_PusherPlate, Orion_Fuel, Orion_FuelSpine, Orion_Payload;

	GameObject Daedalus_PhaseI, Daedalus_PhaseII;
	GameObject Antimatter_Exhaust, Antimatter_Fuel, Antimatter_Payload;
	GameObject Ramjet;
	GameObject X33, NuclearFerry_Exhaust, NuclearFerry_Fuel, NuclearFerry_Payload;
	GameObject LewisIonRocketLander, LewisIonRocket_MainModule, LewisIonRocket_Habitation, LewisIonRocket_Fuel;

	GameObject AlcubierreWarpShip;
	GameObject Falcon_Rocket, Falcon_Interstage, Falcon_StageII;
	GameObject TeslaRoadster;
	GameObject Sputnik, Hubble, ISS, Kepler, TESS, JamesWebb;

	void Start () {
		// Children are fetched purely by position, so the hierarchy order must match these indices
		// exactly, and a parent with fewer than 38 children fails here. Only spaceshipGameObject
		// and the satellite templates are instantiated in this class; the other objects are passed
		// on as they are.
		liftOffPlatform = gameObject.transform.GetChild(0).gameObject;
		spaceshipGameObject = gameObject.transform.GetChild(1).gameObject;
		STS_BoosterRocket = gameObject.transform.GetChild(2).gameObject;
		STS_ExternalTank = gameObject.transform.GetChild(3).gameObject;
		SpaceShuttle = gameObject.transform.GetChild(4).gameObject;
		SLS_BoosterRocket = gameObject.transform.GetChild(5).gameObject;
		SLS_MainModule = gameObject.transform.GetChild(6).gameObject;
		SLS_MainEngines = gameObject.transform.GetChild(7).gameObject;
		SLS_Fairing = gameObject.transform.GetChild(8).gameObject;
		Orion_PusherPlate = gameObject.transform.GetChild(9).gameObject;
		Orion_Fuel = gameObject.transform.GetChild(10).gameObject;
		Orion_FuelSpine = gameObject.transform.GetChild(11).gameObject;
		Orion_Payload = gameObject.transform.GetChild(12).gameObject;
		X33 = gameObject.transform.GetChild(13).gameObject;
		Daedalus_PhaseI = gameObject.transform.GetChild(14).gameObject;
		Daedalus_PhaseII = gameObject.transform.GetChild(15).gameObject;
		Antimatter_Exhaust = gameObject.transform.GetChild(16).gameObject;
		Antimatter_Fuel = gameObject.transform.GetChild(17).gameObject;
		Antimatter_Payload = gameObject.transform.GetChild(18).gameObject;
		Ramjet = gameObject.transform.GetChild(19).gameObject;
		Falcon_Rocket = gameObject.transform.GetChild(20).gameObject;
		Falcon_Interstage = gameObject.transform.GetChild(21).gameObject;
		Falcon_StageII = gameObject.transform.GetChild(22).gameObject;
		TeslaRoadster = gameObject.transform.GetChild(23).gameObject;
		NuclearFerry_Exhaust = gameObject.transform.GetChild(24).gameObject;
		NuclearFerry_Fuel = gameObject.transform.GetChild(25).gameObject;
		NuclearFerry_Payload = gameObject.transform.GetChild(26).gameObject;
		LewisIonRocketLander = gameObject.transform.GetChild(27).gameObject;
		LewisIonRocket_MainModule = gameObject.transform.GetChild(28).gameObject;
		LewisIonRocket_Habitation = gameObject.transform.GetChild(29).gameObject;
		LewisIonRocket_Fuel = gameObject.transform.GetChild(30).gameObject;
		AlcubierreWarpShip = gameObject.transform.GetChild(31).gameObject;
		Sputnik = gameObject.transform.GetChild(32).gameObject;
		Hubble = gameObject.transform.GetChild(33).gameObject;
		ISS = gameObject.transform.GetChild(34).gameObject;
		Kepler = gameObject.transform.GetChild(35).gameObject;
		TESS = gameObject.transform.GetChild(36).gameObject;
		JamesWebb = gameObject.transform.GetChild(37).gameObject;

		// The array is allocated here, so any launch call before Start reaches a null array.
		spaceships = new Spaceship[MAX_SPACESHIPS];
	}

	void Update () {
		
	}

	/// <summary>
	/// Builds a spaceship without a booster stage, using the model type passed in. It clears any
	/// selected Lagrange point first.
	/// </summary>
	public void launchFreeFlightSpaceship(SpaceshipModelType spaceshipModelType)
	{
		Globals.selectedLagrangePoint = LagrangePoint.None;
		GameObject[] payloadModules = null;
		GameObject payloadEquipment = null;

		if (nSpaceships < MAX_SPACESHIPS)
		{
			spaceships[nSpaceships] = new Spaceship();

			// Model types with no case leave both module and equipment null. WarpShip sets only
			// the equipment, so its module array stays null.
			switch(spaceshipModelType) {
			case SpaceshipModelType.STS:
				payloadModules = new GameObject[1];
				payloadModules[0] = STS_ExternalTank;
				payloadEquipment = SpaceShuttle;
				break;
			case SpaceshipModelType.FalconHeavy:
				payloadModules = new GameObject[3];
				payloadModules[0] = Falcon_Rocket;
				payloadModules[1] = Falcon_Interstage;
				payloadModules[2] = Falcon_StageII;
				// A fairing object from the other rocket family is reused here as equipment.
				// Several cases likewise share X33 as equipment, so the same template goes to
				// several model types.
				payloadEquipment = SLS_Fairing;
				break;
			case SpaceshipModelType.NuclearFerry:
				payloadModules = new GameObject[3];
				payloadModules[0] = NuclearFerry_Exhaust;
				payloadModules[1] = NuclearFerry_Fuel;
				payloadModules[2] = NuclearFerry_Payload;
				payloadEquipment = X33;
				break;
			case SpaceshipModelType.LewisIonRocket:
				payloadModules = new GameObject[3];
				payloadModules[0] = LewisIonRocket_MainModule;
				payloadModules[1] = LewisIonRocket_Habitation;
				payloadModules[2] = LewisIonRocket_Fuel;
				payloadEquipment = LewisIonRocketLander;
				break;
			case SpaceshipModelType.ProjectOrion:
				payloadModules = new GameObject[4];
				payloadModules[0] = Orion_PusherPlate;
				payloadModules[1] = Orion_Fuel;
				payloadModules[2] = Orion_FuelSpine;
				payloadModules[3] = Orion_Payload;
				payloadEquipment = X33;
				break;
			case SpaceshipModelType.ProjectDaedalus:
				payloadModules = new GameObject[2];
				payloadModules[0] = Daedalus_PhaseI;
				payloadModules[1] = Daedalus_PhaseII;
				payloadEquipment = X33;
				break;
			case SpaceshipModelType.AntimatterRocket:
				payloadModules = new GameObject[3];
				payloadModules[0] = Antimatter_Exhaust;
				payloadModules[1] = Antimatter_Fuel;
				payloadModules[2] = Antimatter_Payload;
				payloadEquipment = X33;
				break;
			case SpaceshipModelType.BussardRamjet:
				payloadModules = new GameObject[1];
				payloadModules[0] = Ramjet;
				payloadEquipment = X33;
				break;
			case SpaceshipModelType.WarpShip:
				payloadEquipment = AlcubierreWarpShip;
				break;
			}


			// Each launch gets its own copy of spaceshipGameObject. The counters advance only
			// after this call returns.
			spaceships[nSpaceships].launchFreeFlightSpaceship(Instantiate(spaceshipGameObject), payloadModules, payloadEquipment, spaceshipModelType);

			nSpaceships++;
			spaceshipCounter++;
		}

	}

	/// <summary>
	/// Same slot handling as launchFreeFlightSpaceship, but the model comes from the static
	/// SpaceshipDesignScreen.spaceshipModelType and a booster plus launching modules are added.
	/// </summary>
	public void launchSpaceship()
	{
		GameObject boosterRocket = null;
		GameObject[] lanchingModules = null;
		GameObject[] payloadModules = null;
		GameObject payloadEquipment = null;

		if (nSpaceships < MAX_SPACESHIPS)
		{
			spaceships[nSpaceships] = new Spaceship();

			switch(SpaceshipDesignScreen.spaceshipModelType) {
			case SpaceshipModelType.STS:
				// STS leaves lanchingModules null and relies on the booster, tank and orbiter
				// alone.
				boosterRocket = STS_BoosterRocket;
				payloadModules = new GameObject[1];
				payloadModules[0] = STS_ExternalTank;
				payloadEquipment = SpaceShuttle;
				break;
			case SpaceshipModelType.FalconHeavy:
				// The same object serves as booster and as the first launching module.
				boosterRocket = Falcon_Rocket;
				lanchingModules = new GameObject[3];
				lanchingModules[0] = Falcon_Rocket;
				lanchingModules[1] = Falcon_Interstage;
				lanchingModules[2] = SLS_Fairing;

				payloadModules = new GameObject[1];
				payloadModules[0] = Falcon_StageII;
				payloadEquipment = TeslaRoadster;
				break;
			case SpaceshipModelType.NuclearFerry:
				// Every case from here on uses the same booster and three-module launch stack and
				// differs only in its payload.
				boosterRocket = SLS_BoosterRocket;
				lanchingModules = new GameObject[3];
				lanchingModules[0] = SLS_MainModule;
				lanchingModules[1] = SLS_MainEngines;
				lanchingModules[2] = SLS_Fairing;

				payloadModules = new GameObject[3];
				payloadModules[0] = NuclearFerry_Exhaust;
				payloadModules[1] = NuclearFerry_Fuel;
				payloadModules[2] = NuclearFerry_Payload;
				payloadEquipment = X33;
				break;
			case SpaceshipModelType.LewisIonRocket:
				boosterRocket = SLS_BoosterRocket;
				lanchingModules = new GameObject[3];
				lanchingModules[0] = SLS_MainModule;
				lanchingModules[1] = SLS_MainEngines;
				lanchingModules[2] = SLS_Fairing;

				payloadModules = new GameObject[3];
				payloadModules[0] = LewisIonRocket_MainModule;
				payloadModules[1] = LewisIonRocket_Habitation;
				payloadModules[2] = LewisIonRocket_Fuel;
				payloadEquipment = LewisIonRocketLander;
				break;
			case SpaceshipModelType.ProjectOrion:
				boosterRocket = SLS_BoosterRocket;
				lanchingModules = new GameObject[3];
				lanchingModules[0] = SLS_MainModule;
				lanchingModules[1] = SLS_MainEngines;
				lanchingModules[2] = SLS_Fairing;

				payloadModules = new GameObject[4];
				payloadModules[0] = Orion_PusherPlate;
				payloadModules[1] = Orion_Fuel;
				payloadModules[2] = Orion_FuelSpine;
				payloadModules[3] = Orion_Payload;
				payloadEquipment = X33;
				break;
			case SpaceshipModelType.ProjectDaedalus:
				boosterRocket = SLS_BoosterRocket;
				lanchingModules = new GameObject[3];
				lanchingModules[0] = SLS_MainModule;
				lanchingModules[1] = SLS_MainEngines;
				lanchingModules[2] = SLS_Fairing;

				payloadModules = new GameObject[2];
				payloadModules[0] = Daedalus_PhaseI;
				payloadModules[1] = Daedalus_PhaseII;
				payloadEquipment = X33;
				break;
			case SpaceshipModelType.AntimatterRocket:
				boosterRocket = SLS_BoosterRocket;
				lanchingModules = new GameObject[3];
				lanchingModules[0] = SLS_MainModule;
				lanchingModules[1] = SLS_MainEngines;
				lanchingModules[2] = SLS_Fairing;

				payloadModules = new GameObject[3];
				payloadModules[0] = Antimatter_Exhaust;
				payloadModules[1] = Antimatter_Fuel;
				payloadModules[2] = Antimatter_Payload;
				payloadEquipment = X33;
				break;
			case SpaceshipModelType.BussardRamjet:
				boosterRocket = SLS_BoosterRocket;
				lanchingModules = new GameObject[3];
				lanchingModules[0] = SLS_MainModule;
				lanchingModules[1] = SLS_MainEngines;
				lanchingModules[2] = SLS_Fairing;

				payloadModules = new GameObject[1];
				payloadModules[0] = Ramjet;
				payloadEquipment = X33;
				break;
			case SpaceshipModelType.WarpShip:
				boosterRocket = SLS_BoosterRocket;
				lanchingModules = new GameObject[3];
				lanchingModules[0] = SLS_MainModule;
				lanchingModules[1] = SLS_MainEngines;
				lanchingModules[2] = SLS_Fairing;

				payloadEquipment = AlcubierreWarpShip;
				break;
			}

			// Unlike the free-flight path, the model type is not passed to Spaceship here.
			spaceships[nSpaceships].launchSpaceship(Instantiate(spaceshipGameObject), boosterRocket, lanchingModules, payloadModules, payloadEquipment);

			nSpaceships++;
			spaceshipCounter++;
		}

	}

	/// <summary>
	/// Adds six preset satellites, one after another, with no check against MAX_SPACESHIPS, so at
	/// least six slots must be free. Each call post-increments nSpaceships, so the slot just filled
	/// is the one whose method runs.
	/// </summary>
	public void launchArtificialSatellites()
	{
		DateTime launchDate;
		DateTime decomposeDate;
		// DateTime.MaxValue serves as the decompose date for every satellite except the last,
		// which gets its own before its call.
		decomposeDate = DateTime.MaxValue;

		// new DateTime yields an Unspecified kind, and SpecifyKind marks the value as UTC without
		// shifting it.
		launchDate = DateTime.SpecifyKind(new DateTime(1998, 11, 20, 0, 0, 0), DateTimeKind.Utc);
		spaceships[nSpaceships] = new Spaceship();
		spaceships[nSpaceships++].launchArtificialSatellite(Instantiate(ISS), Universe.earth, "ISS", launchDate, decomposeDate, 0.0, 6.783e+06, 0.0001945, 28.2003, 89.4809, 245.8628);
		launchDate = DateTime.SpecifyKind(new DateTime(1990, 4, 24, 0, 0, 0), DateTimeKind.Utc);
		spaceships[nSpaceships] = new Spaceship();
		spaceships[nSpaceships++].launchArtificialSatellite(Instantiate(Hubble), Universe.earth, "Hubble", launchDate, decomposeDate, 0.0, 6.9175e+06, 0.000287, 28.47, 176.23, 82.61);
		launchDate = DateTime.SpecifyKind(new DateTime(2018, 4, 18, 22, 51, 0), DateTimeKind.Utc);
		spaceships[nSpaceships] = new Spaceship();
		spaceships[nSpaceships++].launchArtificialSatellite(Instantiate(TESS), Universe.earth, "TESS", launchDate, decomposeDate, 0.0, 2.4e+08, 0.55, 37.0, 0.0, 0.0);
		launchDate = DateTime.SpecifyKind(new DateTime(2021, 3, 30, 0, 0, 0), DateTimeKind.Utc);
		spaceships[nSpaceships] = new Spaceship();
		spaceships[nSpaceships++].launchArtificialSatellite(Instantiate(JamesWebb), Universe.earth, "James Webb", launchDate, decomposeDate, 3.1558152e+07, 1.477978e+09, 0.0, -23.439, 0.0, 188.0);
		launchDate = DateTime.SpecifyKind(new DateTime(2009, 3, 7, 3, 49, 57), DateTimeKind.Utc);
		spaceships[nSpaceships] = new Spaceship();
		// This entry uses Universe.sun as its parent body, while the others use Universe.earth.
		spaceships[nSpaceships++].launchArtificialSatellite(Instantiate(Kepler), Universe.sun, "Kepler", launchDate, decomposeDate, 0.0, 1.5158967377428482e+11, 0.036116, 0.44747, -11.26064, 294.04);
		launchDate = DateTime.SpecifyKind(new DateTime(1957, 10, 4, 0, 0, 0), DateTimeKind.Utc);
		decomposeDate = DateTime.SpecifyKind(new DateTime(1958, 1, 4, 0, 0, 0), DateTimeKind.Utc);
		spaceships[nSpaceships] = new Spaceship();
		spaceships[nSpaceships++].launchArtificialSatellite(Instantiate(Sputnik), Universe.earth, "Sputnik 1", launchDate, decomposeDate, 0.0, 6.955e+06, 0.05201, 65.1, 45.0, 20.0);
	}

	/// <summary>
	/// Returns true as soon as any filled slot lifted off less than Constants.secondsToTicks ticks
	/// from launchDate, in either direction. With no spaceships the loop never runs and the result
	/// is false.
	/// </summary>
	public bool busyLaunchDate(DateTime launchDate)
	{
		bool busy = false;

		for (int i=0; i<nSpaceships; i++)
		{
			if (Math.Abs(launchDate.Ticks - spaceships[i].liftOffDate.Ticks) < Constants.secondsToTicks)
			{
				busy = true;
				break;
			}
		}

		return busy;
	}
}
