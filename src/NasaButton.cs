using UnityEngine;

/// <summary>
/// Shown only when the target has a non-empty NASA link; a null link also counts as present, since
/// only "" hides it.
/// </summary>
public class NasaButton : MonoBehaviour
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
            if(Universe.spaceCameraComponent.targetComponent.infoUrlNasa != "")
            {
                activeButton = true;
            }
        }

        this.buttonObject.SetActive(activeButton);
    }
}
