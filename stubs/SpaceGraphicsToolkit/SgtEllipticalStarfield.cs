// Stand-in for Space Graphics Toolkit's SgtEllipticalStarfield (the package is not on this machine): plain fields,
// and Update methods that do nothing, since nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SgtEllipticalStarfield : MonoBehaviour
{
	public float StarRadiusMin;
	public float StarRadiusMax;

	public void UpdateMeshesAndModels()
	{
	}
}
