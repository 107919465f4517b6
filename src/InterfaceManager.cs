/*
 * Owns the top-level UI screens and the sliders drawn on them. Start caches the canvas's first ten
 * children as static screen references and builds three logarithmic sliders: time scale on the
 * main screen, and delta-v and warp on the spaceship design screen. Each frame, Update works out
 * which sliders should be visible and lets checkTouchInput turn presses and drags into
 * Globals.timeScale or SpaceshipDesignScreen.deltaV. It then writes the current values back into
 * the sliders. Globals.movingSlider and Globals.pressingButton are set as a drag or button press
 * begins and cleared when it ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class InterfaceManager : MonoBehaviour
{
    //Sliders
    private GameObject timeSliderParent;
    /// <summary>
    /// These visibility flags start true, so the first Update calls setActive(false) on every
    /// slider that should be hidden. After that, setActive is called only when a flag changes.
    /// </summary>
    private bool timeSliderActive = true;

    private GameObject deltaVSliderParent;
    private bool deltaVSliderActive = true;
    
    private GameObject warpSliderParent;
    private bool warpSliderActive = true;

    private LogarithmicSlider timeSlider;
    private LogarithmicSlider deltaVSlider;
    private LogarithmicSlider warpSlider;

    /// <summary>
    /// Reused for both design-screen slider parents; each parent is stretched to fill its screen.
    /// </summary>
    private RectTransform rectTransfromSpaceshipDesign;

    /// <summary>
    /// Start fills the static screen references by child index 0 to 9, so the canvas children must
    /// keep that order. The references are null until Start has run.
    /// </summary>
    public static GameObject canvas;

    public static GameObject mainScreen;

    public static GameObject spaceshipDesignScreen;

    public static GameObject spaceshipDetailsScreen;

    public static GameObject objectInfoScreen;

    public static GameObject mainMenuScreen;

    public static GameObject creditsScreen;

    public static GameObject tutorialsScreen;

    public static GameObject configScreen;

    public static GameObject askForRating;

    public static GameObject modeSelectionScreen;

    private void Start()
    {
		// Uses integer division of the screen width; for example, 1920 pixels gives 38.
		Globals.FONT_SIZE = Screen.width/50;
        canvas = transform.gameObject;

        mainScreen = transform.GetChild(0).gameObject;

        spaceshipDesignScreen = transform.GetChild(1).gameObject;

        spaceshipDetailsScreen = transform.GetChild(2).gameObject;

        objectInfoScreen = transform.GetChild(3).gameObject;

        mainMenuScreen = transform.GetChild(4).gameObject;

        creditsScreen = transform.GetChild(5).gameObject;

        tutorialsScreen = transform.GetChild(6).gameObject;

        configScreen = transform.GetChild(7).gameObject;

        askForRating = transform.GetChild(8).gameObject;

        modeSelectionScreen = transform.GetChild(9).gameObject;

        //Slider Tiempo
        timeSliderParent = new GameObject();
        timeSliderParent.name = "Time Slider";
        timeSliderParent.transform.SetParent(mainScreen.transform);

        timeSlider = new LogarithmicSlider();
        // Uses the same argument layout as the warp slider below, with 1.0 and 100000000.0 as the
        // bounds.
        timeSlider.initSlider(0, Screen.height, Screen.width, Globals.FONT_SIZE*2, 1.0, 100000000.0, true, timeSliderParent, Color.cyan);

        //Slider DeltaV
        deltaVSliderParent = new GameObject();
        deltaVSliderParent.name = "Delta-v Slider";
        deltaVSliderParent.transform.SetParent(spaceshipDesignScreen.transform);
        // SetParent keeps the world transform by default, so local position and scale are reset
        // afterwards.
        deltaVSliderParent.transform.localPosition = Vector3.zero;
        deltaVSliderParent.transform.localScale = Vector3.one;

        deltaVSliderParent.AddComponent<RectTransform>();
        rectTransfromSpaceshipDesign = deltaVSliderParent.GetComponent<RectTransform>();

        // Anchors at 0 and 1 with zero offsets make the parent cover the whole design screen.
        rectTransfromSpaceshipDesign.anchorMin = Vector2.zero;
        rectTransfromSpaceshipDesign.anchorMax = Vector2.one;
        rectTransfromSpaceshipDesign.pivot = new Vector2(0.5f, 0.5f);
        rectTransfromSpaceshipDesign.offsetMin = Vector2.zero;
        rectTransfromSpaceshipDesign.offsetMax = Vector2.zero;

        rectTransfromSpaceshipDesign.localScale = Vector3.one;

        deltaVSlider = new LogarithmicSlider();
        // The delta-v slider spans 1.0 to 300000000.0 and sits at half the screen height, the same
        // as the warp slider.
        deltaVSlider.initSlider(0, Screen.height/2, Screen.width, Globals.FONT_SIZE*2, 1.0, 300000000.0, false, deltaVSliderParent, Color.white);

        //Slider Warp
        warpSliderParent = new GameObject();
        warpSliderParent.name = "Warp Slider";
        warpSliderParent.transform.SetParent(spaceshipDesignScreen.transform);
        warpSliderParent.transform.localPosition = Vector3.zero;
        warpSliderParent.transform.localScale = Vector3.one;

        warpSliderParent.AddComponent<RectTransform>();
        rectTransfromSpaceshipDesign = warpSliderParent.GetComponent<RectTransform>();
        
        rectTransfromSpaceshipDesign.anchorMin = Vector2.zero;
        rectTransfromSpaceshipDesign.anchorMax = Vector2.one;
        rectTransfromSpaceshipDesign.pivot = new Vector2(0.5f, 0.5f);
        rectTransfromSpaceshipDesign.offsetMin = Vector2.zero;
        rectTransfromSpaceshipDesign.offsetMax = Vector2.zero;
        
        rectTransfromSpaceshipDesign.localScale = Vector3.one;
        
        warpSlider = new LogarithmicSlider();
        // The warp slider works in multiples of c, the factor used to convert it to and
        // from deltaV, and tops out just under 1000.
        warpSlider.initSlider(0, Screen.height/2, Screen.width, Globals.FONT_SIZE*2, 1.0, 999.9999f, false, warpSliderParent, Color.white);
    }
    
    private void Update()
    {
        bool deltaVSliderShouldBeActive = spaceshipDesignScreen.activeSelf && SpaceshipDesignScreen.deltaV > 0;
        bool warpSliderShouldBeActive = deltaVSliderShouldBeActive && SpaceshipDesignScreen.spaceshipModelType == SpaceshipModelType.WarpShip;
        // The time slider shows on the main screen except in full cinematic mode.
        bool timeSliderShouldBeActive = mainScreen.activeSelf && Globals.cinematicModeStatus != CinematicModeStatus.Full;
        
        // The delta-v slider needs the design screen open and a positive delta-v. Warp ships swap
        // it for the warp slider, which also needs the origin and destination to be in different
        // solar systems, so a warp ship inside one system shows neither slider.
        deltaVSliderShouldBeActive = deltaVSliderShouldBeActive && (!warpSliderShouldBeActive);
        warpSliderShouldBeActive = warpSliderShouldBeActive && SpaceshipDesignScreen.originSolarSystemIndex != SpaceshipDesignScreen.destinationSolarSystemIndex;
        
        // Input is read before the visibility flags below are updated, so this frame's press is
        // tested against last frame's visibility.
        checkTouchInput();
        
        if(timeSliderActive != timeSliderShouldBeActive)
        {
            timeSliderActive = timeSliderShouldBeActive;
            timeSlider.setActive(timeSliderActive);
        }
        
        if(deltaVSliderActive != deltaVSliderShouldBeActive)
        {
            deltaVSliderActive = deltaVSliderShouldBeActive;
            deltaVSlider.setActive(deltaVSliderActive);
        }
        
        if(deltaVSliderActive)
        {
            // While the delta-v slider is visible it follows SpaceshipDesignScreen.deltaV every
            // frame, so changes made elsewhere show on it.
            deltaVSlider.setSliderValue(SpaceshipDesignScreen.deltaV);
        }
        
        if(warpSliderActive != warpSliderShouldBeActive)
        {
            warpSliderActive = warpSliderShouldBeActive;
            warpSlider.setActive(warpSliderActive);
        }
        
        if(warpSliderActive)
        {
            // The warp slider shows delta-v as a multiple of Constants.c; for example, a deltaV of
            // 3c shows 3.0.
            warpSlider.setSliderValue(SpaceshipDesignScreen.deltaV/Constants.c);
        }
        
        // Re-syncs the time slider when Globals.timeScale has changed elsewhere. This is skipped
        // while an ad is showing or when the main screen is not active.
        if(mainScreen.activeSelf && !Globals.showingAd && Globals.timeScale != timeSlider.getSliderValue())
		{
            timeSlider.setSliderValue(Globals.timeScale);
		}
    }

    /// <summary>
    /// Callers pass the slider value cast to long, which drops the fraction; for example, 1234.9
    /// becomes 1234.
    /// </summary>
    private void setTimeScale(long newTimeScale)
    {
        Globals.timeScale = newTimeScale;
    }

    /// <summary>
    /// Stores the new delta-v, recomputes the design's travel parameters, then writes the value
    /// back into both design sliders. This keeps the delta-v and warp readings in agreement
    /// whichever slider was dragged.
    /// </summary>
    private void setDeltaV(double newDeltaV)
    {
        SpaceshipDesignScreen.deltaV = newDeltaV;
        Universe.spaceshipDesign.calculateTravelParameters();

        deltaVSlider.setSliderValue(SpaceshipDesignScreen.deltaV);
        warpSlider.setSliderValue(SpaceshipDesignScreen.deltaV/Constants.c);
    }

    /// <summary>
    /// Public so that a UI button can call it. checkTouchInput clears the flag when the touch or
    /// mouse button is released.
    /// </summary>
    public void ButtonPressed()
    {
        Globals.pressingButton = true;
    }

    /// <summary>
    /// Handles Escape, then touch, then mouse input. On a device that has both touch and a mouse,
    /// both branches run in the same frame.
    /// </summary>
    private void checkTouchInput()
    {
        // Escape on the main view switches to the main menu, clears both input flags and skips
        // slider handling for this frame.
        if (Globals.mainScreenView && Input.GetKeyDown(KeyCode.Escape)) //escape
        {
            mainScreen.SetActive(false);
            Universe.universeManager.EnterMainMenuScreen();
            mainMenuScreen.SetActive(true);

            Globals.pressingButton = false;
            Globals.movingSlider = false;
            return;
        }

        float firstTouchX;
        float firstTouchY;

        if (Input.touchSupported)
        {
            // Only a single touch can start a slider drag, but an ongoing drag keeps going when
            // more fingers land. Only touch 0 is ever read.
            if (Input.touchCount == 1 || (Globals.movingSlider && Input.touchCount > 0))
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    firstTouchX = Input.GetTouch(0).position.x;
                    firstTouchY = Input.GetTouch(0).position.y;

                    // Hit tests run in the order time, delta-v, warp, and the first slider that
                    // claims the point wins. A press that hits no slider leaves movingSlider
                    // unchanged.
                    if (timeSliderActive && timeSlider.checkSlider(firstTouchX, firstTouchY))
                    {
                        timeSlider.setSlider(firstTouchX);
                        setTimeScale((long) timeSlider.getSliderValue());

                        Globals.movingSlider = true;
                    }

                    else if (deltaVSliderActive && deltaVSlider.checkSlider(firstTouchX, firstTouchY))
                    {
                        deltaVSlider.setSlider(firstTouchX);
                        setDeltaV(deltaVSlider.getSliderValue());

                        Globals.movingSlider = true;
                    }

                    else if (warpSliderActive && warpSlider.checkSlider(firstTouchX, firstTouchY))
                    {
                        warpSlider.setSlider(firstTouchX);
                        setDeltaV(Constants.c * warpSlider.getSliderValue());
                        
                        Globals.movingSlider = true;
                    }
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved && Globals.movingSlider)
                {
                    // During a drag, every active slider follows the finger's x, not only the
                    // slider that was first hit.
                    firstTouchX = Input.GetTouch(0).position.x;
                    if (timeSliderActive)
                    {
                        timeSlider.setSlider(firstTouchX);
                        setTimeScale((long) timeSlider.getSliderValue());
                    }

                    if (deltaVSliderActive)
                    {
                        deltaVSlider.setSlider(firstTouchX);
                        setDeltaV(deltaVSlider.getSliderValue());
                    }

                    if (warpSliderActive)
                    {
                        warpSlider.setSlider(firstTouchX);
                        setDeltaV(Constants.c * warpSlider.getSliderValue());
                    }
                }

                else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) //finger leaves screen
                {
                    // Lifting or cancelling the touch ends the drag and clears the button-press
                    // flag.
                    Globals.movingSlider = false;
                    Globals.pressingButton = false;
                }
            }
        }

        if (Input.mousePresent)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Uses the same hit testing as a touch that begins.
                firstTouchX = Input.mousePosition.x;
                firstTouchY = Input.mousePosition.y;

                if (timeSliderActive && timeSlider.checkSlider(firstTouchX, firstTouchY))
                {
                    timeSlider.setSlider(firstTouchX);
                    setTimeScale((long) timeSlider.getSliderValue());

                    Globals.movingSlider = true;
                }

                else if (deltaVSliderActive && deltaVSlider.checkSlider(firstTouchX, firstTouchY))
                {
                    deltaVSlider.setSlider(firstTouchX);
                    setDeltaV(deltaVSlider.getSliderValue());

                    Globals.movingSlider = true;
                }

                else if (warpSliderActive && warpSlider.checkSlider(firstTouchX, firstTouchY))
                {
                    warpSlider.setSlider(firstTouchX);
                    setDeltaV(Constants.c * warpSlider.getSliderValue());
                    
                    Globals.movingSlider = true;
                }
            }

            // A held button drags like a moved touch. This block also runs on the press frame
            // itself, setting the slider just hit again from the same x.
            if (Input.GetMouseButton(0) && Globals.movingSlider)
            {
                firstTouchX = Input.mousePosition.x;
                if (timeSliderActive)
                {
                    timeSlider.setSlider(firstTouchX);
                    setTimeScale((long) timeSlider.getSliderValue());
                }

                if (deltaVSliderActive)
                {
                    deltaVSlider.setSlider(firstTouchX);
                    setDeltaV(deltaVSlider.getSliderValue());
                }

                if (warpSliderActive)
                {
                    warpSlider.setSlider(firstTouchX);
                    setDeltaV(Constants.c * warpSlider.getSliderValue());
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                // Releasing the button ends any drag and clears the button-press flag.
                Globals.movingSlider = false;
                Globals.pressingButton = false;
            }
        }
    }
}
