using System;
using UnityEngine;
using Vectrosity;

/// <summary>
/// Orbits the camera around the target in spherical coordinates (altitude, azimuth, distance) while
/// Globals.Scale rescales the world so the camera distance stays near 1.06 units.
/// </summary>
public class SpaceCamera : MonoBehaviour
{
    // user's rotating of the camera:
    public float angle_alt = (float)(0.7853982d); // 45 degrees
    public float angle_az;

    private float distanceFromTarget = Constants.DefaultCameraDistance;
    private Vector3 cameraOffset = new Vector3(0f, 0f, 0f);
    public float MaxDistance = (float)(1.1e27);

    private const long TIME_DRAG_TICKS = 2000000;  // [Ticks] 2000000 Ticks = 0,2 seconds -> time until dragging will instead rotate the camera 
    private const long MOVEMENT_TIMEOUT = 4000000; // [Ticks] 4000000 Ticks = 0,4 seconds -> time until the camera stops moving to the new target selection
    private const float MIN_DISTANCE_RADIUS = 2.5f; // refer to SpaceCamera::getMinDistance() for use
    private const float MIN_DISTANCE_HILL_SPHERE = 0.1f; // 10% hill sphere radius, minimum distance before camera is considered as arrived to target object
    

    // Prior to 3.4 I kept the camera at the same distance to the target object, but now the distance from the
    //   camera to the target object may vary, it's based on the object's radius and chosen scale distance (default=2.5a)
    public float getDistaceFromTarget() { return distanceFromTarget_m; } 
    public float getRawDistaceFromTarget() { return this.distanceFromTarget; }
    /// <summary>
    /// Distance divided by Globals.Scale, i.e. in world units rather than scaled scene units.
    /// </summary>
    private float distanceFromTarget_m; // Used by other objects when rendering, which should not be relative to the scale, but to the real world

    private float tmp_angle_alt;
    private float tmp_angle_az;

    private bool doubleClick = false;

    public GameObject target = null; // object camera is pointing at
    public SpaceObject targetComponent;

    GameObject artificialHorizon;
    GameObject directionArrow;
    GameObject spaceshipControlsCamera;
    GameObject cockpit;

    AudioSource music;

    private float posx;
    private float posy;
    private float Vaz = 0f;
    private float Vzoom = 0f;

    // Use this for initialization
    void Start ()
    {
        Universe.mainCamera = this.gameObject;     // cast to Camera
        Universe.mainCameraComponent = GetComponent(typeof(Camera)) as Camera;
        Universe.spaceCameraComponent = this.GetComponent<SpaceCamera>();
        VectorLine.SetCamera3D(Universe.mainCameraComponent);
        directionArrow = transform.gameObject.transform.GetChild(0).gameObject;
        artificialHorizon = transform.gameObject.transform.GetChild(1).gameObject;
        spaceshipControlsCamera = transform.gameObject.transform.GetChild(2).gameObject;
        cockpit =         transform.gameObject.transform.GetChild(3).gameObject;

        music = this.GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Globals.soundEnabled)
        {
            if (!music.isPlaying)
            {
                music.Play();
            }
        }
        else
        {
            if (music.isPlaying)
            {
                music.Stop();
            }
        }
    }
    /// <summary>
    /// method getMinDistance
    /// Returns the minimum distance allowed for the camera from the target depending on the current target's type
    /// </summary>
    public float getMinDistance()
    {
        // Requires targetComponent to be set; all minimum distances scale with the target radius
        // and Globals.Scale.
        float minDistance;
        if (this.targetComponent.objectType == spaceObjectType.PLANET && !this.targetComponent.isPurchased())
        {
            // Show the camera a little bit further away, so that they can see that there are magnificent planets just in the scene, if the player buys the Game Unlocker, obviously
            minDistance = 7.5f * this.targetComponent.radius * Globals.Scale;
        }
        else
        {
            minDistance = MIN_DISTANCE_RADIUS * this.targetComponent.radius * Globals.Scale;
        }
        return minDistance;
    }

    // Called every frame
    public void UpdateCameraPosition()
    {
        checkTouchInput();
        if (target != null)
        {
            bool showArrow = false;
            bool showArtificialHori = false;

            if (targetComponent.objectType == spaceObjectType.SPACESHIP && Globals.cinematicModeStatus == CinematicModeStatus.Inactive &&
                targetComponent.spaceshipObject.freeFlightMode)
            {
                Vector3 arrow = Vector3.zero;
                arrow.x = (float) targetComponent.spaceshipObject.Vx;
                arrow.y = (float) targetComponent.spaceshipObject.Vy;
                arrow.z = (float) targetComponent.spaceshipObject.Vz;
                directionArrow.transform.up = arrow;
                showArrow = true;

                artificialHorizon.transform.forward = -targetComponent.spaceshipObject.positionFromParent;
                showArtificialHori = true;
            }

            directionArrow.SetActive(showArrow);
            artificialHorizon.SetActive(showArtificialHori);
            spaceshipControlsCamera.SetActive(showArrow || showArtificialHori);

            // Calculate camera position
            if (Globals.movingCamera)
            {
                long elapsed = Globals.newTime - Globals.timeClickTicks;
                // The easing below takes the frame rate clamped to 1..100.
                float fps = Mathf.Clamp(Globals.fps, 1f, 100f);
                if (doubleClick)
                {
                    // this style of approaching to the selected target object will be done once
                    float k = Mathf.Exp(2f * Mathf.Log(0.01f) / fps);
                    float zoomFactor = 1f + k / 5f;
                    zoom(zoomFactor);
                    float minDistance = getMinDistance();
                    // Stops the approach at the minimum distance or after 16000000 ticks (1.6 s).
                    if (distanceFromTarget <= minDistance || elapsed > 16000000L)
                    {
                        distanceFromTarget = minDistance;
                        Globals.movingCamera = false;
                        doubleClick = false;
                    }
                    Universe.centerAroundPosition(target.transform.position);
                }
                else
                {
                    Vector3 _target = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y, target.transform.localPosition.z);
                    float _target_magnitude = _target.magnitude;

                    if (_target_magnitude > 0f)
                    {
                        // this style of approaching will be done many times until the reach the target's hill sphere
                        float k = 0f;
                        SpaceObject spaceObjectComponent = target.GetComponent<SpaceObject>();
                        // Arrival means within 10% hill-sphere units of the origin or after 0.4 s;
                        // either ends the movement.
                        if (_target_magnitude < MIN_DISTANCE_HILL_SPHERE || elapsed > MOVEMENT_TIMEOUT)
                        {
                            Globals.movingCamera = false;
                        }
                        else
                        {
                            k = Mathf.Exp(0.5f * Mathf.Log(0.01f) / fps);
                            // Moves the target a fraction of the way per frame, easing toward it
                            // as the remaining offset shrinks.
                            _target *= Mathf.Sqrt(1f - k);
                        }
                        Vector3 cameraPosition = transform.position - _target * Globals.Scale;
                        float _cameraPosition_magnitude = cameraPosition.magnitude;
                        angle_az = Mathf.Atan2(cameraPosition.z, cameraPosition.x);
                        // Altitude is recovered from the camera vector so the next positioning
                        // formula reproduces it.
                        angle_alt = Mathf.PI / 2f - Mathf.Acos(-cameraPosition.y / _cameraPosition_magnitude);
                        distanceFromTarget = _cameraPosition_magnitude;
                        Universe.centerAroundPosition(_target);

                        // Keeps the camera at 1.06 scene units by shrinking the scale instead of
                        // moving farther out.
                        if (distanceFromTarget > Constants.DefaultCameraDistance)
                        {
                            Globals.Scale *= Constants.DefaultCameraDistance / distanceFromTarget;
                            distanceFromTarget = Constants.DefaultCameraDistance;
                        }
                    }
                    else
                    {
                        Globals.movingCamera = false;
                    }
                }
            }
            else
            {
                if (Globals.selectedLagrangePoint != LagrangePoint.None &&
                    (targetComponent.objectType == spaceObjectType.PLANET || targetComponent.objectType == spaceObjectType.SATELLITE))
                {
                    Vector3 lagrangeOffset = targetComponent.getLagrangePoint(Globals.selectedLagrangePoint);
                    angle_az = (float)Math.Atan2(lagrangeOffset.z, lagrangeOffset.x);
                    angle_alt = Mathf.PI / 2f - Mathf.Acos(-lagrangeOffset.y / lagrangeOffset.magnitude);
                    // Scale is chosen so the Lagrange point sits at the current camera distance.
                    Globals.Scale = distanceFromTarget / lagrangeOffset.magnitude;
                }
                else if (Vaz != 0f || Vzoom != 0f)
                {
                    angle_az += Vaz;
                    zoom(1f + Vzoom);
                }
                
                Universe.centerAroundTarget(target);
            }
        }
        // Runs even without a target so Scale and distance stay within their limits every frame.
        correctCameraDistance();
        if (Globals.cockpitMode)
        {
            // In cockpit mode the camera sits at the origin and looks along the ship, so
            // brightness uses a fixed magnitude.
            Globals.brigtestObjectMagnitude = 12f;
            transform.position = Vector3.zero;
            if (targetComponent.spaceshipObject.freeFlightMode)
            {
                transform.LookAt(Vector3.left, Vector3.up);
            }
            else
            {
                transform.LookAt(targetComponent.spaceshipObject.spaceshipModelObject.transform.forward, targetComponent.spaceshipObject.spaceshipModelObject.transform.up);
            }
            // User angles are applied in degrees after LookAt so the view is turned relative to
            // the ship's orientation.
            transform.Rotate(-angle_alt * 180f / Mathf.PI, -angle_az * 180f / Mathf.PI, 0f);
            cockpit.SetActive(true);
            cockpit.transform.LookAt(targetComponent.spaceshipObject.spaceshipModelObject.transform.forward, targetComponent.spaceshipObject.spaceshipModelObject.transform.up);
        }
        else
        {
            cockpit.SetActive(false);
            // Spherical to Cartesian with altitude shifted by pi/2 so altitude 0 lies in the XZ
            // plane and positive altitude is below it (y negative).
            transform.position = new Vector3((float)(distanceFromTarget * Math.Cos(angle_az) * Math.Sin(angle_alt + (Math.PI / 2.0d))),
                               (float)(distanceFromTarget * Math.Cos(angle_alt + (Math.PI / 2.0d))),
                               (float)(distanceFromTarget * Math.Sin(angle_az) * Math.Sin(angle_alt + (Math.PI / 2.0d))));
            
            transform.LookAt(cameraOffset);
            distanceFromTarget_m = distanceFromTarget / Globals.Scale;
            
            Globals.brigtestObjectMagnitude = Universe.calculateBrightestObjectMagnitude();
        }
    }

    /// <summary>
    /// zoom(1) clamps the given distance against the new target's minimum and the maximum and
    /// recenters.
    /// </summary>
    public void init(GameObject targetObject, float distance)
    {
        this.distanceFromTarget = distance;
        target = targetObject;
        targetComponent = target.GetComponent<SpaceObject>();
        zoom(1f);
        Globals.brigtestObjectMagnitude = Universe.calculateBrightestObjectMagnitude();
    }

    public Vector3 getCameraPosition()
    {
        return transform.position;
    }

    public void rotateCamera(float alt, float az)
    {
        // Damps drag input to 95%.
        alt *= (float)0.95f;
        az *= (float)0.95f;
        double angle_alt_1 = angle_alt - alt;
        // Altitude is clamped just inside plus or minus 90 degrees so LookAt never gets an up
        // vector parallel to the view.
        if (angle_alt_1 <= -(Math.PI / 2.0d))
        {
            angle_alt_1 = -(Math.PI / 2.0d) * 0.99d;
        }
        if (angle_alt_1 >= (Math.PI / 2.0d))
        {
            angle_alt_1 = (Math.PI / 2.0d) * 0.99d; // avoid flipping the camera
        }
        double angle_az_1 = angle_az - az;
        // The position uses the angles from before this drag; the new angles take effect on the
        // next positioning.
        Vector3 cameraPosition = new Vector3((float)(distanceFromTarget * Math.Cos(angle_az) * Math.Sin(angle_alt + (Math.PI / 2.0d))),
                               (float)(distanceFromTarget * Math.Cos(angle_alt + (Math.PI / 2.0d))),
                               (float)(distanceFromTarget * Math.Sin(angle_az) * Math.Sin(angle_alt + (Math.PI / 2.0d))));
        angle_alt = (float)angle_alt_1;
        angle_az = (float)angle_az_1;
        transform.position = cameraPosition;
        transform.LookAt(this.cameraOffset);
    }

    public double getAzimut()
    {
        return angle_az;
    }

    public double getAltitude()
    {
        return angle_alt;
    }

    public void setOrientation(float alt, float az)
    {
        this.angle_alt = alt;
        this.angle_az = az;
        this.transform.position = new Vector3((float)(distanceFromTarget * Math.Cos(angle_az) * Math.Sin(angle_alt + (Math.PI / 2.0d))),
               (float)(distanceFromTarget * Math.Cos(angle_alt + (Math.PI / 2.0d))),
               (float)(distanceFromTarget * Math.Sin(angle_az) * Math.Sin(angle_alt + (Math.PI / 2.0d))));
    }

    private void correctCameraDistance()
    {
        // Scale is capped at 650E-5; beyond it the camera distance grows instead, keeping distance
        // times Scale unchanged.
        if (Globals.Scale >= Constants.MaxScale)
        {
            distanceFromTarget *= Constants.MaxScale / Globals.Scale;
            Globals.Scale = Constants.MaxScale;
        }
        else if (this.distanceFromTarget < Constants.DefaultCameraDistance)
        {
            Globals.Scale *= Constants.DefaultCameraDistance / distanceFromTarget;
            this.distanceFromTarget = Constants.DefaultCameraDistance;
        }
    }

    public void zoomMax()
    {
        // Ratio of the minimum allowed distance to the current one; dividing Scale by it brings
        // the target to that minimum.
        double zoomFactor = (MIN_DISTANCE_RADIUS * this.targetComponent.radius * Globals.Scale) / this.distanceFromTarget;
        Globals.Scale /= (float)zoomFactor;
        Universe.centerAroundTarget(this.target);
    }

    public void zoomCockpit()
    {
        // Same as zoomMax but to a fixed 75 world units, for the cockpit view.
        double zoomFactor = (75f * Globals.Scale) / this.distanceFromTarget;
        Globals.Scale /= (float)zoomFactor;
        Universe.centerAroundTarget(this.target);
        if (this.targetComponent.spaceshipObject != null && !targetComponent.spaceshipObject.freeFlightMode)
        {
            // Angles are saved only outside free flight, matching the restore in exitCockpitMode.
            tmp_angle_alt = angle_alt;
            tmp_angle_az = angle_az;
            angle_alt = 0f;
            angle_az = 0f;
        }
    }

    public void exitCockpitMode()
    {
        if (targetComponent.spaceshipObject != null && !targetComponent.spaceshipObject.freeFlightMode)
        {
            angle_alt = tmp_angle_alt;
            angle_az = tmp_angle_az;
        }
    }

    public void zoom(float zoomFactor)
    {
        // This new version allows zooming from Earth to the Local Group
        
        if (zoomFactor < 1f )
        {
            // Cubing makes zoom steps stronger, e.g. 1.02 becomes about 1.061.
            zoomFactor *= zoomFactor * zoomFactor;
        }
        else
        {
            zoomFactor *= zoomFactor * zoomFactor;
        }
        
        double newDistanceFromTarget = this.distanceFromTarget / zoomFactor;
        // The camera stays at 1.06 units; the zoom is carried out by changing Scale below.
        distanceFromTarget = Constants.DefaultCameraDistance;
        double minDistance = getMinDistance();
        if (newDistanceFromTarget < minDistance)
        {
            newDistanceFromTarget = minDistance;
        }
        else
        {
            // The far limit depends on whether galaxies are enabled; it is in world units, hence
            // multiplied by Scale.
            if (Globals.config_galaxies)
            {
                MaxDistance = 1.1e27f;
            }
            else
            {
                MaxDistance = 1.4191096e21f;
            }
            if (newDistanceFromTarget > MaxDistance * Globals.Scale)
            {
                newDistanceFromTarget = MaxDistance * Globals.Scale;
            }
        }
        double zoomFactor2 = newDistanceFromTarget / this.distanceFromTarget;
        // Dividing Scale by the distance ratio makes the target appear at the new distance while
        // the camera stays at 1.06 units.
        Globals.Scale /= (float)zoomFactor2;
        Universe.centerAroundTarget(this.target);
    }

    /// <summary>
    /// Unlike selectNewTarget this switches immediately without the camera flight.
    /// </summary>
    public void setNewTarget(GameObject newTarget)
    {
        target = newTarget;
        targetComponent = target.GetComponent<SpaceObject>();
        zoom(1f);
        Globals.launchWindowOrigin = targetComponent;
        Globals.updateLaunchWindow = true;
    }
    /// <summary>
    /// method: selectNewTarget
    /// By preseing the mouse button or finger touch, select newTarget. If already selected, zoom into target
    /// </summary>
    /// <param name="newTarget">gamer object selected as target</param>
    private void selectNewTarget(GameObject newTarget)
    {
        if (newTarget == target)
        {
            // A second click on a single-star system drills down to its star when close enough
            // (within 1.496e14 world units) or when the barycenter has no children.
            if (targetComponent.objectType == spaceObjectType.STAR_SYSTEM && targetComponent.nChildren == 1 && targetComponent.isPurchased())
            {
                if (distanceFromTarget < 1.496e14f * Globals.Scale 
                                        || Universe.solarSystems[targetComponent.solarSystemIndex].barycenter.nChildren == 0)
                {
                    target = Universe.solarSystems[targetComponent.solarSystemIndex].stars[0].starObject;
                    targetComponent = target.GetComponent<SpaceObject>();
                }
            }
            // A second click on the current target starts the one-time zoom-in approach instead of
            // a flight.
            doubleClick = true;
        }
        else
        {
            target = newTarget;
            targetComponent = target.GetComponent<SpaceObject>();

            Globals.launchWindowOrigin = targetComponent;
            Globals.updateLaunchWindow = true;
        }
        // The flight itself runs in UpdateCameraPosition over the next frames.
        Globals.movingCamera = true;
    }


    /// <summary>
    /// TouchInput detected by device hardware
    /// A device has only one touchscreen, but I kind of wanted to use a different method for mobiles and PCs.
    /// Also, it's easier to debug a PC while developing for mobile.
    /// Device with a single touch is considered to allow the user to rotate the camera
    /// With two touches, the camera will zoom in/out.
    /// </summary>
    private void checkTouchInput()
    {
        // Input is ignored while a slider, button or launch-window picker is in use or outside the
        // main screen view.
        if (!Globals.movingSlider && !Globals.pressingButton && Globals.mainScreenView && !Globals.selectLaunchWindow)
        {
            if (Input.touchSupported)
            {
                if (Input.touchCount == 1)
                {
                    // Detecting a next touch after the first touch is lost by Touch::TouchPhase.Canceled, deleting
                    //  the information of the previous touch, so a new touch is process as a touch which started 
                    //  in the origin coordinates.
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        posx = Input.GetTouch(0).position.x;
                        posy = Input.GetTouch(0).position.y;
                        // Touch start time decides later whether this is a tap (select) or a drag
                        // (rotate).
                        Globals.timeClickTicks = DateTime.UtcNow.Ticks;
                    }
                    else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        // At the very first time when this condition in executed it always goes from small to big, so it will always
                        // choose "Drag" choice on earlier times ... a timer or control is needed
                        if ((DateTime.UtcNow.Ticks - Globals.timeClickTicks) >= TIME_DRAG_TICKS)
                        {
                            float dx = Input.GetTouch(0).position.x - posx;
                            float dy = Input.GetTouch(0).position.y - posy;
                            // 200 pixels of drag rotate by one radian before damping; vertical
                            // drag is inverted.
                            float az = dx / 200.0f;
                            float alt = dy / -200.0f;
                            posx = Input.GetTouch(0).position.x;
                            posy = Input.GetTouch(0).position.y;
                            rotateCamera(alt, az);

                            // Rotating the camera also cancels the motion to next Lagrange point
                            Globals.selectedLagrangePoint = LagrangePoint.None;

                        }
                    }
                    else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        // The difference between elapsed time from begin and ended touch events is lower than 0.2 seconds
                        // Which means: time elapsed until the touch is not a "drag"
                        if ((DateTime.UtcNow.Ticks - Globals.timeClickTicks) < TIME_DRAG_TICKS)
                        {
                            GameObject newTarget = Universe.FindNearestObject(Input.GetTouch(0).position);

                            if (newTarget != null)
                            {
                                // Select this object as target object
                                if (!Globals.selectSpaceshipTarget)
                                {
                                    selectNewTarget(newTarget);
                                }
                                else
                                {
                                    // In spaceship target mode the tap sets the ship's destination
                                    // instead of the camera target.
                                    this.targetComponent.spaceshipObject.destinationObject = newTarget.GetComponent<SpaceObject>();
                                    Globals.selectSpaceshipTarget = false;
                                }
                            }
                        }
                    }
                }
                else if (Input.touchCount == 2)
                {
                    // Zooming is pinching, not just moving fingers up/down
                    Globals.selectedLagrangePoint = LagrangePoint.None;
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);

                    Vector2 firstTouchPreviousPosition = touchZero.position - touchZero.deltaPosition;
                    Vector2 secondTouchPreviousPosition = touchOne.position - touchOne.deltaPosition;
                    // Distances are floored at 10 pixels so the ratio never divides by zero when
                    // fingers overlap.
                    float prevDistance = Mathf.Max((firstTouchPreviousPosition - secondTouchPreviousPosition).magnitude, 10.0f);
                    float currentDistance = Mathf.Max((touchZero.position - touchOne.position).magnitude, 10.0f);
                    float newZoomFactor = currentDistance / prevDistance;

                    if (Globals.cockpitMode)
                    {
                        // no zooming
                    }
                    else
                    {
                        zoom(newZoomFactor);
                    }
                }
            }
            if (Input.mousePresent)
            {
                // Each key press changes the velocity by one step only; holding a key adds nothing
                // more.
                if (Input.GetKeyDown(KeyCode.A))
                {
                    Vaz -= 0.0008f;
                }
                else if (Input.GetKeyDown(KeyCode.D))
                {
                    Vaz += 0.0008f;
                }
                else if (Input.GetKeyDown(KeyCode.W))
                {
                    Vzoom += 0.000768f;
                }
                else if (Input.GetKeyDown(KeyCode.S))
                {
                    Vzoom -= 0.000768f;
                }

                if (Input.GetMouseButtonDown(0))
                {
                    posx = Input.mousePosition.x;
                    posy = Input.mousePosition.y;
                    Globals.timeClickTicks = DateTime.UtcNow.Ticks;
                }
                if (Input.GetMouseButton(0))
                {
                    // Holding the mouse button cancels any Lagrange point view, even before a drag
                    // starts.
                    Globals.selectedLagrangePoint = LagrangePoint.None;
                    // At the very first time when this condition in executed it always goes from small to big, so it will always
                    // choose "Drag" choice on earlier times ... a timer or control is needed
                    if ((DateTime.UtcNow.Ticks - Globals.timeClickTicks) >= TIME_DRAG_TICKS)
                    {
                        float dx = Input.mousePosition.x - posx;
                        float dy = Input.mousePosition.y - posy;
                        float az = dx / 200.0f;
                        float alt = dy / -200.0f;
                        posx = Input.mousePosition.x;
                        posy = Input.mousePosition.y;
                        rotateCamera(alt, az);
                    }
                }
                if (Input.GetMouseButtonUp(0))
                {
                    // The difference between elapsed time from begin and ended touch events is lower than 0.2 seconds
                    // Which means: time elapsed until the touch is not a "drag"
                    if ((DateTime.UtcNow.Ticks - Globals.timeClickTicks) < TIME_DRAG_TICKS)
                    {
                        GameObject newTarget = null;
                        newTarget = Universe.FindNearestObject(Input.mousePosition);

                        if (newTarget != null)
                        {
                            // Select this object as target object
                            if (!Globals.selectSpaceshipTarget)
                            {
                                selectNewTarget(newTarget);
                            }
                            else
                            {
                                this.targetComponent.spaceshipObject.destinationObject = newTarget.GetComponent<SpaceObject>();
                                Globals.selectSpaceshipTarget = false;
                            }
                        }
                    }
                }

                if (Input.mouseScrollDelta.y != 0f)
                { // On Desktop version, scrolling up and down zooms camera
                    Globals.selectedLagrangePoint = LagrangePoint.None;
                    // Scroll is clamped to plus or minus 10, so one event zooms at most 20% before
                    // cubing.
                    float scrollSign = Mathf.Clamp(Input.mouseScrollDelta.y, -10f, 10f);
                    float zoomFactor;
                    if (scrollSign > 0)
                    {
                        zoomFactor = 1f + scrollSign / 50f;
                    } else
                    {
                        zoomFactor = 1f + scrollSign / 50f;
                    }
                    if (Globals.cockpitMode)
                    {
                        // no zooming
                    }
                    else
                    {
                        // The factor is cubed here and again inside zoom, so a +1 scroll becomes
                        // 1.02 to the ninth, about 1.195.
                        zoom(zoomFactor * zoomFactor * zoomFactor);
                    }
                }
            }
        }
    }
}
