// Stand-in for Space Graphics Toolkit's SgtNebulaStarfield (the package is not on this machine): plain fields,
// and Update methods that do nothing, since nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SgtNebulaStarfield : MonoBehaviour
{
	public float StarRadiusMax;

	public void UpdateMeshesAndModels()
	{
	}
}
