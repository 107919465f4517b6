/*
 * Puts Application.version into this object's Text once at start; Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionNumber : MonoBehaviour {
	private Text textVersionNumber;

	void Start () {
		textVersionNumber = GetComponent<Text>();
		textVersionNumber.text = Application.version;
	}

	void Update () {

	}
}
