// Stand-in for Space Graphics Toolkit's SgtProminence (the package is not on this machine): plain fields,
// and Update methods that do nothing, since nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SgtProminence : MonoBehaviour
{
	public Color Color = Color.white;
	public float Brightness = 1f;

	public void UpdatePlanes()
	{
	}

	public void UpdateMesh()
	{
	}

	public void UpdateMaterial()
	{
	}
}
