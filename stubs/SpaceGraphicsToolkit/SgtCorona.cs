// Stand-in for Space Graphics Toolkit's SgtCorona (the package is not on this machine): plain fields,
// and Update methods that do nothing, since nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SgtCorona : MonoBehaviour
{
	public Color Color = Color.white;
	public Gradient DensityColor = new Gradient();

	public void UpdateOuters()
	{
	}

	public void UpdateMaterials()
	{
	}

	public void UpdateAtmosphereLut()
	{
	}
}
