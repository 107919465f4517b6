/*
 * Shows the camera target's name, blank in any cinematic mode; with no target the previous text
 * stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedObjectName : MonoBehaviour {
	private Text textSelectedObjectName;

	void Start () {
		textSelectedObjectName = GetComponent<Text>();
	}
	
	void Update () {
		if(Globals.cinematicModeStatus != CinematicModeStatus.Off) {
			textSelectedObjectName.text = "";
		} else {
			if(Universe.spaceCameraComponent.target != null) {
				textSelectedObjectName.text = Universe.spaceCameraComponent.target.name;
			}
		}
	}
}
