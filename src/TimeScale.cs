using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Signed speed readout; a negative value means time runs backward.
/// </summary>
public class TimeScale : MonoBehaviour {
	private Text textTimeScale;
	private long storedTimeScale;

	void Start () {
		textTimeScale = GetComponent<Text>();
		storedTimeScale = Globals.timeScale*Globals.timeDirection;
		textTimeScale.text = string.Format("Time speed x {0}", storedTimeScale);
	}
	
	void Update () {
		if(Globals.cinematicModeStatus == CinematicModeStatus.Full) {
			textTimeScale.text = "";
		} else {	
			long currentTimeScale = Globals.timeScale*Globals.timeDirection;
			// The string is rebuilt only on change, or when full cinematic mode left it blank.
			if( currentTimeScale != storedTimeScale || textTimeScale.text == "" ) {
				storedTimeScale = currentTimeScale;
				textTimeScale.text = string.Format("Time speed x {0}", currentTimeScale);
			}
		}
	}
}
