/*
 * Shows the launch button only when the camera has a target, cinematic mode is inactive, and the
 * target is a planet or satellite for which isPurchased returns true and irregular is false;
 * otherwise the button is hidden.
 */
using UnityEngine;

public class LaunchButton : MonoBehaviour
{
    private GameObject buttonObject;

    // Start is called before the first frame update
    void Start()
    {
        this.buttonObject = this.transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        bool activeButton = false;

        if(Universe.spaceCameraComponent.targetComponent != null)
        {
            if(Globals.cinematicModeStatus == CinematicModeStatus.Inactive)
            {
                if(Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.PLANET ||
                Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SATELLITE)
                {
                    if(Universe.spaceCameraComponent.targetComponent.isPurchased() &&
                        !Universe.spaceCameraComponent.targetComponent.irregular)
                    {
                        activeButton = true;
                    }
                }
            }
        }

        // Set on every frame, so the button follows target changes immediately.
        buttonObject.SetActive(activeButton);
    }
}
