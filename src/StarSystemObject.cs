using UnityEngine;


public class StarSystemObject : MonoBehaviour {
	public string starClass;
	/// <summary>
	/// The number of stars; SolarSystem sizes its star list from it.
	/// </summary>
	public short nstars;
	public short nplanets;
	public float distanceFromSun;
	public float rightAscension;
	public float declination;

	public float totalMass;

	//For sending to Universe
	public Vector3 newtonianPosition = Vector3.zero;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
