// Stand-in for Space Graphics Toolkit's SgtCloudsphere (the package is not on this machine): plain fields,
// and Update methods that do nothing, since nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SgtCloudsphere : MonoBehaviour
{
	public float Radius = 1f;
	public List<Light> Lights = new List<Light>();
	public Gradient LightingBrightness = new Gradient();

	public void UpdateModels()
	{
	}

	public void UpdateLightingLut()
	{
	}
}
