// Stand-in for Space Graphics Toolkit's SgtDebris (the package is not on this machine): it only
// raises OnSpawn when the host spawns a piece of debris.
using System;
using UnityEngine;

public class SgtDebris : MonoBehaviour
{
	public event Action OnSpawn;

	public void Spawn()
	{
		if (OnSpawn != null) OnSpawn();
	}
}
