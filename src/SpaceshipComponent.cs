/*
 * Drives the visual effects of one spaceship part. The Load methods copy in the arrays of
 * thrusters, particle systems and singularity effects, and the Set methods then throttle, start,
 * stop or animate them. Each Load method must run before its matching Set method, because the
 * arrays stay null until then. The part also stores a start position that callers can set and read
 * back later.
 */
using UnityEngine;

public class SpaceshipComponent : MonoBehaviour {
	public float emptyMass, fuelMass, payloadMass, length, diameter, specific_impulse, thrust;
	public float positionOffset;
	/// <summary>
	/// Static, so one blink phase is shared by every instance, and each SetSingularityActivation
	/// call on any instance moves it forward.
	/// </summary>
	static float blinkingIndex;

	Vector3 initialPosition = Vector3.zero;

	SgtThruster[] thrusters;
	ParticleSystem[] particleSystems;

	SgtSingularity[] singularity;

	/// <summary>
	/// Starting plays only systems that are stopped, so running ones don't restart. Stopping
	/// applies to every system.
	/// </summary>
	public void SetParticleSystemStatus(bool active)
	{
		if (active)
		{
			for (int i=0; i<particleSystems.Length; i++)
			{
				if (particleSystems[i].isStopped)
				{
					particleSystems[i].Play();
				}
			}
		}
		else {
			for (int i=0; i<particleSystems.Length; i++)
			{
				particleSystems[i].Stop();
			}
		}
	}

	public void SetThrustersThrottle(float throttle) {
		for (int i=0; i<thrusters.Length; i++)
		{
			thrusters[i].Throttle = throttle;
		}
	}

	public void LoadThrusters(SgtThruster[] newThrusters)
	{
		// The references go into a new array, so later changes to the caller's array don't reach
		// this component.
		thrusters = new SgtThruster[newThrusters.Length];
		for (int i=0; i<newThrusters.Length; i++)
		{
			thrusters[i] = newThrusters[i];
		}
	}

	public void LoadParticleSystems(ParticleSystem[] newParticleSystems)
	{
		particleSystems = new ParticleSystem[newParticleSystems.Length];
		for (int i=0; i<newParticleSystems.Length; i++)
		{
			particleSystems[i] = newParticleSystems[i];
		}
	}

	public void LoadSingularity(SgtSingularity[] newSingularity)
	{
		// Only the first element is kept. An empty input array throws on the index.
		singularity = new SgtSingularity[1];

		singularity[0] = newSingularity[0];
	}

	public void SetSingularityActivation(float v)
	{
		// A zero speed only hides the effect and leaves blinkingIndex and PinchPower untouched.
		if (v == 0f)
		{
			this.singularity[0].transform.gameObject.SetActive(false);
		} else {
			// This ratio is 1 at MaxWarpSpeed, 0 at v = 1 and negative below 1, so slow speeds run
			// the blink phase backwards.
			float angularVelocity = Mathf.Log(v) / Mathf.Log(Constants.MaxWarpSpeed);
			blinkingIndex += angularVelocity * Globals.timeScale;
			// Wraps the phase into [0, 90) even when it is negative: -10 % 90 = -10, plus 90 is
			// 80, and 80 % 90 = 80.
			blinkingIndex = (blinkingIndex % 90f + 90f) % 90f;
			float blinkingValue = Utils.getBlinkingValue((short)blinkingIndex);
			Vector3 nextScale = Vector3.one * (30f + 4 * blinkingValue);

			this.singularity[0].transform.localScale = nextScale;
			this.singularity[0].transform.gameObject.SetActive(true);

			if (v < Constants.c)
			{
				// Pinch falls from 20 at v = 1 toward 2 as v nears c. For example, v = sqrt(c)
				// gives 20 - 9 = 11.
				this.singularity[0].PinchPower = 20f - 18f * Mathf.Log(v) / Mathf.Log(Constants.c);
				this.singularity[0].UpdateMaterial();
			} else if ((this.singularity[0].PinchPower != 2f))
			{
				this.singularity[0].PinchPower = 2f;
				this.singularity[0].UpdateMaterial();
			}
				
		}
	}

	public void SetInitialPosition(Vector3 initPos) {
		initialPosition = initPos;
	}

	public void SetInitialPosition() {
		// Takes the current local position as the start position, instead of a passed-in value.
		initialPosition = transform.localPosition;
	}

	public Vector3 GetInitialPosition() {
		return initialPosition;
	}

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}


}
