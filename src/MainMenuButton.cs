using UnityEngine;

/// <summary>
/// The main menu button needs a target, no cinematic mode, the main screen visible, and a target
/// that is not a spaceship.
/// </summary>
public class MainMenuButton : MonoBehaviour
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

        if(Universe.spaceCameraComponent.targetComponent != null
            && Globals.cinematicModeStatus == CinematicModeStatus.Inactive
            && InterfaceManager.mainScreen.activeSelf
            && Universe.spaceCameraComponent.targetComponent.objectType != spaceObjectType.SPACESHIP)
        {
            activeButton = true;
        }

        buttonObject.SetActive(activeButton);
    }
}
