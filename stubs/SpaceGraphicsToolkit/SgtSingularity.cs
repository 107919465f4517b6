// Stand-in for Space Graphics Toolkit's SgtSingularity (the package is not on this machine): plain fields,
// and Update methods that do nothing, since nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SgtSingularity : MonoBehaviour
{
	public float PinchPower;

	public void UpdateMaterial()
	{
	}
}
