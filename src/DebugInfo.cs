/*
 * Shows the frame rate, moving the displayed value 0.5 per frame toward Globals.fps only while the
 * two differ by more than 0.5. The text stays blank until the first step.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugInfo : MonoBehaviour
{
	private Text textDebugInfo;
	private float storedFps = 60.0f;
	
	// Use this for initialization
	void Start ()
	{
		textDebugInfo = GetComponent<Text>();
		textDebugInfo.text = "";
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Globals.fps - storedFps > 0.5f)
		{
			storedFps += 0.5f;
			textDebugInfo.text = (string.Format (" Fps: {0:f1}", storedFps));
		}
		else if (storedFps -  Globals.fps > 0.5f)
		{
			storedFps -= 0.5f;
			textDebugInfo.text = (string.Format (" Fps: {0:f1}", storedFps));
		}
	}
}
