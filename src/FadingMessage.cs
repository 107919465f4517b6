/*
 * Shows each message posted through Globals.newMessage for two seconds in cyan: it fades in over
 * 0.5 s, holds, then fades out from 1.0 s. The text is hidden while idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadingMessage : MonoBehaviour
{
	private Text messageText;
	/// <summary>
	/// Seconds since the current message started. A value at or above totalTime means idle, which
	/// is the state Start sets.
	/// </summary>
	private float timeSeconds;

	private const float fadeInTime = 0.5f;
	private const float fadeOutTime = 1.0f;
	private const float totalTime = 2.0f;

	private Color textColor;
	
	// Use this for initialization
	void Start ()
	{
		timeSeconds = totalTime;

		messageText = transform.GetChild(0).GetComponent<Text>();
		
		textColor = Color.cyan;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(timeSeconds < totalTime)
		{
			timeSeconds += 1.0f/Globals.fps;
			if(timeSeconds < fadeInTime)
			{
				textColor.a = timeSeconds / fadeInTime;
				messageText.color = textColor;
			}
			else if (timeSeconds > fadeOutTime)
			{
				// Fades linearly from alpha 1 at 1.0 s to alpha 0 at 2.0 s; for example, 1.5 s
				// gives 0.5.
				textColor.a = (2.0f - timeSeconds)/fadeOutTime;
				messageText.color = textColor;
			}
			else
			{
				textColor.a = 1.0f;
				messageText.color = textColor;
			}

			messageText.transform.gameObject.SetActive(true);
		}
		else
		{
			messageText.transform.gameObject.SetActive(false);
			// A message posted while another is still showing waits here, because the flag is
			// cleared only when a message is taken.
			if(Globals.newMessage)
			{
				timeSeconds = 0.0f;
				messageText.text = Globals.newMessageText;
				Globals.newMessage = false;
			}
		}
	}
}
