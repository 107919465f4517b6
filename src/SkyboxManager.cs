using UnityEngine;

public class SkyboxManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The three rotations are applied in order Z, X, then Y; changing the order gives a
        // different orientation.
        transform.Rotate(new Vector3(0f, 0f, 60.2f));
        transform.Rotate(new Vector3(5.58f, 0f, 0f));
        transform.Rotate(new Vector3(0f, -266.42f, 0f));
    }
	
	// Update is called once per frame
	void Update () {

    }
}
