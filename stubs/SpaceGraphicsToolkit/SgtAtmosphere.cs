// Stand-in for Space Graphics Toolkit's SgtAtmosphere (the package is not on this machine): plain fields,
// and Update methods that do nothing, since nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SgtAtmosphere : MonoBehaviour
{
	public float Height;
	public float Brightness = 1f;
	public List<Light> Lights = new List<Light>();

	public void UpdateOuters()
	{
	}
}
