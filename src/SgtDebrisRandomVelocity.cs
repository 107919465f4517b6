using UnityEngine;

/// <summary>This component allows you to give your debris a random linear and angular velocity when it spawns.</summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(SgtDebris))]
[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Space Graphics Toolkit/SGT Debris Random Velocity")]
public class SgtDebrisRandomVelocity : MonoBehaviour
{
	/// <summary>The maximum random linear speed this debris can spawn with</summary>
	[Tooltip("The maximum random linear speed this debris can spawn with")]
	public float MaxLinearSpeed = 1.0f;

	/// <summary>The maximum random angular speed this debris can spawn with</summary>
	[Tooltip("The maximum random angular speed this debris can spawn with")]
	public float MaxAngularSpeed = 1.0f;

	[System.NonSerialized]
	private SgtDebris debris;

	[System.NonSerialized]
	private Rigidbody body;

	protected virtual void OnEnable()
	{
		if (debris == null) debris = GetComponent<SgtDebris>();
		if (body  == null) body  = GetComponent<Rigidbody>();

		// Subscribing in OnEnable and unsubscribing in OnDisable keeps handlers from piling up
		// when the component is toggled.
		debris.OnSpawn += Spawn;
	}

	protected virtual void OnDisable()
	{
		debris.OnSpawn -= Spawn;
	}

	void Spawn()
	{
		body.velocity        = Random.insideUnitSphere * MaxLinearSpeed;
		body.angularVelocity = Random.insideUnitSphere * MaxAngularSpeed;
	}
}
