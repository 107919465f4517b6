using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts copies of a ship's part templates under the ship, shows the parts of the current flight
/// phase (none while ships are hidden), drives their thrusters, exhausts and warp bubble from the
/// ship's state and, in free flight, turns the ship towards the chosen direction.
/// </summary>
public class SpaceshipAnimation : MonoBehaviour {
	/// <summary>
	/// Height of the model's origin over the ground at lift-off: the largest positionOffset of its parts.
	/// </summary>
	public float liftOffPositionOffset;

	Spaceship spaceship;
	GameObject booster;
	GameObject[] launcherModules;
	GameObject[] payloadModules;
	GameObject payloadEquipment;
	List<SpaceshipComponent> components = new List<SpaceshipComponent>();
	List<bool> warpBubbles = new List<bool>();

	/// <summary>
	/// A mission ship. The booster and launcher modules only fly the lift-off, the payload equipment
	/// (the lander) lands alone. A null shipInstance (an artificial satellite, which is its own
	/// model) gets no parts.
	/// </summary>
	public void init(Spaceship ship, GameObject shipInstance, GameObject boosterRocket, GameObject[] launcherModules, GameObject[] payloadModules, GameObject payloadEquipment) {
		spaceship = ship;
		booster = addPart(shipInstance, boosterRocket);
		this.launcherModules = addParts(shipInstance, launcherModules);
		this.payloadModules = addParts(shipInstance, payloadModules);
		this.payloadEquipment = addPart(shipInstance, payloadEquipment);
	}

	public void initFreeFlight(Spaceship ship, GameObject shipInstance, GameObject[] modules, GameObject equipment) {
		init(ship, shipInstance, null, null, modules, equipment);
	}

	void Update() {
		if (spaceship == null) {
			return;
		}
		long now = Globals.date.Ticks;
		bool firing = false;
		float warpSpeed = 0f;
		bool launching = false;
		bool landing = false;
		if (spaceship.freeFlightMode) {
			firing = Globals.engineOn && Universe.spaceCameraComponent.targetComponent.spaceshipObject == spaceship;
			if (Globals.warpState != WarpState.Warp_Off) {
				warpSpeed = spaceship.vMag;
			}
			turnFreeFlight();
		} else {
			launching = now < spaceship.liftOffTrajectory.endDate.Ticks;
			landing = spaceship.mission == MissionType.Landing && now >= spaceship.landingTrajectory.startDate.Ticks;
			SpaceshipTrajectory trajectory = spaceship.currentTrajectory;
			if (trajectory != null) {
				firing = now < trajectory.stopAccelerationV1.Ticks || now >= trajectory.startAccelerationV2.Ticks;
				if (trajectory == spaceship.transitTrajectory) {
					warpSpeed = (float)(trajectory.isLinearTrajectory() ? trajectory.getVr() : trajectory.getVt());
				}
			}
		}

		// Hide spaceships (HideSpaceshipButton) hides the parts; the ship and its marker stay.
		bool shown = !Globals.hideSpaceships;
		if (booster != null) {
			booster.SetActive(launching && shown);
		}
		setActive(launcherModules, launching && shown);
		setActive(payloadModules, !landing && shown);
		if (payloadEquipment != null) {
			payloadEquipment.SetActive(shown);
		}
		for (int i = 0; i < components.Count; i++) {
			components[i].SetThrustersThrottle(firing ? 1f : 0f);
			components[i].SetParticleSystemStatus(firing);
			if (warpBubbles[i]) {
				components[i].SetSingularityActivation(warpSpeed);
			}
		}
	}

	/// <summary>
	/// Turns the nose (transform.forward, along which Spaceship pushes) towards the chosen free-flight
	/// direction at rotationSpeed radians a second: Unlocked follows the camera's view while the ship
	/// is the target, Locked keeps the heading, Forward/Backward the velocity, Clockwise and
	/// CounterClockwise the horizontal around the parent (counterclockwise = the way the planets go),
	/// Inward/Outward the destination, Normal and Antinormal the orbit's normal (north for a
	/// counterclockwise orbit).
	/// </summary>
	void turnFreeFlight() {
		Vector3 velocity = new Vector3((float)spaceship.Vx, (float)spaceship.Vy, (float)spaceship.Vz);
		Vector3 radial = spaceship.positionFromParent;
		Vector3 wanted = Vector3.zero;
		switch (spaceship.freeFlightLockedDirection) {
		case FreeFlightDirection.Unlocked:
			if (Universe.spaceCameraComponent.targetComponent == spaceship.spaceshipObject) {
				wanted = Universe.mainCamera.transform.forward;
			}
			break;
		case FreeFlightDirection.Forward:
			wanted = velocity;
			break;
		case FreeFlightDirection.Backward:
			wanted = -velocity;
			break;
		case FreeFlightDirection.Clockwise:
			wanted = Vector3.Cross(Vector3.up, radial);
			break;
		case FreeFlightDirection.CounterClockwise:
			wanted = Vector3.Cross(radial, Vector3.up);
			break;
		case FreeFlightDirection.Inward:
			wanted = spaceship.destinationObject.transform.position - transform.position;
			break;
		case FreeFlightDirection.Outward:
			wanted = transform.position - spaceship.destinationObject.transform.position;
			break;
		case FreeFlightDirection.Normal:
			wanted = Vector3.Cross(velocity, radial);
			break;
		case FreeFlightDirection.Antinormal:
			wanted = Vector3.Cross(radial, velocity);
			break;
		}
		if (wanted.sqrMagnitude == 0f) {
			return;
		}
		wanted = wanted.normalized;
		Vector3 nose = transform.forward;
		float angle = Vector3.Angle(nose, wanted) * Mathf.Deg2Rad;
		float step = spaceship.rotationSpeed / Globals.fps;
		if (angle <= step) {
			transform.forward = wanted;
			return;
		}
		Vector3 side = wanted - nose * Mathf.Cos(angle);
		if (side.magnitude <= 1e-5f) {
			side = transform.up;
		}
		transform.forward = nose * Mathf.Cos(step) + side.normalized * Mathf.Sin(step);
	}

	GameObject[] addParts(GameObject shipInstance, GameObject[] templates) {
		if (templates == null) {
			return null;
		}
		GameObject[] parts = new GameObject[templates.Length];
		for (int i = 0; i < templates.Length; i++) {
			parts[i] = addPart(shipInstance, templates[i]);
		}
		return parts;
	}

	/// <summary>
	/// A copy of the template under the ship, where the template sits, with its effects loaded.
	/// </summary>
	GameObject addPart(GameObject shipInstance, GameObject template) {
		if (shipInstance == null || template == null) {
			return null;
		}
		GameObject part = Instantiate(template);
		part.transform.SetParent(shipInstance.transform, false);
		part.SetActive(true);
		SpaceshipComponent component = part.GetComponent<SpaceshipComponent>();
		component.SetInitialPosition();
		component.LoadThrusters(findAll<SgtThruster>(part.transform).ToArray());
		component.LoadParticleSystems(findAll<ParticleSystem>(part.transform).ToArray());
		List<SgtSingularity> singularity = findAll<SgtSingularity>(part.transform);
		if (singularity.Count > 0) {
			component.LoadSingularity(singularity.ToArray());
		}
		components.Add(component);
		warpBubbles.Add(singularity.Count > 0);
		liftOffPositionOffset = Mathf.Max(liftOffPositionOffset, component.positionOffset);
		return part;
	}

	static void setActive(GameObject[] parts, bool active) {
		if (parts == null) {
			return;
		}
		for (int i = 0; i < parts.Length; i++) {
			parts[i].SetActive(active);
		}
	}

	// The components of that type on the object and everything below it
	static List<T> findAll<T>(Transform root) where T : Component {
		List<T> found = new List<T>();
		T component = root.GetComponent<T>();
		if (component != null) {
			found.Add(component);
		}
		for (int i = 0; i < root.childCount; i++) {
			found.AddRange(findAll<T>(root.GetChild(i)));
		}
		return found;
	}
}
