// Stand-in for Space Graphics Toolkit's SgtRing (the package is not on this machine): plain fields,
// and Update methods that do nothing, since nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SgtRing : MonoBehaviour
{
	public List<Light> Lights = new List<Light>();

	public void UpdateMesh()
	{
	}

	public void UpdateSegments()
	{
	}

	public void UpdateMaterial()
	{
	}
}
