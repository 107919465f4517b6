/*
 * Sets up the mode selection menu. On start it shows campaign progress as unlocked planets over
 * total planets, with the percentage coloured by band. Every frame it enables or greys out the
 * planetarium button according to the full-version purchase flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ModeSelectionMenu : MonoBehaviour
{
    UnityEngine.UI.Button planetariumButton;
    UnityEngine.UI.Text planetariumText;
    UnityEngine.UI.Text campaignProgress;

    void Start()
    {
        int unlockedPlanets = Universe.getTotalUnlockedPlanets();
        int totalPlanets = Universe.getTotalPlanets();
        float progress = 100f * unlockedPlanets / totalPlanets;

        // The container is found by child index, so reordering the menu's children changes which
        // objects are picked up.
        GameObject planetariumContainer = this.transform.GetChild(2).gameObject.transform.GetChild(1).gameObject;

        planetariumButton = planetariumContainer.GetComponentInChildren<UnityEngine.UI.Button>();
        planetariumText = planetariumContainer.GetComponentInChildren<UnityEngine.UI.Text>();

        campaignProgress = this.transform.GetChild(4).gameObject.GetComponentInChildren<UnityEngine.UI.Text>();

        // Below 30 % the percentage is red, below 60 % yellow and below 100 % green, and at 100 %
        // the whole line turns green. For example, 7 of 20 planets gives 35.00 %, which is yellow.
        // If the total is 0 the percentage is NaN, every comparison fails and the last branch
        // runs.
        if (progress < 30)
        {
            campaignProgress.text = "Progress: <color=red>" + string.Format("{0:f2}", progress) + " %</color>" + " (" + unlockedPlanets + " / " + totalPlanets + ")";
        }
        else if (progress < 60)
        {
            campaignProgress.text = "Progress: <color=yellow>" + string.Format("{0:f2}", progress) + " %</color>" + " (" + unlockedPlanets + " / " + totalPlanets + ")";
        }
        else if (progress < 100)
        {
            campaignProgress.text = "Progress: <color=green>" + string.Format("{0:f2}", progress) + " %</color>" + " (" + unlockedPlanets + " / " + totalPlanets + ")";
        }
        else
        {
            campaignProgress.text = "<color=green>" + "Progress: " + string.Format("{0:f2}", progress) + " %" + " (" + unlockedPlanets + " / " + totalPlanets + ")</color>";
        }
    }

    void Update()
    {
        // The flag is checked every frame, so a purchase that completes while the menu is open
        // changes the button straight away.
        if (IAP_Manager.purchasedFullVersion)
        {
            planetariumButton.interactable = true;
            planetariumText.color = Color.white;
        }
        else
        {
            planetariumButton.interactable = false;
            planetariumText.color = Color.gray;
        }
    }
}
