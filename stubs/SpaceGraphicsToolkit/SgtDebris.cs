// Stand-in for Space Graphics Toolkit's SgtDebris (the package is not on this machine): the
// spawn event the scripts subscribe to; nothing spawns debris here.
using System;
using UnityEngine;

public class SgtDebris : MonoBehaviour
{
	public event Action OnSpawn;
}
