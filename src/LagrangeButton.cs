/*
 * Shows one of two child buttons for the space camera's target: a plain Lagrange points button
 * while no point is selected, or a selection button labelled with the chosen point. Both are
 * hidden in cinematic mode or when the target is not a planet or satellite, and in the second case
 * the selection in Globals is also cleared. click steps the shared selection, and the next Update
 * turns it into the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LagrangeButton : MonoBehaviour
{
    private GameObject buttonLagrangePoints;
    private GameObject buttonLagrangeSelection;
    private Text textLagrangePoint;

    // Start is called before the first frame update
    void Start()
    {
        // Child order is fixed: index 0 is the plain button and index 1 the labelled one, whose
        // first child carries the Text.
        this.buttonLagrangePoints = this.transform.GetChild(0).gameObject;
        this.buttonLagrangeSelection = this.transform.GetChild(1).gameObject;
        this.textLagrangePoint = buttonLagrangeSelection.transform.GetChild(0).GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        bool activeButton = false;

        if(Universe.spaceCameraComponent.targetComponent != null)
        {
            if(Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.PLANET ||
                Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SATELLITE)
            {
                activeButton = true;
            }
        }

        // Cinematic mode hides both buttons but keeps the selection, so the selection reappears
        // when cinematic mode ends.
        if(activeButton)
        {
            if(Globals.cinematicModeStatus != CinematicModeStatus.Inactive)
            {
                this.buttonLagrangePoints.SetActive(false);
                this.buttonLagrangeSelection.SetActive(false);
            }
            else
            {
                if(Globals.selectedLagrangePoint == LagrangePoint.None)
                {
                    this.buttonLagrangePoints.SetActive(true);
                    this.buttonLagrangeSelection.SetActive(false);
                }
                else
                {
                    switch (Globals.selectedLagrangePoint) 
                    {
                        case LagrangePoint.L1:
                            this.textLagrangePoint.text = "L1";
                            break;
                        case LagrangePoint.L2:
                            this.textLagrangePoint.text = "L2";
                            break;
                        case LagrangePoint.L3:
                            this.textLagrangePoint.text = "L3";
                            break;
                        case LagrangePoint.L4:
                            this.textLagrangePoint.text = "L4";
                            break;
                        case LagrangePoint.L5:
                            this.textLagrangePoint.text = "L5";
                            break;
                        default:
                            // Any value outside L1 to L5 gets an empty label.
                            this.textLagrangePoint.text = "";
                            break;
                    }
                    
                    this.buttonLagrangePoints.SetActive(false);
                    this.buttonLagrangeSelection.SetActive(true);
                }
            }
        }
        else
        {
            this.buttonLagrangePoints.SetActive(false);
            this.buttonLagrangeSelection.SetActive(false);
            // Clearing here keeps a selection from carrying over to a target that cannot show
            // Lagrange points.
            Globals.selectedLagrangePoint = LagrangePoint.None;
        }
    }

    public void click()
    {
        if(Universe.spaceCameraComponent.targetComponent != null)
        {
            if(Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.PLANET ||
                Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SATELLITE)
            {
                // Moves to the next enum value, and stepping past L5 wraps to L1, so repeated
                // clicks cycle through L1 to L5. Because of the target check above, clicks do
                // nothing when the target is not a planet or satellite.
                Globals.selectedLagrangePoint = Globals.selectedLagrangePoint + 1;

                if(Globals.selectedLagrangePoint > LagrangePoint.L5)
                {
                    Globals.selectedLagrangePoint = LagrangePoint.L1;
                }
            }
        }
    }
}
