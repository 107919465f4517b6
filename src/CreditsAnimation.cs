/*
 * Scrolls its own object upward by 5.0 / Globals.fps each frame and wraps back to y = -20 once y
 * passes 360; init restarts the scroll from -20.
 */
using UnityEngine;

public class CreditsAnimation : MonoBehaviour {

	private GameObject creditsObject;

	// Use this for initialization
	void Start () 
	{
		creditsObject = gameObject;
		init();
	}

	public void init(){
		if(creditsObject != null){
			creditsObject.transform.localPosition = new Vector3 (0f, -20.0f, 0f);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		Vector3 newPosition = transform.localPosition;

		newPosition.y += 5.0f / Globals.fps;

		if(newPosition.y > 360){
			newPosition.y = -20.0f;
		}

		transform.localPosition = newPosition;
	}
}
