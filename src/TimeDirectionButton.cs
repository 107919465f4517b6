/*
 * Shows a forward or backward arrow that matches Globals.timeDirection, hiding both in full
 * cinematic mode; a click reverses the direction and updates the launch window to match.
 */
using System;
using UnityEngine;

public class TimeDirectionButton : MonoBehaviour
{
    private GameObject buttonForward;
    private GameObject buttonBackward;

    // Start is called before the first frame update
    void Start()
    {
        this.buttonForward = this.transform.GetChild(0).gameObject;
        this.buttonBackward = this.transform.GetChild(1).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        bool forward = false;
        bool backward = false;

        if(Globals.cinematicModeStatus != CinematicModeStatus.Full)
        {
            if(Globals.timeDirection > 0)
            {
                forward = true;
            }
            else if(Globals.timeDirection < 0)
            {
                backward = true;
            }
        }

        buttonForward.SetActive(forward);
        buttonBackward.SetActive(backward);
    }

    public void click()
    {
        // Negating leaves 0 unchanged, so when the direction is 0 a click does nothing.
        Globals.timeDirection *= -1;

        // Running backward clears the launch window. Running forward recomputes it through
        // Utils.calculateNextLaunchWindow, but only when the camera has a target.
        if(Globals.timeDirection < 0)
        {
            Globals.nextLaunchWindowDate = System.DateTime.MinValue;
            Globals.nextLaunchWindowEnd = System.DateTime.MinValue;
        }
        else if(Globals.timeDirection > 0)
        {
            if(Universe.spaceCameraComponent.targetComponent != null)
            {
                Utils.calculateNextLaunchWindow();
            }
        }
    }
}
