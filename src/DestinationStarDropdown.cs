/*
 * Fills a UI Dropdown with every solar system's name in index order, so an option index equals a
 * solar system index. It preselects the camera target's system and passes a new choice to the
 * shared spaceship design, which recomputes its travel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DestinationStarDropdown : MonoBehaviour
{
    private Dropdown dropDownComponent;
    private List<string> starSystemsList;

    void Start()
    {
        starSystemsList = new List<string>();
        dropDownComponent = gameObject.GetComponent<Dropdown>();
        for (short i = 0; i < Universe.nSolarSystems; i++)
        {
            starSystemsList.Add(Universe.solarSystems[i].name);
        }
        dropDownComponent.AddOptions(starSystemsList);
        this.dropDownComponent.value = Universe.spaceCameraComponent.targetComponent.solarSystemIndex;
    }

    private void Update()
    {
        if (SpaceshipDesignScreen.originSatelliteIndex < 0)
        {
            dropDownComponent.interactable = true;
        }
        else
        {
            dropDownComponent.interactable = false;
        }
    }

    public void OnValueChanged(int index)
    {
        Universe.spaceshipDesign.changeDestinationStarSystem((short)index);
        // Delta-v is reset to the default before the recompute, so the new destination is planned
        // from that value.
        SpaceshipDesignScreen.deltaV = SpaceshipDesignScreen.defaultDeltaV;
        Universe.spaceshipDesign.calculateTravelParameters();
    }
    public void SetCurrentSystem()
    {
        // The field stays null until Start has run, so an earlier call does nothing.
        if (dropDownComponent != null)
        {
            this.dropDownComponent.value = Universe.spaceCameraComponent.targetComponent.solarSystemIndex;
        }
    }
}
