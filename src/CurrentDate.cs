/*
 * Shows Globals.localDate as text every frame, but leaves it blank in full cinematic mode or while
 * the date is still DateTime.MinValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentDate : MonoBehaviour
{
	private Text textDate;

	void Start ()
	{
		textDate = GetComponent<UnityEngine.UI.Text> ();
	}

	void Update ()
	{
		if (Globals.cinematicModeStatus == CinematicModeStatus.Full || Globals.localDate == System.DateTime.MinValue)
		{
			textDate.text = "";
			return;
		}

		textDate.text = Utils.dateToString (Globals.localDate);
	}
}
