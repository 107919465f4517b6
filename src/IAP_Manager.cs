using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Unity IAP listener that drives the store buttons and keeps the unlock state. The flags are
/// static so that other screens can read them without holding a reference to this component.
/// </summary>
public class IAP_Manager : MonoBehaviour, IStoreListener
{	public static bool connected = false;
	public static bool purchasedFullVersion = false;
    /// <summary>
    /// Indexed by the planet index within solar system 0. unlockObject(int,int) writes only indexes
    /// 0 to 4.
    /// </summary>
    public static bool[] unlockedPlanet = {false,false,true,false,false,false,false,false,false,false,false,false,false};//Only Earth unlocked from start
	public static bool[] unlockedSolarSystem = {true,false,false,false,false}; 
    /// <summary>
    /// Indexed by (int)SpaceshipDesignScreen.spaceshipModelType in Update. A false entry shows the
    /// full-version prompt unless the full version is purchased.
    /// </summary>
    public static bool[] unlockedSpaceship = {true,true,true,false,false,false,false,false,false};

	GameObject buyFullVersionButton;
	// General product identifier for the non-consumable full version product.
	// Use this handle in the code to reference which product to purchase. Also use this value 
	// when defining the Product Identifier on the store.
	public static string kProductFullVersion = "full_version";

	GameObject connectionStatus;
	GameObject unlockPlanetButton;
	GameObject unlockStarSystemButton;
	Text fullVersionPriceText;
	Text connectionStatusText;
	Text connectionStatusAuxText;
	Button connectionStatusButton;


	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	const int MAX_UNLOCKABLE_PLANET=4;//from 0 to 4
	const int MAX_UNLOCKABLE_SOLAR_SYSTEM=4;//from 0 to 4

    void Start()
	{	
		// Every lookup below uses fixed child positions, so reordering children in the scene
		// hierarchy breaks these references.
		GameObject canvas=gameObject.transform.GetChild(0).gameObject;
		buyFullVersionButton=canvas.transform.GetChild(0).GetChild(0).gameObject;
		unlockPlanetButton=canvas.transform.GetChild(1).GetChild(0).gameObject;
		unlockStarSystemButton=canvas.transform.GetChild(1).GetChild(1).gameObject;
		
		connectionStatus=canvas.transform.GetChild(2).GetChild(0).gameObject;
		fullVersionPriceText=buyFullVersionButton.transform.GetChild(2).GetComponent<Text>();
		connectionStatusButton = connectionStatus.GetComponent<Button>();
		connectionStatusText = connectionStatus.transform.GetChild(0).GetComponent<Text>();
		connectionStatusAuxText = connectionStatus.transform.GetChild(1).GetComponent<Text>();

		Universe.iapManager=this;
		// Must run after the lookups above, because it calls setTryingToConnect, which writes to
		// those Text and Button references.
		InitializePurchasing();
		
		// Everything starts hidden and the canvas is activated last, so no button flashes before
		// the first Update picks what to show.
		buyFullVersionButton.SetActive(false);
		unlockPlanetButton.SetActive(false);
		unlockStarSystemButton.SetActive(false);
		connectionStatus.SetActive(false);
		canvas.SetActive(true);
	}

	void setConnectionFailure()
	{
		connectionStatusText.text="Connection Failure";
		connectionStatusText.color=Color.red;
		connectionStatusAuxText.text="Couldn't connect to server\nPress to retry";
		connectionStatusButton.interactable=true;
		connected=false;
	}

	void setTryingToConnect()
	{
		connectionStatusText.text="Conecting...";
		connectionStatusText.color=Color.cyan;
		connectionStatusAuxText.text="Trying to connect";
		connectionStatusButton.interactable=false;
		connected=false;
	}

	void Update()
	{	bool showGetFullVersion=false;
		bool showGetFullVersionSpaceship=false;
		bool showUnlockPlanet=false;
		bool showUnlockStarSystem=false;

		if(InterfaceManager.mainScreen.activeSelf)
		{	if(Globals.requestSpaceship && purchasedFullVersion==false)//We only use spaceships on full version
			{	showGetFullVersion=true;
			}
			else if(Universe.spaceCameraComponent.targetComponent!=null && Globals.campaignMode)
			{	if(Universe.spaceCameraComponent.targetComponent.unlockedObject==false && (Universe.spaceCameraComponent.getDistaceFromTarget()<Universe.spaceCameraComponent.targetComponent.hillSphereRadius))
				{	if(Universe.spaceCameraComponent.targetComponent.objectType==spaceObjectType.PLANET)
					{	showUnlockPlanet=true;
					}
					else if(Universe.spaceCameraComponent.targetComponent.objectType==spaceObjectType.STAR_SYSTEM)
					{	showUnlockStarSystem=true;
					}
				}
			}
		}
		else if(InterfaceManager.spaceshipDesignScreen.activeSelf)
		{	if(unlockedSpaceship[(int)SpaceshipDesignScreen.spaceshipModelType]==false && purchasedFullVersion==false)
			{	showGetFullVersionSpaceship=true;
			}
			else if(Globals.campaignMode)
			{	int solarSystemIndex=Universe.spaceshipDesign.destination.solarSystemIndex;
				if(Universe.solarSystems[solarSystemIndex].barycenter.unlockedObject==false)
				{	showUnlockStarSystem=true;
				}
				else if(Universe.spaceshipDesign.destination.unlockedObject==false)
				{	showUnlockPlanet=true;
				}
			}

            // This only ever raises the flag. A flag that is already set is left untouched here.
            if(Globals.launchDisabled==false)
            {   Globals.launchDisabled=showUnlockPlanet || showGetFullVersion || showGetFullVersionSpaceship;
            }
        }
        else if(InterfaceManager.configScreen.activeSelf || InterfaceManager.modeSelectionScreen.activeSelf)
        {   if(purchasedFullVersion==false)
            {   showGetFullVersion=true;
            }
        }

		// Both cases lead to the same buy button, so they are merged before choosing what to show.
		showGetFullVersion=(showGetFullVersion || showGetFullVersionSpaceship);

		if(showGetFullVersion)
		{	unlockPlanetButton.SetActive(false);
			unlockStarSystemButton.SetActive(false);
			// Exactly one of the buy button and the connection status is active at a time.
			buyFullVersionButton.SetActive(connected);
			connectionStatus.SetActive(!connected);//If not connected we show connection status instead of the buy button
		}
		else
		{	buyFullVersionButton.SetActive(false);
			connectionStatus.SetActive(false);

			if(showUnlockPlanet==true || showUnlockStarSystem==true)
			{	unlockPlanetButton.SetActive(showUnlockPlanet);
				unlockStarSystemButton.SetActive(showUnlockStarSystem);
			}
			else
            {   unlockPlanetButton.SetActive(false);
				unlockStarSystemButton.SetActive(false);
			}
		}
	}

    
    public void InitializePurchasing()
    {   unlockedSpaceship[0]=true;
		unlockedSpaceship[1]=true;
		unlockedPlanet[2]=true;
		unlockedSolarSystem[0]=true;

        //Loads unlocked planets
		if(PlayerPrefs.GetInt("UnlockedMercury",0)==1)
		{	unlockedPlanet[0]=true;
		}
		if(PlayerPrefs.GetInt("UnlockedVenus",0)==1)
		{	unlockedPlanet[1]=true;
		}
		if(PlayerPrefs.GetInt("UnlockedMars",0)==1)
		{	unlockedPlanet[3]=true;
		}
        if(PlayerPrefs.GetInt("UnlockedCeres",0)==1)
		{	unlockedPlanet[4]=true;
		}

        //Loads unlocked solar systems
		if(PlayerPrefs.GetInt("UnlockedProximaCentauri",0)==1)
		{	unlockedSolarSystem[1]=true;
		}
		if(PlayerPrefs.GetInt("UnlockedAlphaCentauri",0)==1)
		{	unlockedSolarSystem[2]=true;
		}
		if(PlayerPrefs.GetInt("UnlockedSirius",0)==1)
		{	unlockedSolarSystem[3]=true;
		}
		if(PlayerPrefs.GetInt("UnlockedEpsilonEridani",0)==1)
		{	unlockedSolarSystem[4]=true;
		}

        //If already initialized
		if(IsInitialized())
        {   return;
        }

		// The status is shown before the asynchronous Initialize, so the failure callback can
		// overwrite it.
		setTryingToConnect();

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// ADD a non-consumable product informing that the full, ad free version has been buyed
		builder.AddProduct(kProductFullVersion,ProductType.NonConsumable);

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized 
		//or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}


	/// <summary>
	/// Requires Universe.solarSystems to be populated. It mirrors the purchase keys into the
	/// per-object "SS{a}_P{b}" keys so that the generic loop below also unlocks satellites. For
	/// example, UnlockedMars=1 sets SS0_P3=1, which unlocks Mars and every satellite of it.
	/// </summary>
	public static void initUnlockedObjects()
	{
		//Inits planets from Solar System 0
		Universe.solarSystems[0].barycenter.unlockedObject=true;//Sun unlocked from start
		Universe.solarSystems[0].stars[0].starComponent.unlockedObject=true;
		Universe.solarSystems[0].getPlanet(2).planetObjectComponent.unlockedObject=true;//Earth unlocked from start

		// Storing SS0_P2 lets the loop below unlock Earth's satellites as well.
		if(PlayerPrefs.GetInt("SS0_P2",0)!=1)//Earth unlocked from start
		{	PlayerPrefs.SetInt("SS0_P2",1);
		}

        if(PlayerPrefs.GetInt("UnlockedMercury",0)==1)
		{	Universe.solarSystems[0].getPlanet(0).planetObjectComponent.unlockedObject=true;
			PlayerPrefs.SetInt("SS0_P0",1);
		}

		if(PlayerPrefs.GetInt("UnlockedVenus",0)==1)
		{	Universe.solarSystems[0].getPlanet(1).planetObjectComponent.unlockedObject=true;
			PlayerPrefs.SetInt("SS0_P1",1);
		}

		if(PlayerPrefs.GetInt("UnlockedMars",0)==1)
		{	Universe.solarSystems[0].getPlanet(3).planetObjectComponent.unlockedObject=true;
			PlayerPrefs.SetInt("SS0_P3",1);
		}
        
        if(PlayerPrefs.GetInt("UnlockedCeres",0)==1)
		{	Universe.solarSystems[0].getPlanet(4).planetObjectComponent.unlockedObject=true;
			PlayerPrefs.SetInt("SS0_P4",1);
		}

        //Loads unlocked solar systems
		if(PlayerPrefs.GetInt("UnlockedProximaCentauri",0)==1)
        {	Universe.solarSystems[1].barycenter.unlockedObject=true;
        }

		if(PlayerPrefs.GetInt("UnlockedAlphaCentauri",0)==1)
        {	Universe.solarSystems[2].barycenter.unlockedObject=true;
        }

		if(PlayerPrefs.GetInt("UnlockedSirius",0)==1)
        {	Universe.solarSystems[3].barycenter.unlockedObject=true;
        }

		if(PlayerPrefs.GetInt("UnlockedEpsilonEridani",0)==1)
        {	Universe.solarSystems[4].barycenter.unlockedObject=true;
        }

		// The key format must match unlockObject(SpaceObject): "SS{a}" for a star system and
		// "SS{a}_P{b}" for a planet. A stored planet key also unlocks all of that planet's
		// satellites.
		for(int a=0;a<Universe.nSolarSystems;a++)
		{	if(PlayerPrefs.GetInt("SS"+a,0)==1)
            {   Universe.solarSystems[a].barycenter.unlockedObject=true;
			}

			for(int b=0;b<Universe.solarSystems[a].getTotalPlanets();b++)
			{	string key="SS"+a+"_P"+b;

				Planet planet=Universe.solarSystems[a].getPlanet(b);
				
				if(PlayerPrefs.GetInt(key,0)==1)
                {   planet.planetObjectComponent.unlockedObject=true;

					for(int c=0;c<planet.nsatellites;c++)
					{	planet.satellites[c].satelliteObjectComponent.unlockedObject=true;
					}
				}
			}
		}
    }


	/// <summary>
	/// Does nothing outside campaign mode or when the object is already unlocked, so the message is
	/// raised only once. Satellites get no key of their own and follow their planet's key on the
	/// next load.
	/// </summary>
	public static void unlockObject(SpaceObject objectoToUnlock)
	{	if(objectoToUnlock.unlockedObject==false && Globals.campaignMode)
		{	objectoToUnlock.unlockedObject=true;
        
			if(objectoToUnlock.objectType==spaceObjectType.PLANET)
			{	int solarSystemIndex=objectoToUnlock.solarSystemIndex;
				int planetIndex=objectoToUnlock.planetIndex;

				// For example, system 0, planet 3 gives the key "SS0_P3".
				PlayerPrefs.SetInt("SS"+solarSystemIndex+"_P"+planetIndex,1);

				Globals.newMessageText=objectoToUnlock.name+" unlocked";
				Globals.newMessage=true;
			}
			else if(objectoToUnlock.objectType==spaceObjectType.STAR_SYSTEM)
			{	int solarSystemIndex=objectoToUnlock.solarSystemIndex;

				PlayerPrefs.SetInt("SS"+solarSystemIndex,1);

				Globals.newMessageText=objectoToUnlock.name+" unlocked";
				Globals.newMessage=true;			
			}
		}
	}


	/// <summary>
	/// A negative planetIndex asks about the star system itself. In free mode with the full version
	/// everything counts as unlocked; otherwise the campaign flags decide.
	/// </summary>
	public static bool isUnlocked(int solarSystemIndex, int planetIndex)
	{	bool value=false;

		if(purchasedFullVersion && !Globals.campaignMode)//Only full version players are allowed to play in free mode
		{	value=true;
		}
		
		else if(planetIndex<0)//We get a star system index
		{	value=Universe.solarSystems[solarSystemIndex].barycenter.unlockedObject;
		}
		
		else//We get a planet index
		{	value=Universe.solarSystems[solarSystemIndex].getPlanet(planetIndex).planetObjectComponent.unlockedObject;
		}
		
		return value;
	}	
 
 
	/// <summary>
	/// Returns true for system 0 only when planetIndex is at most 4, and for any planetIndex in
	/// systems up to 4.
	/// </summary>
	public static bool isUnlockable(int solarSystemIndex, int planetIndex)
	{	bool value=false;

		if(solarSystemIndex==0)
		{	if(planetIndex<=4)
			{	value=true;
			}
		}
		else if(solarSystemIndex<=4)
		{	value=true;
		}

		return value;
	}


	//Overloaded method for separate unlock of planets and star systems through getPlanetIndex method
	public static void unlockObject(int solarSystemIndex, int planetIndex)
	{	if(solarSystemIndex==0)
		{	if(planetIndex>=0 && planetIndex<=4)
			{	switch(planetIndex)
				{	case 0:PlayerPrefs.SetInt("UnlockedMercury",1);break;
					case 1:PlayerPrefs.SetInt("UnlockedVenus",1);break;
					case 3:PlayerPrefs.SetInt("UnlockedMars",1);break;
					case 4:PlayerPrefs.SetInt("UnlockedCeres",1);break;
				}

                unlockedPlanet[planetIndex]=true;
			}
		}

		else if(solarSystemIndex>=0 && solarSystemIndex<=4)
		{	switch(solarSystemIndex)
			{	case 1:PlayerPrefs.SetInt("UnlockedProximaCentauri",1);break;
				case 2:PlayerPrefs.SetInt("UnlockedAlphaCentauri",1);break;
				case 3:PlayerPrefs.SetInt("UnlockedSirius",1);break;
				case 4:PlayerPrefs.SetInt("UnlockedEpsilonEridani",1);break;
			}

			unlockedSolarSystem[solarSystemIndex]=true;
		}
	}

//CONNECTION METHODS
	private static bool IsInitialized()
	{	return (m_StoreController != null && m_StoreExtensionProvider != null);
	}

//FULL VERSION BUY
    //User pressed "buy full version" button
	public static void BuyFullVersion()
	{	BuyProductID(kProductFullVersion);
	}

	private static void BuyProductID(string productId)
	{	// If Purchasing has been set up ...
		if(IsInitialized())
		{	Product product=m_StoreController.products.WithID(productId);

			// WithID returns null for an id that was not added to the configuration builder.
			if(product!=null && product.availableToPurchase)
			{	Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase(product);
			}
			else
			{	Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{	Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

//RESTORE PURCHASES
	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	//Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{	// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{	Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}
	
		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{	Debug.Log("RestorePurchases started ...");

			// Restored transactions are delivered through ProcessPurchase, the same path as a new
			// purchase.
			var apple=m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
		
            apple.RestoreTransactions((bool result) =>
            {   // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
		}
		else
		{	Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

//CALLBACK METHODS witch modify global variables indicating the unlocked objects status

//INITIALIZE CALLBACKS (CONNECTION)

	// Called when Unity IAP is ready to make purchases.
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{	Debug.Log("OnInitialized: PASS");
		
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;

		//If purchased, we set booleans to true, creating a file to store those boleans is not required, because Unity it can remember its value
		purchasedFullVersion=m_StoreController.products.WithID(kProductFullVersion).hasReceipt;

		fullVersionPriceText.text=m_StoreController.products.WithID(kProductFullVersion).metadata.localizedPriceString;
        
        //We are on line
        bool antiPiracy=antiPiracyCheck();

        // If the check fails, the app quits. The check only runs after the store connects, so an
        // offline start never reaches it.
        if(antiPiracy==true)
        {   connected=true;

            //We ask for rating only when full version is purchased and on the 10th start, to avoid asking those users who have not bought the game.
			//Note: only asked in online mode, and only once
			if(purchasedFullVersion==true)
			{	int startedTimes=PlayerPrefs.GetInt("StartedTimesFullVersion");

				if(startedTimes<10)
				{   startedTimes++;

					if(startedTimes==10)
					{	InterfaceManager.askForRating.SetActive(true);
					}

					PlayerPrefs.SetInt("StartedTimesFullVersion",startedTimes);
				}
			}
        }
        else
        {   Application.Quit();
        }
	}

    static public bool antiPiracyCheck()
    {
        bool value=false;

        //Piracy check
        if(GetSignatureHash()==-3902345)
        {   value=true;
        }

        return value;
    }

    public static int GetSignatureHash()
    {
        try//if anything goes wrong, method returns 0
        {   using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject obj_PackageManager = obj_Activity.Call<AndroidJavaObject>("getPackageManager"))
            {
                string packageName = obj_Activity.Call<string>("getPackageName");
                // The flag value is read from PackageManager at runtime rather than written in as
                // a constant.
                int GET_SIGNATURES=obj_PackageManager.GetStatic<int>("GET_SIGNATURES");
                
                using (AndroidJavaObject obj_PackageInfo = obj_PackageManager.Call<AndroidJavaObject>("getPackageInfo", packageName,GET_SIGNATURES))
                {
                    AndroidJavaObject[] signatures = obj_PackageInfo.Get<AndroidJavaObject[]>("signatures");
                    
                    if (signatures != null && signatures.Length > 0)
                    {   return signatures[0].Call<int>("hashCode");
                    }
                }
            }
        }
        catch (Exception ex) 
        {   Debug.Log (ex);

            return 0;
        }

        return 0;
    }


	// Called when Unity IAP initialization fails.
	public void OnInitializeFailed(InitializationFailureReason error)
	{	Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);

		//We are not connected to the internet
		setConnectionFailure();

		connected=false;
	}


//PURCHASE CALLBACKS
	
	// Called when a purchase completes.
	//
	// May be called at any time after OnInitialized.
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{	// A non-consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductFullVersion, StringComparison.Ordinal))
		{	// The non-consumable item has been successfully purchased, grant this item to the player.
			// Only the Unlocked* keys are written here. The in-memory arrays and the SS keys pick
			// them up on the next InitializePurchasing or initUnlockedObjects call.
			purchasedFullVersion=true;

			//Planets
			PlayerPrefs.SetInt("UnlockedMercury",1);
			PlayerPrefs.SetInt("UnlockedVenus",1);
			PlayerPrefs.SetInt("UnlockedMars",1);
			PlayerPrefs.SetInt("UnlockedCeres",1);
		
            //Solar system
			PlayerPrefs.SetInt("UnlockedProximaCentauri",1);
			PlayerPrefs.SetInt("UnlockedAlphaCentauri",1);
			PlayerPrefs.SetInt("UnlockedSirius",1);
			PlayerPrefs.SetInt("UnlockedEpsilonEridani",1);

			// Ads are turned off for this session.
			Globals.adsEnabled=false;
		}

		// Return a flag indicating whether this product has completely been received, or if the app needs 
		// to be told again when rebooting
        return PurchaseProcessingResult.Complete;
	}

	
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{	// A product purchase attempt did not succeed. 
        // The store-specific id is logged because it is what the store reports against.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
