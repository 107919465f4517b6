using UnityEngine;
using UnityEngine.UI;

public class SpaceshipDesignOrigin : MonoBehaviour {

  private Text textSpaceshipOrigin;

	void Start () {
    this.textSpaceshipOrigin = this.GetComponent<Text> ();
    this.textSpaceshipOrigin.text = SpaceshipDesignScreen.originName;
	}
	
	void Update () {
    this.textSpaceshipOrigin.text = SpaceshipDesignScreen.originName;
	}
}
