/*
 * Moves one spaceship each frame in one of two ways. In free flight it integrates its own motion:
 * thrust, drag, the current parent body's gravity and changes of sphere of influence. On a planned
 * mission it places the ship on five trajectories whose date windows run lift-off, launch,
 * transit, capture and landing. A launch method must run first: launchSpaceship builds a mission
 * from the design screen, launchArtificialSatellite builds a fixed orbit, and
 * launchFreeFlightSpaceship starts free flight. updateSpaceshipPosition is then the per-frame
 * entry that dispatches between the modes, which share positionFromParent, the Px..Vz values and
 * spaceshipObject's parent and elements.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

public class Spaceship {
	/// <summary>
	/// Body indexes of the origin and destination. loadSpaceshipParameters overwrites all six from
	/// SpaceshipDesignScreen before launchSpaceship looks objects up with them. launchSpaceship
	/// branches on them: equal solar systems mean an in-system flight, and a satellite index below
	/// zero means the place is a planet. Equal planet and satellite indexes mean the ship only
	/// enters a parking orbit. Comparing the two solar-system indexes also decides which parent
	/// frame updateSpaceshipPosition uses for the late part of a curved transit.
	/// </summary>
	short originSolarSystemIndex = 0;
	short destinationSolarSystemIndex = 0;
	short originPlanetIndex = 2;
	short originSatelliteIndex = -1;
	short destinationPlanetIndex = 2;
	short destinationSatelliteIndex = 0;
	public string originPlaceName;
	public string destinationPlaceName;
	public string destinationStarName;
	public string destinationPlanetName;
	public string destinationSatelliteName;
	/// <summary>
	/// Position relative to the current parent in double precision, kept beside the float
	/// positionFromParent. Each Euler step advances both by velocity × deltaTime. On a change of
	/// parent, or while a stable orbit is followed, these are copied back from positionFromParent,
	/// and the float vector is what places the ship's transform.
	/// </summary>
	public double Px;
	public double Py;
	public double Pz;
	/// <summary>
	/// Velocity relative to the current parent, changed by thrust, drag, gravity and the speed cap
	/// in updatePositionFreeFlight. On a change of parent the relevant orbital velocity is added or
	/// removed so the motion stays continuous. In warp these are overwritten every frame, and in a
	/// stable orbit they are reset from the analytic orbital speed.
	/// </summary>
	public double Vx;
	public double Vy;
	public double Vz;
	/// <summary>
	/// Magnitude of the gravitational acceleration from the last free-flight step; zero once the
	/// ship is beyond Constants.InterstellarSpace from its parent.
	/// </summary>
	public double gravity;
	/// <summary>
	/// Speed from the previous step. The escape test that decides whether to leave the parent runs
	/// before this frame's speed is computed, so that test reads last frame's value.
	/// </summary>
	public float vMag;

	/// <summary>
	/// Starts at 1e99 so the escape branch of the parent test cannot fire before the first gravity
	/// step sets a real value. It is recomputed as sqrt(2·r·g), which equals sqrt(2·mu/r) because g
	/// = mu/r². For r = 6.4e6 and g = 9.8 it is about 11200. It goes back to 1e99 beyond
	/// interstellar range.
	/// </summary>
	public double escapeVelocity = 1e99;
	/// <summary>
	/// Predicted separation from the destination at the ship's apoapsis or periapsis. Each
	/// free-flight frame resets both to Constants.Runiverse. calculateMinDistanceFromTarget then
	/// replaces one of them, and only when the destination orbits the same parent as the ship.
	/// </summary>
	public float distanceAtPeriapsis = Constants.Runiverse;
	public float distanceAtApoapsis = Constants.Runiverse;
	public float distanceFromParent;
	public float distanceFromTarget;
	/// <summary>
	/// Next apsis dates. They are set to DateTime.MinValue when the free-flight elements are
	/// rebuilt, then filled by calculateMinDistanceFromTarget. When the orbit has no angular rate
	/// they become DateTime.MaxValue.
	/// </summary>
	public DateTime periapsisDate;
	public DateTime apoapsisDate;
	public DateTime ascendingNodeDate;
	public DateTime descendingNodeDate;
	/// <summary>
	/// Mean anomalies of the apsides for the current eccentricity. calculateMinDistanceFromTarget
	/// measures how far the ship's mean anomaly is from each of them to time the next apoapsis and
	/// periapsis.
	/// </summary>
	public double meanAnomalyAtApoapsis;
	public double meanAnomalyAtPeriapsis;
	public double meanAnomalyAtAscendingNode;
	public double meanAnomalyAtDescendingNode;
	/// <summary>
	/// |h|²/mu of the last rebuilt orbit, where h is the specific angular momentum position ×
	/// velocity.
	/// </summary>
	public double semiLatusRectum;
	/// <summary>
	/// G × mass of the current parent, cached when the free-flight elements are rebuilt; the energy
	/// and period formulas in the same pass read it.
	/// </summary>
	double mu = 0;

	/// <summary>
	/// Offset of the ship from its parent's localPosition. Free flight sets the ship's transform to
	/// the parent position plus this vector. On a change of parent the vector is rebased by adding
	/// the old parent's position and subtracting the new one's.
	/// </summary>
	public Vector3 positionFromParent = Vector3.zero;

	// Calculated Spaceship Launch Data
	public double minLiftOffDeltaV;
	public double liftOffTime;
	public double minLaunchDeltaV;
	public double launchOrbitalSpeed;
	public double launchTime;
	public double minTransitDeltaV;
	public double finalTransitDeltaV;
	public double transitTime;
	public double minCaptureDeltaV;
	public double finalCaptureDeltaV;
	public double captureTime;
	public double minLandingDeltaV;
	public double landingTime;
	public double totalTravelTime;
	public double liftOffFuelMass;
	public double launchFuelMass;
	public double transitFuelMass;
	public double captureFuelMass;
	public double landingFuelMass;
	/// <summary>
	/// In free flight this gates updatePositionFreeFlight: launchFreeFlightSpaceship sets it and an
	/// impact with the parent clears it. In mission mode it is true inside the mission window and
	/// false before lift-off or after the landing trajectory ends.
	/// </summary>
	public bool spaceshipFlying = false;
	/// <summary>
	/// Chooses the update path in updateSpaceshipPosition: true for free flight, false for planned
	/// missions and artificial satellites.
	/// </summary>
	public bool freeFlightMode = false;
	/// <summary>
	/// Steering mode for free flight. A change of parent turns the clockwise, counter-clockwise,
	/// normal and antinormal modes into Locked, and every warp frame forces Locked.
	/// </summary>
	public FreeFlightDirection freeFlightLockedDirection;

	/// <summary>
	/// Delta-v budget for free-flight thrust. launchFreeFlightSpaceship sets it per model; a model
	/// missing from its switch keeps the current value, 20000 unless changed earlier. Once
	/// usedDeltaV reaches it the engine flags are cleared for every model except the Bussard
	/// ramjet.
	/// </summary>
	public double MaxDeltaV = 20000;

	/// <summary>
	/// Speed factors from the design screen, passed to the transit and capture createTrajectory
	/// calls. Comparing transitSpeedFactor with Constants.speedFactorLimit also decides which roll
	/// and yaw inversion flags the transit and capture legs receive.
	/// </summary>
	double transitSpeedFactor = 1.0;
	double captureSpeedFactor = 1.0;

	/// <summary>
	/// Phase boundaries from the design screen, used in order. Lift-off runs from liftOffDate to
	/// launchDate, launch to transitDate, transit to captureDate, capture to landingDate and
	/// landing to arrivalDate. Missions that end in an orbit set arrivalDate to DateTime.MaxValue;
	/// a parking orbit sets every date from captureDate on to it.
	/// </summary>
	public DateTime liftOffDate;
	public DateTime launchDate;
	public DateTime transitDate;
	public DateTime captureDate;
	public DateTime landingDate;
	public DateTime arrivalDate;
	public double timeToLaunch;
	/// <summary>
	/// Relativistic factor 1/sqrt(1 − v²/c²) of the free-flying ship. The ship clock advances by
	/// timeIncrement / lorentzFactor, and thrust per frame is divided by it. It is recomputed only
	/// on steps that integrate motion, so it keeps its value while a stable orbit is followed.
	/// </summary>
	private double lorentzFactor = 1.0;
	/// <summary>
	/// Negative tick offset equal to a light travel time. On a mission it is the distance from
	/// Earth to the origin; in free flight it is Earth's distance from the scene origin. Outside a
	/// relativistic linear transit, spaceshipDate is Globals.date plus this offset.
	/// </summary>
	private long initialOffsetTime;

	public float rotationSpeed = 1f;

	public MissionType mission = MissionType.Landing;
	public SpaceshipTrajectory liftOffTrajectory = new SpaceshipTrajectory ();
	public SpaceshipTrajectory launchTrajectory = new SpaceshipTrajectory ();
	public SpaceshipTrajectory transitTrajectory = new SpaceshipTrajectory ();
	public SpaceshipTrajectory captureTrajectory = new SpaceshipTrajectory ();
	public SpaceshipTrajectory landingTrajectory = new SpaceshipTrajectory ();
	/// <summary>
	/// Trajectory holding the ship this frame. updateSpaceshipPosition clears it first, and each
	/// phase whose window contains the date assigns it, so when windows overlap the later phase
	/// wins. It stays null outside every window.
	/// </summary>
	public SpaceshipTrajectory currentTrajectory = null;
	/// <summary>
	/// Predicted free-flight path. It is created on the first free-flight step that passes the
	/// visibility checks, and enabled or disabled each frame from showObject.
	/// </summary>
	BasicTrajectory freeFlightTrajectory = null;
	/// <summary>
	/// Ship clock. Free flight advances it by the dilated time step. In mission mode it is
	/// recomputed from Globals.date plus initialOffsetTime, or by calculateStarshipTime during a
	/// relativistic linear transit.
	/// </summary>
	public DateTime spaceshipDate = new DateTime (0);
	/// <summary>
	/// Proper-time bookkeeping for relativistic transits. calculateStarshipTime builds
	/// starshipElapsedTime in milliseconds and then converts it to ticks. launchSpaceship's
	/// interstellar branch stores starshipTravelTime and starshipAccelerationTime in ticks.
	/// </summary>
	public long starshipElapsedTime;
	public long starshipTravelTime;
	public long starshipAccelerationTime;

	public SpaceObject spaceshipObject;
	public SpaceObject originObject;
	public SpaceObject destinationObject;
	public FlightPhase flightPhase = FlightPhase.NotFlying;

	public GameObject spaceshipModelObject;
	/// <summary>
	/// Set by launchSpaceship and launchArtificialSatellite once every trajectory exists, and
	/// cleared by launchFreeFlightSpaceship. updateSpaceshipPosition evaluates mission trajectories
	/// only while it is true.
	/// </summary>
	bool spaceshipLaunched = false;
	public bool destinationAtmosphere;
	/// <summary>
	/// True while free flight follows the analytic orbit instead of Euler steps. Thrust, drag, a
	/// change of parent or interstellar distance clear it. A frame with none of these and a valid
	/// eccentricity sets it again.
	/// </summary>
	public bool inStableTrajectory;
	public SpaceshipModelType spaceshipModelType;
	/// <summary>
	/// Radial offset read from the animation's liftOffPositionOffset. It raises the lift-off start
	/// point above the surface and moves the lift-off platform inward by the same amount.
	/// </summary>
	float spaceshipModelOffset;
	SpaceshipAnimation spaceshipAnimation;
	/// <summary>
	/// Delta-v spent by free-flight thrust: the absolute value of each step summed and capped at
	/// MaxDeltaV. launchFreeFlightSpaceship resets it to zero.
	/// </summary>
	public double usedDeltaV = 0;
	/// <summary>
	/// Drag value of the last free-flight step, zero outside an atmosphere. After velocity has been
	/// damped it is rescaled by speed × 0.01, so the stored number is not the coefficient that was
	/// applied. Any positive value forces the orbital elements to be rebuilt that frame.
	/// </summary>
	public float atmosphericDrag;


	// Spaceship Free Flight
	public void updatePositionFreeFlight() {
		// One free-flight frame by explicit Euler: thrust, drag, choice of parent, gravity, a
		// speed cap, then the position step. It ends with impact handling, interstellar handling,
		// or rebuilding or following the orbital elements. Gravity and the position step must use
		// the parent picked this frame, and the rebuild needs the velocity after all changes.
		// These two flags record which perturbations happened, so the elements are rebuilt only
		// when needed.
		bool hasChangedParent = false;
		bool spaceshipHasEngine = false;
		// Frame length in seconds. A zero increment returns at once, but only after the apsis
		// distances below have been reset.
		float deltaTime = (float)(Globals.timeIncrement * Constants.ticksToS);

		distanceAtPeriapsis = Constants.Runiverse;
		distanceAtApoapsis = Constants.Runiverse;

		if(deltaTime == 0f) { return; }

		// Trajectory visible ?
		if(spaceshipObject.parentSpaceObject.objectType != spaceObjectType.STAR_SYSTEM) {
			if(spaceshipObject.solarSystemIndex != Universe.spaceCameraComponent.targetComponent.solarSystemIndex) {
				return;
			} else {
				if(spaceshipObject.parentSpaceObject.objectType != spaceObjectType.STAR) {
					if(spaceshipObject.starIndex != Universe.spaceCameraComponent.targetComponent.starIndex) {
						return;
					} else {
						if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.SATELLITE && spaceshipObject.planetIndex != Universe.spaceCameraComponent.targetComponent.planetIndex) {
							return;
						}
					}
				}
			}
		}

		// Ship clock moves by the frame's ticks divided by lorentzFactor from the previous step.
		// At lorentzFactor 2, a 1e7-tick frame advances it 5e6 ticks.
		spaceshipDate = spaceshipDate.AddTicks((long)(Globals.timeIncrement / lorentzFactor));

		// Built on first use, white, and kept disabled until the visibility decision at the end of
		// the frame.
		if(freeFlightTrajectory == null) {
			freeFlightTrajectory = new BasicTrajectory();
			freeFlightTrajectory.init(spaceshipObject, Color.white);
			freeFlightTrajectory.disable();
		}

		// Constant warp speed?
		if(Globals.warpState != WarpState.Warp_Off && spaceshipModelType == SpaceshipModelType.WarpShip) {
			if(Universe.spaceCameraComponent.targetComponent.objectType != spaceObjectType.SPACESHIP) {
				updatePositionFreeFlightWarp();
				return;
			} else {
				if(Universe.spaceCameraComponent.targetComponent.spaceshipObject == this || Universe.spaceCameraComponent.targetComponent.spaceshipObject.spaceshipModelType != SpaceshipModelType.WarpShip) {
					updatePositionFreeFlightWarp();
					return;
				}
			}
		}

		// Should acceleration be applied on the spaceship?
		if(Globals.engineOn && Universe.spaceCameraComponent.targetComponent.spaceshipObject == this) {
			// Thrust applies only to the ship the camera targets while Globals.engineOn is set.
			// The frame's delta-v is g0 × deltaTime / lorentzFactor, and other models clip it to
			// the remaining budget. With MaxDeltaV 10000, usedDeltaV 9995 and a 9.8 step, only 5
			// is applied and the engine flags are cleared. The Bussard ramjet skips the clip: its
			// usedDeltaV pins at MaxDeltaV and the engine stays on.
			spaceshipHasEngine = true;
			inStableTrajectory = false;
			double acceleration = Constants.g0 * deltaTime / lorentzFactor;
			if(spaceshipModelType != SpaceshipModelType.BussardRamjet && usedDeltaV + Math.Abs(acceleration) > MaxDeltaV) {
				acceleration = MaxDeltaV - usedDeltaV;
			}
			usedDeltaV += Math.Abs(acceleration);
			if(usedDeltaV >= MaxDeltaV) {
				usedDeltaV = MaxDeltaV;
				if(spaceshipModelType != SpaceshipModelType.BussardRamjet) {
					Globals.engineOn = false;
					Globals.engineAlwaysOn = false;
				}
			}
			// Thrust acts along the model's forward axis, so its direction is whatever rotation
			// the model transform has at this moment.
			Vector3 spaceshipForward = spaceshipModelObject.transform.forward;
			Vx += acceleration * spaceshipForward.x;
			Vy += acceleration * spaceshipForward.y;
			Vz += acceleration * spaceshipForward.z;
		}

		// Update Spaceship relative Position using Euler
		SpaceObject newParent = spaceshipObject.parentSpaceObject;
		// newParent starts as the current parent; the branches below replace it only when the ship
		// crosses into another sphere of influence.
		SolarSystem solarSystem = Universe.solarSystems[spaceshipObject.solarSystemIndex];
		// Distance from the parent as left by the previous step; the drag and parent tests read it
		// before this frame moves the ship.
		float distance = positionFromParent.magnitude;

		// Atmospheric drag?
		atmosphericDrag = 0f;
		// Drag is computed only for a planet or satellite parent that reports an atmosphere, and
		// only below Constants.landingOrbitRadius parent radii. Every other frame leaves
		// atmosphericDrag at zero.
		if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.PLANET || spaceshipObject.parentSpaceObject.objectType == spaceObjectType.SATELLITE) {
			if(spaceshipObject.parentSpaceObject.hasAtmosphere()) {
				float relativeDist = distance / spaceshipObject.parentSpaceObject.radius;
				if(relativeDist < Constants.landingOrbitRadius) {
					float pressureFactor = 1f;
					float speed = Mathf.Sqrt((float)(Vx * Vx + Vy * Vy + Vz * Vz));
					// The square root of a positive pressure scales the drag; a zero or negative
					// pressure leaves the factor at 1.
					if(spaceshipObject.parentSpaceObject.atmosphericPressure > 0f) {
						pressureFactor = Mathf.Sqrt(spaceshipObject.parentSpaceObject.atmosphericPressure);
					}
					// Remaps the radius ratio so it is 1 at the surface and 0 at 1.015678644
					// radii, the same starting radius the launch and landing legs use. A ratio of
					// 1.0078 gives about 0.50, which squares to about 0.25.
					relativeDist = 1 - ((relativeDist - 1) / 0.015678644f);
					pressureFactor *= relativeDist * relativeDist;
					// Drag coefficient grows with pressure factor and speed. At factor 1 and speed
					// 1000 it is 0.02.
					atmosphericDrag =  pressureFactor * speed * 2e-5f;
					// Velocity is multiplied by 1/(1 + dt·drag), which shrinks speed without
					// reversing it however large the step is. With drag 0.02 and dt 10 the factor
					// is 1/1.2 ≈ 0.83.
					double velocityF = 1f / (1f + deltaTime * atmosphericDrag);
					// Rescaled after velocityF has been fixed, so this value only reports drag;
					// being positive, it still forces the element rebuild further down.
					atmosphericDrag *= speed * 0.01f;
					Vx *= velocityF;
					Vy *= velocityF;
					Vz *= velocityF;
					inStableTrajectory = false;
				}
			}
		}

		// Does it go to other SOI?
		if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.STAR_SYSTEM) {
			// Parent selection. Under a star-system parent within Constants.InterstellarSpace, the
			// ship enters a star or planet once nearer than 0.9 of its Hill radius; the planet
			// loop runs last, so a planet match wins. Farther out it switches to the nearest solar
			// system closer than its current distance from its parent. Under other parents it
			// moves up to the parent's parent beyond the Hill radius, or beyond 0.99 of it above
			// escape speed. Since entering needs 0.9 of that same radius, a ship that just entered
			// stays until 0.99 or 1.0.
			if(distance < Constants.InterstellarSpace) {
				for(int i=0; i<solarSystem.nstars; i++) {
					if((spaceshipObject.transform.localPosition - solarSystem.stars[i].starObject.transform.localPosition).magnitude < 0.9 * solarSystem.stars[i].starComponent.realHillSphereRadius) {
						newParent = solarSystem.stars[i].starComponent;
					}
				}

				// Planet SOI?
				for(int i=0; i<solarSystem.nplanets; i++) {
					if((spaceshipObject.transform.localPosition - solarSystem.planets[i].planetObject.transform.localPosition).magnitude < 0.9 * solarSystem.planets[i].planetObjectComponent.realHillSphereRadius) {
						newParent = solarSystem.planets[i].planetObjectComponent;
					}
				}
			} else {
				// In another SOI
				float mindDist = distanceFromParent;
				// mindDist starts at last frame's distance from the current barycenter, so only a
				// strictly closer system wins; distance is reused as scratch inside this loop.
				for(int i=0; i<Universe.nSolarSystems; i++) {
					distance = (spaceshipObject.transform.localPosition - Universe.solarSystems[i].solarSystemObject.transform.localPosition).magnitude;
					if(distance < mindDist) {
						newParent = Universe.solarSystems[i].barycenter;
						mindDist = distance;
					}
				}
			}
		} else if((vMag > escapeVelocity && distance > 0.99 * spaceshipObject.parentSpaceObject.realHillSphereRadius) || distance > spaceshipObject.parentSpaceObject.realHillSphereRadius) {
			// Gets out of the parent SOI implies going to a smaller SOI
			newParent = spaceshipObject.parentSpaceObject.parentSpaceObject;
		} else {
			// Inside SOI?
			newParent = spaceshipObject.parentSpaceObject;

			// Is it going to a child SOI?
			if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.PLANET) {
				// Still inside: only one level down is tested, satellites of a planet parent or
				// planets of a star parent, with the same 0.9 entry rule. No child test runs for a
				// satellite parent.
				Planet planet = solarSystem.getPlanet(spaceshipObject.planetIndex);

				// Satellite SOI?
				for(int i=0; i<planet.nsatellites; i++) {
					if((spaceshipObject.transform.localPosition - planet.satellites[i].satelliteObject.transform.localPosition).magnitude < 0.9 * planet.satellites[i].satelliteObjectComponent.realHillSphereRadius) {
						newParent = planet.satellites[i].satelliteObjectComponent;
					}
				}
			} else if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.STAR) {
				Star star = solarSystem.stars[spaceshipObject.starIndex];

				// Planet SOI?
				for(int i=0; i<star.nplanets; i++) {
					if((spaceshipObject.transform.localPosition - star.planets[i].planetObject.transform.localPosition).magnitude < 0.9 * star.planets[i].planetObjectComponent.realHillSphereRadius) {
						newParent = star.planets[i].planetObjectComponent;
					}
				}
			}
		}

		// Is it changing SOI?
		if(newParent != spaceshipObject.parentSpaceObject) {
			inStableTrajectory = false;
			hasChangedParent = true;
			if(freeFlightLockedDirection == FreeFlightDirection.CounterClockwise || freeFlightLockedDirection == FreeFlightDirection.Clockwise || freeFlightLockedDirection == FreeFlightDirection.Normal || freeFlightLockedDirection == FreeFlightDirection.Antinormal) {
				freeFlightLockedDirection = FreeFlightDirection.Locked;
			}

			Vector3 change;
			// Each body's orbital speed is taken as relative to its own parent. Moving down into a
			// child subtracts the child's orbital velocity; any other change adds the old
			// parent's. Leaving a planet that moves at 30000 while the ship moves 1000 the same
			// way gives 31000 relative to the star.
			if(newParent.parentSpaceObject == spaceshipObject.parentSpaceObject) {
				change = -1f * newParent.calculateOrbitalSpeed();
			} else {
				change = spaceshipObject.parentSpaceObject.calculateOrbitalSpeed();
			}
			Vx += change.x;
			Vy += change.y;
			Vz += change.z;

			// In free flight the destination starts as the starting parent. When the ship leaves
			// the body that is its destination, the destination becomes the new parent.
			if(destinationObject == spaceshipObject.parentSpaceObject) {
				destinationObject = newParent;
			}

			// Must run before parentSpaceObject is reassigned, because it reads the old parent's
			// position. The new offset is the old offset plus the old parent position minus the
			// new one, which leaves the ship's scene position unchanged.
			positionFromParent = positionFromParent + spaceshipObject.parentSpaceObject.transform.localPosition - newParent.transform.localPosition;
			spaceshipObject.parentSpaceObject = newParent;
			// Indexes copied from the new parent, so the visibility checks at the start of the
			// next frame compare against the right region.
			spaceshipObject.setIndex(newParent.solarSystemIndex, newParent.starIndex, newParent.planetIndex, newParent.satelliteIndex);

			Px = positionFromParent.x;
			Py = positionFromParent.y;
			Pz = positionFromParent.z;
		}

		// When the parent is the destination, distanceFromTarget is the distance to the parent;
		// otherwise it is the scene distance between the model and the destination.
		distanceFromParent = positionFromParent.magnitude;
		Vector3 directionFromParent = positionFromParent.normalized;
		if(spaceshipObject.parentSpaceObject == destinationObject) {
			distanceFromTarget = distanceFromParent;
		} else {
			distanceFromTarget = (spaceshipModelObject.transform.localPosition - destinationObject.transform.localPosition).magnitude;
		}

		// Gravity
		if(distanceFromParent < Constants.InterstellarSpace) {
			// Gravity from the parent's calculateGravity at the current distance, applied along
			// the outward unit vector with a minus sign so it pulls inward. Beyond interstellar
			// range, gravity and escape speed are switched off.
			Vector3 grav = directionFromParent * (float)spaceshipObject.parentSpaceObject.calculateGravity(distanceFromParent);
			Vx -= grav.x * deltaTime;
			Vy -= grav.y * deltaTime;
			Vz -= grav.z * deltaTime;

			gravity = grav.magnitude;
			escapeVelocity = Math.Sqrt(2f * distanceFromParent * gravity);
		} else {
			gravity = 0.0;
			escapeVelocity = 1e99;
		}

		Vector3 vel = new Vector3((float)Vx, (float)Vy, (float)Vz);
		vMag = vel.magnitude;

		// Speed limit below the speed of light
		if(vMag > 0.99f * Constants.c) {
			// Caps speed at 0.99c by rescaling the vector while keeping its direction. This keeps
			// lorentzFactor finite, at most 1/sqrt(1 − 0.9801) ≈ 7.09.
			vel *= 0.99f * Constants.c / vMag;
			vMag = 0.99f * Constants.c;
			Vx = vel.x;
			Vy = vel.y;
			Vz = vel.z;
		}

		// In changing trajectory?
		if(inStableTrajectory == false) {
			// Euler position step, skipped while a stable orbit is followed, where the analytic
			// position further down takes over. inStableTrajectory still holds last frame's value
			// unless thrust, drag or a parent change cleared it this frame. lorentzFactor is
			// refreshed here from the capped speed.
			lorentzFactor = 1.0 / Math.Sqrt(1 - (vMag * vMag) / Constants.c2);
			positionFromParent.x += (float)Vx * deltaTime;
			positionFromParent.y += (float)Vy * deltaTime;
			positionFromParent.z += (float)Vz * deltaTime;

			Px += Vx * deltaTime;
			Py += Vy * deltaTime;
			Pz += Vz * deltaTime;

			spaceshipObject.transform.localPosition = spaceshipObject.parentSpaceObject.transform.localPosition + positionFromParent;
		}

		// Slows the simulation when one step would move the ship more than 1% of its distance from
		// the parent. At r = 1e7, speed 1e4 and dt 20 the step is 2e5 against a limit of 1e5.
		if(vel.magnitude * deltaTime > 0.01f * distanceFromParent) {
			Universe.reduceTimeScale();
		}

		bool showObject = true;
		// Only the camera target publishes speed, direction and relativistic values to Globals;
		// lengthContraction is 1 − 1/lorentzFactor, 0.5 at lorentzFactor 2. The path is hidden
		// within 200 ship radii of the camera or in full cinematic mode. For other ships it is
		// hidden in any cinematic mode.
		if(Universe.spaceCameraComponent.targetComponent == spaceshipObject) {
			Globals.speedVector = vel;
			Globals.lorentzFactor = lorentzFactor;
			Globals.lengthContraction = 1 - (float)(1.0 / lorentzFactor);
			Globals.spaceshipDirection = vel / vMag;
			Globals.spaceshipSpeed = vMag;

            // Hide trajectory if camera too close
            if (Universe.spaceCameraComponent.getDistaceFromTarget() < 200f * spaceshipObject.radius || Globals.cinematicModeStatus == CinematicModeStatus.Full) {
				showObject = false;
			}
		} else {
			if(Globals.cinematicModeStatus != CinematicModeStatus.Off) {
				showObject = false;
			}
		}

		// Out of Parent SOI? Crash to parent!
		if((distanceFromParent < spaceshipObject.parentSpaceObject.radius && spaceshipObject.parentSpaceObject.objectType != spaceObjectType.STAR_SYSTEM)
		  || (spaceshipObject.parentSpaceObject.objectType == spaceObjectType.STAR_SYSTEM && solarSystem.nstars == 1 && distanceFromParent < solarSystem.stars[0].starComponent.radius)) {
			// Impact means closer than the parent's radius, or closer than the only star's radius
			// when the parent is a single-star system. For the camera target, the parent is
			// unlocked and the camera moves to it (to the star in the single-star case). The
			// message reports a landing below speed 10 and a crash otherwise. Clearing
			// spaceshipFlying stops all further free-flight updates.
			spaceshipModelObject.SetActive(false);
			if(Universe.spaceCameraComponent.targetComponent == spaceshipObject) {
				// Unlock target object
				IAP_Manager.unlockObject(spaceshipObject.parentSpaceObject);

				if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.STAR_SYSTEM && solarSystem.nstars == 1) {
					spaceshipObject.parentSpaceObject = solarSystem.stars[0].starComponent;
				}
				Universe.spaceCameraComponent.setNewTarget(spaceshipObject.parentSpaceObject.transform.gameObject);
				Universe.spaceCameraComponent.zoomMax();
				if(vMag < 10f) {
					Globals.newMessageText = "Spaceship has landed";
				} else {
					Globals.newMessageText = "Spaceship has crashed";
				}
				Globals.newMessage = true;
			}
			freeFlightTrajectory.disable();
			spaceshipFlying = false;
		} else if(distanceFromParent > Constants.InterstellarSpace) {
			// Beyond interstellar range no ellipse is kept: eccentricity is forced to 1 and the
			// path is recalculated every frame.
			spaceshipObject.eccentricity = 1.0;
			freeFlightTrajectory.recalculate(this);
			inStableTrajectory = false;
		} else {
			// Rebuilds the classical elements from position and velocity whenever thrust, drag or
			// a parent change disturbed the orbit this frame. h = r × v, and the node vector is
			// Vector3.up × h with y as the pole. The eccentricity vector is (v × h)/mu − r̂, and
			// the semi-latus rectum is |h|²/mu.
			if(hasChangedParent == true || spaceshipHasEngine == true || atmosphericDrag > 0f) {
				inStableTrajectory = false;
				Vector3 momentum = Vector3.Cross(positionFromParent, vel);
				Vector3 r0 = Vector3.Cross(Vector3.up, momentum);
				mu = Constants.G * spaceshipObject.parentSpaceObject.mass;
				Vector3 eVec = Vector3.Cross(vel, momentum) * (float)(1.0f / mu) - directionFromParent;
				semiLatusRectum = Vector3.Dot(momentum,momentum)/mu;
				spaceshipObject.eccentricity = eVec.magnitude;

				// Above Constants.MaxEccentricity the path is hidden, and every element apart from
				// eccentricity keeps its previous value.
				if(Math.Abs(spaceshipObject.eccentricity) > Constants.MaxEccentricity) {
					showObject = false;
				} else {
					double hMag = momentum.magnitude;
					double r0mag = r0.magnitude;
					// Specific energy ε = v²/2 − mu/r gives a = −mu/(2ε). In a circular orbit v² =
					// mu/r, so ε = −mu/(2r) and a = r. Inclination is the angle of h from the y
					// axis.
					double specificMechanicalEnergy = vel.sqrMagnitude / 2f - mu / (positionFromParent.magnitude);

					spaceshipObject.semimajorAxis = -mu / (2.0 * specificMechanicalEnergy);
					spaceshipObject.inclination = Math.Acos(momentum.y/hMag);

					// An equatorial orbit has a zero node vector, so the node longitude is set to
					// 0 to avoid dividing by zero.
					if(r0mag == 0.0) {
						spaceshipObject.longAscendingNode = 0.0;
					} else {
						// acos covers only 0..PI; adding PI, and mirroring to 2PI minus the angle
						// when r0.z is negative, extends it to a full turn in this frame's
						// convention.
						spaceshipObject.longAscendingNode = Math.Acos(r0.x/r0mag) + Math.PI;
						if(r0.z < 0) {
							spaceshipObject.longAscendingNode = Constants.PIx2 - spaceshipObject.longAscendingNode;
						}
					}

					// Argument of periapsis is undefined for a circular or equatorial orbit and is
					// set to 0. Otherwise it is measured from the node vector and mirrored when
					// the eccentricity vector points below y = 0.
					if(spaceshipObject.eccentricity == 0.0 || r0mag == 0.0) {
						spaceshipObject.argPeriapsis = 0.0;
					} else {
						spaceshipObject.argPeriapsis = Math.PI - Math.Acos(Vector3.Dot(r0,eVec)/(r0mag * spaceshipObject.eccentricity));
						if(eVec.y < 0.0) {
							spaceshipObject.argPeriapsis = Constants.PIx2 - spaceshipObject.argPeriapsis;
						}
					}

					if(spaceshipObject.eccentricity == 0.0 || distanceFromParent == 0f) {
						spaceshipObject.trueAnomaly = 0.0;
					} else {
						// Float rounding in the dot product can push the cosine slightly past ±1,
						// where Math.Acos returns NaN, so it is clamped. The angle is mirrored
						// when r·v > 0 and then wrapped into −PI..PI.
						double acosParam = Vector3.Dot(eVec,positionFromParent)/(spaceshipObject.eccentricity * distanceFromParent);
						if(acosParam > 1.0) {
							acosParam = 1.0;
						} else if(acosParam < -1.0) {
							acosParam = -1.0;
						}
						spaceshipObject.trueAnomaly = Math.Acos(acosParam);
						if(Vector3.Dot(positionFromParent, vel) > 0) {
							spaceshipObject.trueAnomaly = Constants.PIx2 - spaceshipObject.trueAnomaly;
						}
					}
					if(spaceshipObject.trueAnomaly < -Math.PI) {
						spaceshipObject.trueAnomaly += Constants.PIx2;
					} else if(spaceshipObject.trueAnomaly > Math.PI) {
						spaceshipObject.trueAnomaly -= Constants.PIx2;
					}

					// Sines and cosines of node and inclination are stored with the angles each
					// time the elements change.
					spaceshipObject.cosAscendingNode = Math.Cos(spaceshipObject.longAscendingNode);
					spaceshipObject.sinAscendingNode = Math.Sin(spaceshipObject.longAscendingNode);
					spaceshipObject.cosInclination = Math.Cos(spaceshipObject.inclination);
					spaceshipObject.sinInclination = Math.Sin(spaceshipObject.inclination);

					// Eccentric anomaly by the atan2 form for an ellipse, then Kepler's equation M
					// = E − e·sin E. P is the period in milliseconds, 2PI·1000·sqrt(a³/mu); for a
					// = 6.771e6 and mu = 3.986e14 it is about 5.54e6.
					double E = Math.Atan2(Math.Sqrt(1.0 - spaceshipObject.eccentricity*spaceshipObject.eccentricity)*Math.Sin(spaceshipObject.trueAnomaly), spaceshipObject.eccentricity + Math.Cos(spaceshipObject.trueAnomaly));
					spaceshipObject.meanAnomaly = E - spaceshipObject.eccentricity * Math.Sin(E);
					double P = Constants.PIx2 * 1000.0 * Math.Sqrt(spaceshipObject.semimajorAxis * spaceshipObject.semimajorAxis*spaceshipObject.semimajorAxis/mu);

					// Angular rate in radians per millisecond, kept negative: −2PI/P, about
					// −1.13e-6 for P = 5.54e6. meanAnomaly0 removes the progress made since the
					// last whole period of Globals.timeMs.
					spaceshipObject.translation_w = -Constants.PIx2 / P;
					spaceshipObject.translationPeriodMilliseconds = (long)P;
					spaceshipObject.meanAnomaly0 = spaceshipObject.meanAnomaly - spaceshipObject.translation_w * (Globals.timeMs % spaceshipObject.translationPeriodMilliseconds);

					// Mean anomalies at true anomaly 0 and PI. For any e below 1 the atan2 gives E
					// = 0 and E = PI, so these come out as 0 and PI. The apsis dates are then
					// cleared for calculateMinDistanceFromTarget to fill.
					double E2 = Math.Atan2(Math.Sqrt(1.0 - spaceshipObject.eccentricity*spaceshipObject.eccentricity)*Math.Sin(0.0), spaceshipObject.eccentricity + Math.Cos(0.0));
					double E3 = Math.Atan2(Math.Sqrt(1.0 - spaceshipObject.eccentricity*spaceshipObject.eccentricity)*Math.Sin(Math.PI), spaceshipObject.eccentricity + Math.Cos(Math.PI));
					meanAnomalyAtPeriapsis = E2 - spaceshipObject.eccentricity * Math.Sin(E2);
					meanAnomalyAtApoapsis = E3 - spaceshipObject.eccentricity * Math.Sin(E3);
					periapsisDate = DateTime.MinValue;
					apoapsisDate = DateTime.MinValue;

					// Calculate min distance from target
					calculateMinDistanceFromTarget();

					// Recalculate the trajectory with the new parameters
					freeFlightTrajectory.recalculate(this);
				}
			} else if(Math.Abs(spaceshipObject.eccentricity) < Constants.MaxEccentricity) {
				// Undisturbed frame with a valid ellipse. Position comes from the elements at
				// Globals.date and velocity from calculateOrbitalSpeed_highPrecision, so the next
				// thrust or drag restarts Euler integration from this analytic state.
				inStableTrajectory = true;
				positionFromParent = spaceshipObject.calculatePositionAndUpdate(Globals.date);
				spaceshipObject.transform.localPosition = spaceshipObject.parentSpaceObject.transform.localPosition + positionFromParent;
				Px = positionFromParent.x;
				Py = positionFromParent.y;
				Pz = positionFromParent.z;
				Vector3 orbitalSpeed = spaceshipObject.calculateOrbitalSpeed_highPrecision();
				Vx = orbitalSpeed.x;
				Vy = orbitalSpeed.y;
				Vz = orbitalSpeed.z;

				// Calculate min distance from target
				calculateMinDistanceFromTarget();

				freeFlightTrajectory.update(spaceshipObject.trueAnomaly, positionFromParent);
			} else {
				showObject = false;
			}

			if(showObject == true) {
				freeFlightTrajectory.enable();
			} else {
				freeFlightTrajectory.disable();
			}
		}

		// Unlock object?
		if(Globals.campaignMode == true && spaceshipObject.parentSpaceObject.unlockedObject == false) {
			// Campaign unlocks. A planet parent unlocks within 1e9 of its surface, and a
			// star-system or star parent within Constants.InterstellarSpace; for a star the unlock
			// goes to the star's parent.
			if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.PLANET) {
				if(distanceFromParent < 1e9f + spaceshipObject.parentSpaceObject.radius) {
					IAP_Manager.unlockObject(spaceshipObject.parentSpaceObject);
				}
			} else if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.STAR_SYSTEM) {
				if(distanceFromParent < Constants.InterstellarSpace) {
					IAP_Manager.unlockObject(spaceshipObject.parentSpaceObject);
				}
			} else if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.STAR) {
				if(distanceFromParent < Constants.InterstellarSpace) {
					IAP_Manager.unlockObject(spaceshipObject.parentSpaceObject.parentSpaceObject);
				}
			}
		}
	}

	/// <summary>
	/// Warp frame for a warp ship. Speed follows the warp state, velocity is set rather than
	/// accumulated along the model's forward axis, and no gravity, drag or relativistic factor
	/// applies. It repeats the parent selection and impact test of the normal path, but without the
	/// escape-speed test and without a velocity shift on a parent change, because velocity is
	/// overwritten every frame.
	/// </summary>
	void updatePositionFreeFlightWarp() {

		// Always aim for the destination
		double warpSpeed = 0.0;
		// Seconds since warp changed state. While starting, speed is e^t until it reaches
		// Constants.DefaultWarpSpeed, when the state turns on; after 10 s it is e^10 ≈ 22026.
		// While stopping, it decays as DefaultWarpSpeed·e^−t and drops to zero with warp off once
		// at or below 0.1. Any other state leaves the speed at 0.
		double elapsedtime = (Globals.date.Ticks - Globals.warpDate.Ticks)* Constants.ticksToS; // In seconds
		float deltaTime = (float)(Globals.timeIncrement * Constants.ticksToS);

		switch(Globals.warpState) {
		case WarpState.Warp_On:
			warpSpeed = Constants.DefaultWarpSpeed; // 10 times speed of light
			break;
		case WarpState.Warp_Starting:
			warpSpeed = Math.Exp(elapsedtime);
			if(warpSpeed >= Constants.DefaultWarpSpeed) {
				warpSpeed = Constants.DefaultWarpSpeed;
				Globals.warpState = WarpState.Warp_On;
			}
			break;
		case WarpState.Warp_Stopping:
			warpSpeed = Constants.DefaultWarpSpeed * Math.Exp(-elapsedtime);
			if(warpSpeed <= 0.1) {
				warpSpeed = 0;
				Globals.warpState = WarpState.Warp_Off;
			}
			break;
		}

		// Free flight direction mode
		freeFlightLockedDirection = FreeFlightDirection.Locked;

		// Update Spaceship relative Position using Euler
		Vector3 spaceshipForward = spaceshipModelObject.transform.forward;
		// Steering is held Locked and both engine flags are cleared on every warp frame, so thrust
		// never adds to warp speed.
		Vx = warpSpeed * spaceshipForward.x;
		Vy = warpSpeed * spaceshipForward.y;
		Vz = warpSpeed * spaceshipForward.z;

		// Disable engine
		Globals.engineOn = false;
		Globals.engineAlwaysOn = false;

		SpaceObject newParent = spaceshipObject.parentSpaceObject;
		SolarSystem solarSystem = Universe.solarSystems[spaceshipObject.solarSystemIndex];
		float distance = positionFromParent.magnitude;

		// Does it go to other SOI?
		if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.STAR_SYSTEM) {
			if(distance < Constants.InterstellarSpace) {
				for(int i=0; i<solarSystem.nstars; i++) {
					if((spaceshipObject.transform.localPosition - solarSystem.stars[i].starObject.transform.localPosition).magnitude < 0.9 * solarSystem.stars[i].starComponent.realHillSphereRadius) {
						newParent = solarSystem.stars[i].starComponent;
					}
				}

				// Planet SOI?
				for(int i=0; i<solarSystem.nplanets; i++) {
					if((spaceshipObject.transform.localPosition - solarSystem.planets[i].planetObject.transform.localPosition).magnitude < 0.9 * solarSystem.planets[i].planetObjectComponent.realHillSphereRadius) {
						newParent = solarSystem.planets[i].planetObjectComponent;
					}
				}
			} else {
				// In another SOI
				float mindDist = distanceFromParent;
				for(int i=0; i<Universe.nSolarSystems; i++) {
					distance = (spaceshipObject.transform.localPosition - Universe.solarSystems[i].solarSystemObject.transform.localPosition).magnitude;
					if(distance < mindDist) {
						newParent = Universe.solarSystems[i].barycenter;
						mindDist = distance;
					}
				}
			}
		} else if(distance > spaceshipObject.parentSpaceObject.realHillSphereRadius) {
			// Gets out of the parent SOI implies going to a smaller SOI
			newParent = spaceshipObject.parentSpaceObject.parentSpaceObject;
		} else {
			// Inside SOI?
			newParent = spaceshipObject.parentSpaceObject;

			// Is it going to a child SOI?
			if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.PLANET) {
				Planet planet = solarSystem.getPlanet(spaceshipObject.planetIndex);

				// Satellite SOI?
				for(int i=0; i<planet.nsatellites; i++) {
					if((spaceshipObject.transform.localPosition - planet.satellites[i].satelliteObject.transform.localPosition).magnitude < 0.9 * planet.satellites[i].satelliteObjectComponent.realHillSphereRadius) {
						newParent = planet.satellites[i].satelliteObjectComponent;
					}
				}
			} else if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.STAR) {
				Star star = solarSystem.stars[spaceshipObject.starIndex];

				// Planet SOI?
				for(int i=0; i<star.nplanets; i++) {
					if((spaceshipObject.transform.localPosition - star.planets[i].planetObject.transform.localPosition).magnitude < 0.9 * star.planets[i].planetObjectComponent.realHillSphereRadius) {
						newParent = star.planets[i].planetObjectComponent;
					}
				}
			}
		}

		// Is it changing SOI?
		if(newParent != spaceshipObject.parentSpaceObject) {
			if(destinationObject == spaceshipObject.parentSpaceObject) {
				destinationObject = newParent;
			}

			positionFromParent = positionFromParent + spaceshipObject.parentSpaceObject.transform.localPosition - newParent.transform.localPosition;
			spaceshipObject.parentSpaceObject = newParent;
			spaceshipObject.setIndex(newParent.solarSystemIndex, newParent.starIndex, newParent.planetIndex, newParent.satelliteIndex);

			Px = positionFromParent.x;
			Py = positionFromParent.y;
			Pz = positionFromParent.z;
		}

		distanceFromParent = positionFromParent.magnitude;
		if(spaceshipObject.parentSpaceObject == destinationObject) {
			distanceFromTarget = distanceFromParent;
		} else {
			distanceFromTarget = (spaceshipModelObject.transform.localPosition - destinationObject.transform.localPosition).magnitude;
		}

		// The position step uses the velocity set above. In warp the camera target reports
		// lorentzFactor 1 and no length contraction.
		Vector3 vel = new Vector3((float)Vx, (float)Vy, (float)Vz);
		vMag = vel.magnitude;

		// Update Position
		positionFromParent.x += (float)Vx * deltaTime;
		positionFromParent.y += (float)Vy * deltaTime;
		positionFromParent.z += (float)Vz * deltaTime;

		Px += Vx * deltaTime;
		Py += Vy * deltaTime;
		Pz += Vz * deltaTime;

		spaceshipObject.transform.localPosition = spaceshipObject.parentSpaceObject.transform.localPosition + positionFromParent;
		bool showObject = true;
		if(Universe.spaceCameraComponent.targetComponent == spaceshipObject) {
			
			Globals.speedVector = vel;
			Globals.lorentzFactor = 1.0;
			Globals.lengthContraction = 0;
			Globals.spaceshipDirection = vel / vMag;
			Globals.spaceshipSpeed = vMag;

			// Hide trajectory if camera too close
			if(Universe.spaceCameraComponent.getDistaceFromTarget() < 200f * spaceshipObject.radius || Globals.cinematicModeStatus == CinematicModeStatus.Full) {
				showObject = false;
			}
		} else {
			if(Globals.cinematicModeStatus != CinematicModeStatus.Off) {
				showObject = false;
			}
		}

		// Out of Parent SOI? Crash to parent!
		if((distanceFromParent < spaceshipObject.parentSpaceObject.radius && spaceshipObject.parentSpaceObject.objectType != spaceObjectType.STAR_SYSTEM)
		  || (spaceshipObject.parentSpaceObject.objectType == spaceObjectType.STAR_SYSTEM && solarSystem.nstars == 1 && distanceFromParent < solarSystem.stars[0].starComponent.radius)) {
			// An impact during warp always reports a crash, whatever the speed.
			spaceshipModelObject.SetActive(false);
			if(Universe.spaceCameraComponent.targetComponent == spaceshipObject) {
				// Unlock target object
				IAP_Manager.unlockObject(spaceshipObject.parentSpaceObject);

				if(spaceshipObject.parentSpaceObject.objectType == spaceObjectType.STAR_SYSTEM && solarSystem.nstars == 1) {
					spaceshipObject.parentSpaceObject = solarSystem.stars[0].starComponent;
				}
				Universe.spaceCameraComponent.setNewTarget(spaceshipObject.parentSpaceObject.transform.gameObject);
				Universe.spaceCameraComponent.zoomMax();
				Globals.newMessageText = "Spaceship has crashed";
				Globals.newMessage = true;
			}
			freeFlightTrajectory.disable();
			spaceshipFlying = false;
		} else {
			// Without an impact the path is treated as unbound, with eccentricity 1, and
			// recalculated every frame.
			spaceshipObject.eccentricity = 1.0;
			freeFlightTrajectory.recalculate(this);
			inStableTrajectory = false;

			if(showObject == true) {
				freeFlightTrajectory.enable();
			} else {
				freeFlightTrajectory.disable();
			}
		}
	}

	/// <summary>
	/// Predicts the time to the next apoapsis and periapsis from the current mean anomaly. When
	/// destination and ship share a parent, it also predicts their separation at the apsis where
	/// the two can be closest. It runs only with time moving forward and a nonzero orbital rate.
	/// With a zero rate both dates become DateTime.MaxValue; with time reversed they are left as
	/// they are.
	/// </summary>
	void calculateMinDistanceFromTarget() {
		if(Globals.timeDirection >= 0 && spaceshipObject.translation_w != 0) {

			// C# % keeps the sign of the dividend, so a negative remainder gets 2PI added to land
			// in 0..2PI. A mean anomaly of 1.0 against apoapsis PI gives −2.14, then 4.14.
			double meanAnomalyToApoapsis = (spaceshipObject.meanAnomaly - meanAnomalyAtApoapsis) % (2 * Math.PI);
			double meanAnomalyToPeriapsis = (spaceshipObject.meanAnomaly - meanAnomalyAtPeriapsis) % (2 * Math.PI);
			if(meanAnomalyToApoapsis < 0) {
				meanAnomalyToApoapsis += Constants.PIx2;
			}
			if(meanAnomalyToPeriapsis < 0) {
				meanAnomalyToPeriapsis += Constants.PIx2;
			}
			double secondsToApoapsis;
			double secondsToPeriapsis;
			// translation_w is in radians per millisecond, so dividing by its absolute value ×
			// 1000 gives seconds: 4.14 / (1.13e-6 × 1000) ≈ 3660 s.
			if(spaceshipObject.translation_w > 0) {
				secondsToApoapsis = meanAnomalyToApoapsis / (spaceshipObject.translation_w * 1000.0);
				secondsToPeriapsis = meanAnomalyToPeriapsis / (spaceshipObject.translation_w * 1000.0);
			} else {
				secondsToApoapsis = meanAnomalyToApoapsis / (-spaceshipObject.translation_w * 1000.0);
				secondsToPeriapsis = meanAnomalyToPeriapsis / (-spaceshipObject.translation_w * 1000.0);
			}

			// Planetary distribution?
			if(destinationObject.parentSpaceObject == spaceshipObject.parentSpaceObject) {
				// A destination whose semimajor axis is larger than the ship's is compared at the
				// ship's apoapsis, an inner one at periapsis, and the other distance is set to
				// Constants.Runiverse. Both bodies are positioned at the same predicted date.
				if(destinationObject.semimajorAxis > spaceshipObject.semimajorAxis) {
					Vector3 spaceshipPosition = spaceshipObject.calculatePosition(Globals.date.AddSeconds(secondsToApoapsis));
					Vector3 position = destinationObject.calculatePosition(Globals.date.AddSeconds(secondsToApoapsis));
					distanceAtApoapsis = (spaceshipPosition - position).magnitude;
					distanceAtPeriapsis = Constants.Runiverse;
				} else {
					Vector3 spaceshipPosition = spaceshipObject.calculatePosition(Globals.date.AddSeconds(secondsToPeriapsis));
					Vector3 position = destinationObject.calculatePosition(Globals.date.AddSeconds(secondsToPeriapsis));
					distanceAtPeriapsis = (spaceshipPosition - position).magnitude;
					distanceAtApoapsis = Constants.Runiverse;
				}
			}
			periapsisDate = Globals.date.AddSeconds(secondsToPeriapsis);
			apoapsisDate = Globals.date.AddSeconds(secondsToApoapsis);
		} else {
			if(spaceshipObject.translation_w == 0) {
				periapsisDate = DateTime.MaxValue;
				apoapsisDate = DateTime.MaxValue;
			}
		}
	}

	/// <summary>
	/// Per-frame entry. Free flight delegates to updatePositionFreeFlight while flying. A launched
	/// mission tests each window in order: lift-off, launch, transit, capture, landing. Each match
	/// updates that trajectory, reparents the ship's transform to the observable universe and sets
	/// position and parent, so a later match overrides an earlier one. Windows include their start
	/// and exclude their end, except landing, which has no end test.
	/// </summary>
	public void updateSpaceshipPosition() {
		long currentDateTicks = Globals.date.Ticks;
		currentTrajectory = null;
		float dist;
		bool hideTrajectories;
		bool hideSpaceship;

		if(freeFlightMode == true) {
			if(spaceshipFlying == true) {
				updatePositionFreeFlight();
			}
		} else {
			if(spaceshipLaunched == true) {
				hideTrajectories = false;
				hideSpaceship = false;
				// Trajectories are hidden in full cinematic mode and when the camera is within 100
				// ship radii of a targeted spaceship. For ships other than the camera target, they
				// are also hidden in any cinematic mode and for artificial satellites.
				if(Globals.cinematicModeStatus == CinematicModeStatus.Full ) {
					hideTrajectories = true;
				}
				spaceshipFlying = true;
				spaceshipModelObject.transform.localPosition.Set(0, 0, 0);

				// Show the spaceship model
				if(Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP && Universe.spaceCameraComponent.getDistaceFromTarget() < 100f * spaceshipObject.radius) {
					// Always show spaceship if its the spaceship you are controling at close distances
					hideTrajectories = true;
				}
				if(Universe.spaceCameraComponent.targetComponent != this.spaceshipObject) {
					if(Globals.cinematicModeStatus != CinematicModeStatus.Off || spaceshipObject.spaceshipObject.spaceshipModelType == SpaceshipModelType.ArtificialSatellite) {
						hideTrajectories = true;
					}
				}
				// Show/Hide satellites
				if(spaceshipObject.spaceshipObject.spaceshipModelType == SpaceshipModelType.ArtificialSatellite) {
					if(spaceshipObject.parentSpaceObject.solarSystemIndex != Universe.spaceCameraComponent.targetComponent.solarSystemIndex
						|| (spaceshipObject.parentSpaceObject.planetIndex >= 0 && spaceshipObject.parentSpaceObject.planetIndex != Universe.spaceCameraComponent.targetComponent.planetIndex
							|| (currentDateTicks < transitTrajectory.startDate.Ticks || currentDateTicks > transitTrajectory.endDate.Ticks || Globals.config_satellites == false))) {
						hideSpaceship = true;
					}
					// Show/Hide spaceship
					spaceshipModelObject.SetActive(!hideSpaceship);
				}

				// Lift Off Trajectory
				if(currentDateTicks >= liftOffTrajectory.startDate.Ticks && currentDateTicks < liftOffTrajectory.endDate.Ticks && hideSpaceship == false) {
					liftOffTrajectory.update(currentDateTicks);
					flightPhase = FlightPhase.LiftOff;
					spaceshipObject.transform.parent = Universe.observableUniverse.transform;
					spaceshipObject.transform.localPosition = liftOffTrajectory.currentPosition + liftOffTrajectory.parentObject.gameObject.transform.localPosition;
					currentTrajectory = liftOffTrajectory;
					spaceshipObject.parentSpaceObject = liftOffTrajectory.parentObject;
				} else {
					// Artificial satellites switch off the trajectory of every phase they are not
					// in; other ships leave that to the visibility pass further down.
					if(spaceshipModelType == SpaceshipModelType.ArtificialSatellite) {
						liftOffTrajectory.disable();
					}
				}

				// Launch Trajectory
				if(currentDateTicks >= launchTrajectory.startDate.Ticks && currentDateTicks < launchTrajectory.endDate.Ticks && hideSpaceship == false) {
					launchTrajectory.update(currentDateTicks);
					flightPhase = FlightPhase.EnterOrbit;
					spaceshipObject.transform.parent = Universe.observableUniverse.transform;
					spaceshipObject.transform.localPosition = launchTrajectory.currentPosition + launchTrajectory.parentObject.gameObject.transform.localPosition;
					currentTrajectory = launchTrajectory;
					spaceshipObject.parentSpaceObject = launchTrajectory.parentObject;
				} else {
					if(spaceshipModelType == SpaceshipModelType.ArtificialSatellite) {
						launchTrajectory.disable();
					}
				}

				// Transit Trajectory
				if(currentDateTicks >= transitTrajectory.startDate.Ticks && currentDateTicks < transitTrajectory.endDate.Ticks && hideSpaceship == false) {
					transitTrajectory.update(currentDateTicks);
					flightPhase = FlightPhase.Transit;
					spaceshipObject.transform.parent = Universe.observableUniverse.transform;
					// A linear transit is placed relative to the game object the trajectory names
					// as parent. A curved transit uses the origin's parent frame until
					// startAccelerationV2 and the destination's frame after it, but the switch
					// applies only to flights between solar systems.
					if(transitTrajectory.isLinearTrajectory() == true) {
						currentTrajectory = transitTrajectory;
						spaceshipObject.parentSpaceObject = transitTrajectory.getParentGameObject().GetComponent<SpaceObject>();
						spaceshipObject.transform.localPosition = spaceshipObject.parentSpaceObject.transform.localPosition + transitTrajectory.getLinearTrajectoryPosition();
					} else {
						if(currentDateTicks < transitTrajectory.startAccelerationV2.Ticks || destinationSolarSystemIndex == originSolarSystemIndex) {
							spaceshipObject.transform.localPosition = transitTrajectory.currentPosition + transitTrajectory.parentObject.gameObject.transform.localPosition;
						} else {
							spaceshipObject.transform.localPosition = transitTrajectory.currentPosition + transitTrajectory.destinationParentObject.gameObject.transform.localPosition;
						}
						currentTrajectory = transitTrajectory;
						spaceshipObject.parentSpaceObject = transitTrajectory.parentObject;
					}
				} else {
					if(spaceshipModelType == SpaceshipModelType.ArtificialSatellite) {
						transitTrajectory.disable();
					}
				}

				if(originObject != destinationObject) {
					// Capture Trajectory
					if(currentDateTicks >= captureTrajectory.startDate.Ticks && currentDateTicks < captureTrajectory.endDate.Ticks) {
						captureTrajectory.update(currentDateTicks);
						flightPhase = FlightPhase.Capture;
						spaceshipObject.transform.parent = Universe.observableUniverse.transform;
						spaceshipObject.transform.localPosition = captureTrajectory.currentPosition + captureTrajectory.parentObject.gameObject.transform.localPosition;
						currentTrajectory = captureTrajectory;
						spaceshipObject.parentSpaceObject = captureTrajectory.parentObject;
					}

					// Landing Trajectory
					if(currentDateTicks >= landingTrajectory.startDate.Ticks) {
						// With no end test, the landing trajectory keeps positioning the ship
						// after arrival, while the window check further down marks it not flying.
						// Capture and landing are skipped entirely when origin equals destination.
						landingTrajectory.update(currentDateTicks);
						flightPhase = FlightPhase.Landing;
						spaceshipObject.transform.parent = Universe.observableUniverse.transform;
						spaceshipObject.transform.localPosition = landingTrajectory.currentPosition + landingTrajectory.parentObject.gameObject.transform.localPosition;
						currentTrajectory = landingTrajectory;
						spaceshipObject.parentSpaceObject = landingTrajectory.parentObject;
					}
				}

				// Show the spaceship trajectory
				if(currentTrajectory != null) {
					distanceFromParent = currentTrajectory.getDistanceFromParent();
					// A linear trajectory keeps only the solar-system index and sets star, planet
					// and satellite to −1; otherwise all indexes come from the trajectory's
					// parent.
					if(currentTrajectory.isLinearTrajectory() == true) {
						spaceshipObject.setIndex(spaceshipObject.parentSpaceObject.solarSystemIndex, -1, -1, -1);
					} else {
						spaceshipObject.setIndex(currentTrajectory.parentObject.solarSystemIndex, currentTrajectory.parentObject.starIndex, currentTrajectory.parentObject.planetIndex, currentTrajectory.parentObject.satelliteIndex);
					}

					// After landing ends, or while hidden, every phase trajectory is disabled.
					// Otherwise each phase not yet ended is shown only while camera distance ×
					// 100000 exceeds its semimajor axis. A camera distance of 10 gives 1e6, so a
					// trajectory with semimajor axis 7e6 stays hidden.
					if(hideTrajectories == true || currentDateTicks >= landingTrajectory.endDate.Ticks) {
						// Not interested in lift-off trajectory
						liftOffTrajectory.disable();
						launchTrajectory.disable();
						transitTrajectory.disable();
						if(originObject != destinationObject) {
							captureTrajectory.disable();
							landingTrajectory.disable();
						}
					} else {
						// Hide trajectory if camera too close
						dist = Universe.spaceCameraComponent.getDistaceFromTarget() * 100000f; // in meters
						if(currentDateTicks < liftOffTrajectory.endDate.Ticks && dist > liftOffTrajectory.getSemimajorAxis()) {
							liftOffTrajectory.enable();
						} else {
							liftOffTrajectory.disable();
						}
						if(currentDateTicks < launchTrajectory.endDate.Ticks && dist > launchTrajectory.getSemimajorAxis()) {
							launchTrajectory.enable();
						} else {
							launchTrajectory.disable();
						}
						if(currentDateTicks < transitTrajectory.endDate.Ticks && dist > transitTrajectory.getSemimajorAxis()) {
							transitTrajectory.enable();
						} else {
							transitTrajectory.disable();
						}
						if(originObject != destinationObject) {
							if(currentDateTicks < captureTrajectory.endDate.Ticks && dist > captureTrajectory.getSemimajorAxis()) {
								captureTrajectory.enable();
							} else {
								captureTrajectory.disable();
							}
							if(currentDateTicks < landingTrajectory.endDate.Ticks && dist > landingTrajectory.getSemimajorAxis()) {
								landingTrajectory.enable();
							} else {
								landingTrajectory.disable();
							}
						}
						currentTrajectory.draw();
					}

				}

				// Scale stays (1,1,1) unless a relativistic linear transit stretches z by
				// lorentzFactor; it is applied to the model only inside the mission window.
				Vector3 scale = Vector3.one;

				// Relativistic speed
				if(Universe.spaceCameraComponent.targetComponent.spaceshipObject == this) {
					// Lift off platform
					if(currentDateTicks >= liftOffTrajectory.startDate.Ticks && currentDateTicks < liftOffTrajectory.endDate.Ticks) {
						// The lift-off platform is parented to the origin and placed at the start
						// point moved inward by spaceshipModelOffset. With |start| = 6.4e6 and
						// offset 50 the factor is 1 − 50/6.4e6 ≈ 0.9999922. Its up axis points
						// along the radius.
						Universe.spaceshipList.liftOffPlatform.transform.parent = liftOffTrajectory.parentObject.gameObject.transform;
						Universe.spaceshipList.liftOffPlatform.transform.localPosition = liftOffTrajectory.startPosition * (1.0f - spaceshipModelOffset / liftOffTrajectory.startPosition.magnitude);
						Universe.spaceshipList.liftOffPlatform.transform.localScale = 100.0f * Vector3.one;
						Universe.spaceshipList.liftOffPlatform.transform.up = liftOffTrajectory.startPosition;
						Universe.spaceshipList.liftOffPlatform.SetActive(true);
					}
					// On a linear transit faster than 3e6, for any model but the warp ship, the
					// camera target reports relativistic values along the origin-to-destination
					// direction. At half of c, lorentzFactor is 1/sqrt(0.75) ≈ 1.155 and
					// lengthContraction is about 0.134.
					if(currentTrajectory == transitTrajectory && transitTrajectory.isLinearTrajectory() == true && transitTrajectory.getVr() > 3.0e6 && spaceshipModelType != SpaceshipModelType.WarpShip) {
						double velocity = transitTrajectory.getVr();
						Globals.lorentzFactor = 1.0 / Math.Sqrt(1 - (velocity * velocity) / Constants.c2);
						Globals.lengthContraction = 1 - (float)(1.0 / Globals.lorentzFactor);
						Globals.spaceshipDirection = destinationObject.transform.localPosition - originObject.transform.localPosition;
						Globals.spaceshipDirection /= Globals.spaceshipDirection.magnitude;
						Globals.spaceshipSpeed = (float)velocity;
						Globals.speedVector = Globals.spaceshipDirection * (float)velocity;

						scale.z = (float)Globals.lorentzFactor;
					} else {
						// Other phases report the trajectory's direction vector and its getVt
						// value, with no relativistic correction.
						if(currentTrajectory != null) {
							Globals.lorentzFactor = 1.0;
							Globals.lengthContraction = 0;
							Globals.spaceshipDirection = currentTrajectory.getDirectionVector();
							Globals.spaceshipSpeed = (float)currentTrajectory.getVt();
							Globals.speedVector = Globals.spaceshipDirection * Globals.spaceshipSpeed;
						}
					}
					// The ship clock follows proper time on a linear non-warp transit; otherwise
					// it is Globals.date shifted by the light-time offset.
					if(transitTrajectory.isLinearTrajectory() == true && spaceshipModelType != SpaceshipModelType.WarpShip) {
						calculateStarshipTime();
					} else {
						spaceshipDate = Globals.date.AddTicks(initialOffsetTime);
					}
				} else {
					// The lift-off platform is hidden only when the camera target is not a
					// spaceship at all.
					if(Universe.spaceCameraComponent.targetComponent.objectType != spaceObjectType.SPACESHIP) {
						Universe.spaceshipList.liftOffPlatform.SetActive(false);
					}
				}

				// Outside the span from lift-off start to landing end the ship is marked not
				// flying, and the model scale is left untouched.
				if(currentDateTicks < liftOffTrajectory.startDate.Ticks || currentDateTicks >= landingTrajectory.endDate.Ticks) {
					spaceshipFlying = false;
					flightPhase = FlightPhase.NotFlying;
				} else {
					spaceshipModelObject.transform.localScale = scale;
				}

				// Landed?
				if(Universe.spaceCameraComponent.targetComponent == spaceshipObject) {
					// For the camera target, once landing has ended the camera moves to the
					// destination, with a message except for artificial satellites. Before
					// lift-off it moves to the origin.
					if(currentDateTicks > landingTrajectory.endDate.Ticks) {
						Universe.spaceCameraComponent.setNewTarget(destinationObject.transform.gameObject);
						if(spaceshipObject.spaceshipObject.spaceshipModelType != SpaceshipModelType.ArtificialSatellite) {
							Globals.newMessageText = "Spaceship has landed";
							Globals.newMessage = true;
						}
					} else if(currentDateTicks < liftOffTrajectory.startDate.Ticks) {
						Universe.spaceCameraComponent.setNewTarget(originObject.transform.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts free flight at the camera. The ship is placed at the camera's position and takes the
	/// camera target's body as both parent and destination. It starts with zero velocity relative
	/// to that body and gets a radius and delta-v budget from its model. spaceshipLaunched is
	/// cleared so no mission path is evaluated, and spaceshipFlying is set so
	/// updatePositionFreeFlight runs.
	/// </summary>
	public void launchFreeFlightSpaceship(GameObject spaceshipGameObject, GameObject[] spaceshipModule, GameObject lander, SpaceshipModelType spaceshipModel) {
		freeFlightMode = true;
		freeFlightLockedDirection = FreeFlightDirection.Unlocked;
		spaceshipModelObject = spaceshipGameObject;
		spaceshipModelObject.name = "Spaceship";
		spaceshipModelObject.SetActive(true);
		spaceshipObject = spaceshipGameObject.GetComponent<SpaceObject>();
		spaceshipObject.spaceshipObject = this;
		spaceshipObject.eccentricity = 1.0;
		spaceshipModelType = spaceshipModel;
		spaceshipAnimation = spaceshipModelObject.GetComponent<SpaceshipAnimation>();
		spaceshipAnimation.initFreeFlight(this, spaceshipGameObject, spaceshipModule, lander);
		// Scaled to the universe scale here, after the animation is set up, and back to unit scale
		// once the camera has moved to the ship.
		spaceshipModelObject.transform.localScale = Universe.observableUniverse.transform.localScale;
		spaceshipObject.transform.SetParent(Universe.observableUniverse.transform);
		spaceshipObject.transform.position = Universe.spaceCameraComponent.getCameraPosition();

		spaceshipObject.setIndex(Universe.spaceCameraComponent.targetComponent.solarSystemIndex, Universe.spaceCameraComponent.targetComponent.starIndex, Universe.spaceCameraComponent.targetComponent.planetIndex, Universe.spaceCameraComponent.targetComponent.satelliteIndex);

		// The parent is the body at the camera target's indexes, and the offset from it is the
		// camera position's direction scaled by the camera's distance from its target.
		spaceshipObject.parentSpaceObject = Universe.solarSystems[spaceshipObject.solarSystemIndex].getObject(spaceshipObject.starIndex, spaceshipObject.planetIndex, spaceshipObject.satelliteIndex);
		destinationObject = spaceshipObject.parentSpaceObject;
		positionFromParent = Universe.spaceCameraComponent.getCameraPosition().normalized * Universe.spaceCameraComponent.getDistaceFromTarget();
		usedDeltaV = 0;
		spaceshipObject.objectType = spaceObjectType.SPACESHIP;
		// Radius and MaxDeltaV come from the model; a model missing from this switch keeps its
		// current radius and MaxDeltaV. The Bussard ramjet takes Constants.MaxDeltaV, and its
		// thrust is not cut when the budget is used up.
		switch(spaceshipModel) {
		case SpaceshipModelType.STS:
			spaceshipObject.radius = 30f;
			MaxDeltaV = 10000;
			break;
		case SpaceshipModelType.FalconHeavy:
			spaceshipObject.radius = 36f;
			MaxDeltaV = 14000;
			break;
		case SpaceshipModelType.NuclearFerry:
			spaceshipObject.radius = 52f;
			MaxDeltaV = 18000;
			break;
		case SpaceshipModelType.LewisIonRocket:
			spaceshipObject.radius = 25f;
			MaxDeltaV = 42000;
			break;
		case SpaceshipModelType.ProjectOrion:
			spaceshipObject.radius = 100f;
			MaxDeltaV = 130000;
			break;
		case SpaceshipModelType.ProjectDaedalus:
			spaceshipObject.radius = 150f;
			MaxDeltaV = 89937734.4;
			break;
		case SpaceshipModelType.AntimatterRocket:
			spaceshipObject.radius = 380f;
			MaxDeltaV = 239833958.4;
			break;
		case SpaceshipModelType.BussardRamjet:
			spaceshipObject.radius = 150f;
			MaxDeltaV = Constants.MaxDeltaV;
			break;
		case SpaceshipModelType.WarpShip:
			spaceshipObject.radius = 50f;
			MaxDeltaV = 100000;
			break;
		}
		Universe.disableTrajectories();
		Universe.spaceCameraComponent.setNewTarget(spaceshipObject.transform.gameObject);
		Universe.spaceCameraComponent.zoomMax();
		spaceshipModelObject.transform.localScale = Vector3.one;
		// Zero velocity relative to the parent: with the engine off, gravity pulls the ship
		// straight toward the parent from the first step.
		Vx = Vy = Vz = 0.0;

		starshipElapsedTime = 0L;
		// Light time for Earth's distance from the scene origin, stored negative so spaceshipDate
		// lags Globals.date. A distance of 1.5e11 at c ≈ 3e8 gives 500 s.
		initialOffsetTime = (long)(-(Constants.secondsToTicks * Universe.earth.transform.localPosition.magnitude / Constants.c));
		spaceshipDate = Globals.date.AddTicks(initialOffsetTime);

		Px = positionFromParent.x;
		Py = positionFromParent.y;
		Pz = positionFromParent.z;

		spaceshipLaunched = false;
		spaceshipFlying = true;
	}

	// Spaceship launch time from departure date to arrival date (Sun to Sun)
	public void calculateStarshipTime() {
		// Proper time aboard since the transit started, for an accelerate-coast-decelerate
		// profile. Before the start it is the plain negative elapsed time. While accelerating it
		// is K·asinh(g0·t/c) milliseconds with the fixed factor K, and coasting adds
		// 1000·dt·sqrt(1 − Vmax²/c²) ms. Decelerating mirrors acceleration, and after arrival the
		// result is travel time plus coordinate time since arrival.
		long elapsedTicks = Globals.date.Ticks - transitTrajectory.startDate.Ticks;
		long t;
		long lightDelayTicks = 0;

		if(elapsedTicks < 0) {
			starshipElapsedTime = (long)(elapsedTicks * Constants.ticksToMs);
		} else {
			t = (long)(elapsedTicks * Constants.ticksToMs);
			double dt = elapsedTicks * Constants.ticksToS;

			// t is in milliseconds and T_acc and T_vmax are compared with it directly; they are
			// divided by 1000 for seconds in the formulas.
			if(t < transitTrajectory.T_acc) {
				starshipElapsedTime = (long)(30570321920.0 * Utils.asinh(dt * Constants.g0 / Constants.c));
			} else if(t < transitTrajectory.T_acc + transitTrajectory.T_vmax) {
				double dt2 = transitTrajectory.T_acc / 1000.0;
				long t3 = (long)(30570321920.0 * Utils.asinh(dt2 * Constants.g0 / Constants.c));
				dt -= dt2;
				// Coasting example: Vmax = 0.6c gives sqrt(1 − 0.36) = 0.8, so 100 s of coasting
				// adds 80000 ms of ship time.
				starshipElapsedTime = t3 + (long)(1000.0 * dt * Math.Sqrt(1 - transitTrajectory.Vmax * transitTrajectory.Vmax / Constants.c2));
			} else if(elapsedTicks < transitTrajectory.endDate.Ticks - transitTrajectory.startDate.Ticks) {
				double dt2 = transitTrajectory.T_acc / 1000.0;
				long t3 = (long)(30570321920.0 * Utils.asinh(dt2 * Constants.g0 / Constants.c));
				double dt3 = transitTrajectory.T_vmax / 1000.0;
				long t4 = (long)(1000.0 * dt3 * Math.Sqrt(1 - transitTrajectory.Vmax * transitTrajectory.Vmax / Constants.c2));
				dt -= (dt2 + dt3);
				// Adds t3 twice, for the full acceleration and the full deceleration. It then
				// subtracts the proper time of the deceleration still to go, which is dt2 − dt
				// seconds before arrival.
				starshipElapsedTime = t3 + t4 + t3 - (long)(30570321920.0 * Utils.asinh((dt2 - dt) * Constants.g0 / Constants.c));
			} else {
				// starshipTravelTime and the ticks since arrival are both in ticks; dividing by
				// millisecondsToTicks brings them to milliseconds like the other branches.
				starshipElapsedTime = (starshipTravelTime + (Globals.date.Ticks - transitTrajectory.endDate.Ticks)) / Constants.millisecondsToTicks;
			}
		}
		// Every branch yields milliseconds; this converts to ticks. The light delay from the
		// origin to Earth is truncated to a whole number before being multiplied by
		// secondsToTicks, then subtracted, so the shown clock lags by it.
		starshipElapsedTime *= Constants.millisecondsToTicks;
		lightDelayTicks = (long)((originObject.transform.localPosition - Universe.earth.transform.localPosition).magnitude / Constants.c) * Constants.secondsToTicks;
		spaceshipDate = transitTrajectory.startDate.AddTicks(starshipElapsedTime - lightDelayTicks); 
	}

	/// <summary>
	/// Builds the lift-off leg from the launch trajectory's plane and phase, so launchTrajectory
	/// must be created first. The start direction rotates the in-plane angle u = phaseIni +
	/// argPeriapsis by node Ω and inclination i with y as the pole. That gives x = r(cosΩ cos u −
	/// sinΩ sin u cos i), y = r sin i sin u and z = r(sinΩ cos u + cosΩ sin u cos i).
	/// </summary>
	void createLiftOffTrajectory() {
		double startingRadius = originObject.radius;
		Vector3 tempStartPosition = Vector3.zero;
		double cosOmegat2 = Math.Cos(launchTrajectory.phaseIni + launchTrajectory.argPeriapsis);
		double sinOmegat2 = Math.Sin(launchTrajectory.phaseIni + launchTrajectory.argPeriapsis);
		tempStartPosition.x = (float)(startingRadius * (launchTrajectory.cosAscendingNode * cosOmegat2 - launchTrajectory.sinAscendingNode * sinOmegat2 * launchTrajectory.cosInclination));
		tempStartPosition.y = (float)(startingRadius * launchTrajectory.sinInclination * sinOmegat2);
		tempStartPosition.z = (float)(startingRadius * (launchTrajectory.sinAscendingNode * cosOmegat2 + launchTrajectory.cosAscendingNode * sinOmegat2 * launchTrajectory.cosInclination));
		// Scale 1.015678644f is added to avoid z-buffering display problems with the object landing
		Vector3 tempLiftOffEndPosition = tempStartPosition * Constants.launchOrbitRadius;
		// The end point is the surface direction scaled by Constants.launchOrbitRadius. The start
		// point is then recomputed at radius plus spaceshipModelOffset and shifted by a small
		// negative phase offset.
		startingRadius = originObject.radius + spaceshipModelOffset;
		double deltaArgPeriapsis = -0.005235987964042449; /* Antiparallel trajectory so phaseEnd > phaseIni*/
		cosOmegat2 = Math.Cos(launchTrajectory.phaseIni + launchTrajectory.argPeriapsis + deltaArgPeriapsis);
		sinOmegat2 = Math.Sin(launchTrajectory.phaseIni + launchTrajectory.argPeriapsis + deltaArgPeriapsis);
		tempStartPosition.x = (float)(startingRadius * (launchTrajectory.cosAscendingNode * cosOmegat2 - launchTrajectory.sinAscendingNode * sinOmegat2 * launchTrajectory.cosInclination));
		tempStartPosition.y = (float)(startingRadius * launchTrajectory.sinInclination * sinOmegat2);
		tempStartPosition.z = (float)(startingRadius * (launchTrajectory.sinAscendingNode * cosOmegat2 + launchTrajectory.cosAscendingNode * sinOmegat2 * launchTrajectory.cosInclination));
		liftOffTrajectory.createTrajectory(originObject, tempStartPosition, tempLiftOffEndPosition, liftOffDate, launchDate, 1, TrajectoryType.liftOffTrajectory);
		// The first acceleration phase ends at 70% of the lift-off duration, 70 s of 100. The
		// second starts at the end date, so it has zero length. The starting roll is copied from
		// the launch leg.
		long VTime = (liftOffTrajectory.endDate.Ticks - liftOffTrajectory.startDate.Ticks) * 70L / 100L;
		liftOffTrajectory.stopAccelerationV1 = liftOffTrajectory.startDate.AddTicks(VTime);
		liftOffTrajectory.startAccelerationV2 = liftOffTrajectory.endDate;
		liftOffTrajectory.invertedStartingRoll = launchTrajectory.invertedStartingRoll;
	}

	/// <summary>
	/// Builds the landing leg from where the capture trajectory ends, so captureTrajectory must
	/// exist. With an atmosphere, or for the ion rocket, it is an arc from 1.015678644 radii at the
	/// capture's end angle to a surface point PI/3 further on, or a smaller fixed angle for the ion
	/// rocket. The arc goes forward when the capture phase increases and backward otherwise.
	/// Airless bodies get createLandingTrajectory in the capture plane with argPeriapsis + PI,
	/// retrograde when the capture phase decreases.
	/// </summary>
	void createLandingTrajectory() {
		if(destinationObject.hasAtmosphere() == true || spaceshipModelType == SpaceshipModelType.LewisIonRocket) {
			double deltaArgPeriapsis = Math.PI / 3.0;
			if(spaceshipModelType == SpaceshipModelType.LewisIonRocket) {
				deltaArgPeriapsis = 0.019198621771937627;
			}

			double startingRadius = destinationObject.radius * 1.015678644;
			Vector3 tempStartPosition = Vector3.zero;
			double argPeriapsis = captureTrajectory.phaseEnd + captureTrajectory.argPeriapsis;
			double cosOmegat2 = Math.Cos(argPeriapsis);
			double sinOmegat2 = Math.Sin(argPeriapsis);
			tempStartPosition.x = (float)(startingRadius * (captureTrajectory.cosAscendingNode * cosOmegat2 - captureTrajectory.sinAscendingNode * sinOmegat2 * captureTrajectory.cosInclination));
			tempStartPosition.y = (float)(startingRadius * captureTrajectory.sinInclination * sinOmegat2);
			tempStartPosition.z = (float)(startingRadius * (captureTrajectory.sinAscendingNode * cosOmegat2 + captureTrajectory.cosAscendingNode * sinOmegat2 * captureTrajectory.cosInclination));
			Vector3 tempLiftOffEndPosition = new Vector3(0, 0, 0);
			startingRadius = destinationObject.radius;
			double deltaArgPeriapsis2;
			if(captureTrajectory.phaseEnd > captureTrajectory.phaseIni) {
				deltaArgPeriapsis2 = argPeriapsis+deltaArgPeriapsis; // Antiparallel trajectory so phaseEnd > phaseIni
			} else {
				deltaArgPeriapsis2 = argPeriapsis-deltaArgPeriapsis; // Parallel trajectory so phaseEnd < phaseIni	
			}
			cosOmegat2 = Math.Cos(deltaArgPeriapsis2);
			sinOmegat2 = Math.Sin(deltaArgPeriapsis2);
			tempLiftOffEndPosition.x = (float)(startingRadius * (captureTrajectory.cosAscendingNode * cosOmegat2 - captureTrajectory.sinAscendingNode * sinOmegat2 * captureTrajectory.cosInclination));
			tempLiftOffEndPosition.y = (float)(startingRadius * captureTrajectory.sinInclination * sinOmegat2);
			tempLiftOffEndPosition.z = (float)(startingRadius * (captureTrajectory.sinAscendingNode * cosOmegat2 + captureTrajectory.cosAscendingNode * sinOmegat2 * captureTrajectory.cosInclination));
			landingTrajectory.createTrajectory(destinationObject, tempStartPosition, tempLiftOffEndPosition, landingDate, arrivalDate, 1, TrajectoryType.landingTrajectory);
			// launchSpaceship overwrites both acceleration markers right after each call to this
			// method.
			landingTrajectory.stopAccelerationV1 = landingDate;
			landingTrajectory.startAccelerationV2 = arrivalDate;
		} else {
			bool retrograde = false;
			if(captureTrajectory.phaseEnd < captureTrajectory.phaseIni) {
				retrograde = true;
			}
			landingTrajectory.createLandingTrajectory(destinationObject, destinationObject, destinationObject, landingDate, arrivalDate, destinationObject.radius * 1.015678644, destinationObject.radius, captureTrajectory.inclination, captureTrajectory.argPeriapsis + Math.PI, captureTrajectory.longAscendingNode, retrograde);
		}
		landingTrajectory.invertedStartingRoll = false; // Way to landing
		landingTrajectory.invertedStartingYaw = true;
	}

	/// <summary>
	/// Copies the design screen's static settings. launchSpaceship calls it first because the
	/// object lookups, dates and branch choices that follow all read these fields.
	/// </summary>
	void loadSpaceshipParameters() {
		originSolarSystemIndex = SpaceshipDesignScreen.originSolarSystemIndex;
		originPlanetIndex = SpaceshipDesignScreen.originPlanetIndex;
		originSatelliteIndex = SpaceshipDesignScreen.originSatelliteIndex;
		destinationSolarSystemIndex = SpaceshipDesignScreen.destinationSolarSystemIndex;
		destinationPlanetIndex = SpaceshipDesignScreen.destinationPlanetIndex;
		destinationSatelliteIndex = SpaceshipDesignScreen.destinationSatelliteIndex;
		liftOffDate = SpaceshipDesignScreen.liftOffDate;
		launchDate = SpaceshipDesignScreen.launchDate;
		transitDate = SpaceshipDesignScreen.transitDate;
		captureDate = SpaceshipDesignScreen.captureDate;
		landingDate = SpaceshipDesignScreen.landingDate;
		arrivalDate = SpaceshipDesignScreen.arrivalDate;
		minLiftOffDeltaV = SpaceshipDesignScreen.minLiftOffDeltaV;
		minLaunchDeltaV = SpaceshipDesignScreen.minLaunchDeltaV;
		launchOrbitalSpeed = SpaceshipDesignScreen.launchOrbitalSpeed;
		minTransitDeltaV = SpaceshipDesignScreen.minTransitDeltaV;
		finalTransitDeltaV = SpaceshipDesignScreen.finalTransitDeltaV;
		minCaptureDeltaV = SpaceshipDesignScreen.minCaptureDeltaV;
		finalCaptureDeltaV = SpaceshipDesignScreen.finalCaptureDeltaV;
		minLandingDeltaV = SpaceshipDesignScreen.minLandingDeltaV;
		liftOffFuelMass = SpaceshipDesignScreen.liftOffFuelMass;
		launchFuelMass = SpaceshipDesignScreen.launchFuelMass;
		transitFuelMass = SpaceshipDesignScreen.transitFuelMass;
		captureFuelMass = SpaceshipDesignScreen.captureFuelMass;
		landingFuelMass = SpaceshipDesignScreen.landingFuelMass;
		mission = SpaceshipDesignScreen.mission;
		spaceshipModelType = SpaceshipDesignScreen.spaceshipModelType;
		transitSpeedFactor = SpaceshipDesignScreen.transitSpeedFactor;
		captureSpeedFactor = SpaceshipDesignScreen.captureSpeedFactor;
	}

	/// <summary>
	/// Places a satellite on a fixed orbit around parentSpaceObject. Angles arrive in degrees, and
	/// inclination is made relative to the parent's axial tilt. Lift-off and launch are collapsed
	/// to zero length at startDate, and capture and landing to zero length at endDate. Origin
	/// equals destination, so updateSpaceshipPosition only ever follows the stable transit orbit.
	/// </summary>
	public void launchArtificialSatellite(GameObject spaceshipGameObject, SpaceObject parentSpaceObject, string name, DateTime startDate, DateTime endDate, double trajectoryPeriod, double semimajorAxis, double eccentricity, double inclination, double ascendingNode, double argPeriapsis) {
		originObject = parentSpaceObject;
		destinationObject = parentSpaceObject;
		// A zero period is derived from Kepler's third law, 2PI·sqrt(a³/mu). a = 7e6 and mu =
		// 3.986e14 give about 5830.
		if(trajectoryPeriod == 0) {
			double mu = Constants.G * originObject.mass;
			trajectoryPeriod = 2 * Math.PI * Math.Sqrt(semimajorAxis * semimajorAxis * semimajorAxis / mu);
		}
		inclination *= Constants.degToRad;
		inclination -= parentSpaceObject.axialTilt;
		ascendingNode *= Constants.degToRad;
		argPeriapsis *= Constants.degToRad;
		freeFlightMode = false;
		spaceshipModelType = SpaceshipModelType.ArtificialSatellite;
		spaceshipModelObject = spaceshipGameObject;
		spaceshipModelObject.SetActive(true);
		spaceshipObject = spaceshipGameObject.GetComponent<SpaceObject>();
		spaceshipObject.name = name;
		spaceshipObject.spaceshipObject = this;
		spaceshipObject.parentSpaceObject = parentSpaceObject;
		originPlaceName = originObject.name;
		liftOffTrajectory.startDate = liftOffTrajectory.endDate = startDate;
		liftOffDate = launchDate = transitDate = startDate;
		launchTrajectory.createTrajectory(originObject, originObject, originObject, launchDate, transitDate, originObject.radius * 1.015678644, originObject.radius + SpaceshipDesignScreen.orbitAltitude, inclination, argPeriapsis, ascendingNode, 1, false);
		transitTrajectory.createStableTrajectory(spaceshipObject, originObject, semimajorAxis, eccentricity, inclination, argPeriapsis, ascendingNode, startDate, trajectoryPeriod, false);
		transitTrajectory.endDate = endDate;	
		captureDate = landingDate = arrivalDate = endDate;
		captureTrajectory.startDate = captureTrajectory.endDate = landingTrajectory.startDate = landingTrajectory.endDate = endDate;
		createLiftOffTrajectory();

		// Calculate absolute initial position
		Vector3 pos1 = Universe.earth.parentStar.transform.localPosition + Universe.earth.calculatePosition(liftOffTrajectory.startDate);
		// pos2 is the origin's offset from Earth at lift-off, going through the parent planet for
		// a moon; its length over c gives the negative clock offset.
		Vector3 pos2 = Vector3.zero;
		if(originObject.objectType == spaceObjectType.SATELLITE) {
			pos2 = originObject.parentStar.transform.localPosition + originObject.parentSpaceObject.calculatePosition(liftOffTrajectory.startDate) + originObject.calculatePosition(liftOffTrajectory.startDate) - pos1;
		} else {
			pos2 = originObject.parentStar.transform.localPosition + originObject.calculatePosition(liftOffTrajectory.startDate) - pos1;
		}
		initialOffsetTime = (long)(-(Constants.secondsToTicks * pos2.magnitude / Constants.c));

		spaceshipAnimation = spaceshipModelObject.GetComponent<SpaceshipAnimation>();
		spaceshipAnimation.init(this, null, null, null, null, spaceshipGameObject);
		// Enables mission updates in updateSpaceshipPosition; every trajectory must already exist.
		spaceshipLaunched = true;
	}

	/// <summary>
	/// Builds a full mission from the design screen. After reading parameters and resolving origin
	/// and destination it picks one of seven cases: parking orbit at the origin, planet to own
	/// moon, moon to own planet, moon to another moon, planet to another planet, to a moon of
	/// another planet, or interstellar. Each case fills launch, transit, capture and landing (or a
	/// final circular orbit), taking angles from legs already built. Lift-off is created last from
	/// the launch leg.
	/// </summary>
	public void launchSpaceship(GameObject spaceshipGameObject, GameObject boosterRocket, GameObject[] launcherModule, GameObject[] spaceshipModule, GameObject lander) {
		double argPeriapsis0 = 0.0;
		double longAscendingNode0 = 0.0;
		double inclinationFromTarget = 0.0;
		double startPhase = 0.0;
		loadSpaceshipParameters();
		freeFlightMode = false;

		spaceshipModelObject = spaceshipGameObject;
		spaceshipModelObject.name = "Spaceship";
		spaceshipModelObject.SetActive(true);
		spaceshipObject = spaceshipGameObject.GetComponent<SpaceObject>();
		spaceshipObject.spaceshipObject = this;
		originObject = Universe.solarSystems[originSolarSystemIndex].getObject(originPlanetIndex, originSatelliteIndex);
		spaceshipObject.parentSpaceObject = originObject;
		originPlaceName = originObject.name;
		destinationObject = Universe.solarSystems[destinationSolarSystemIndex].getObject(destinationPlanetIndex, destinationSatelliteIndex);
		if(spaceshipModelType == SpaceshipModelType.WarpShip) {
			spaceshipObject.radius = 40;
		}

		spaceshipAnimation = spaceshipModelObject.GetComponent<SpaceshipAnimation>();
		spaceshipAnimation.init(this, spaceshipGameObject, boosterRocket, launcherModule, spaceshipModule, lander);
		// The animation is initialised before spaceshipModelOffset is read from it;
		// createLiftOffTrajectory at the end needs that offset.
		spaceshipModelObject.transform.localScale = Universe.observableUniverse.transform.localScale;
		spaceshipModelOffset = spaceshipAnimation.liftOffPositionOffset;

		// Check if atmosphere
		if(destinationObject.atmosphericPressure < 0f || destinationObject.atmosphericPressure > Constants.minAtmosphereValue) {
			destinationAtmosphere = true;
		} else {
			destinationAtmosphere = false;
		}

		// Interplanetary?
		if(originSolarSystemIndex == destinationSolarSystemIndex) {
			// Planetary System?
			destinationPlaceName = destinationObject.name;
			if(originPlanetIndex == destinationPlanetIndex) {
				// Satellite?
				if(originSatelliteIndex == destinationSatelliteIndex) {
					// It's the same SOI
					inclinationFromTarget = SpaceshipDesignScreen.orbitInclination * Constants.degToRad + originObject.axialTilt;
					// Parking orbit only. The start phase is the origin's orbital angle at
					// lift-off (node + argument of periapsis + true anomaly, using the parent
					// planet's for a moon) plus 126 degrees. It is negated for a planet tilted
					// beyond 135 degrees, then made relative to the node.
					if(originObject.objectType == spaceObjectType.PLANET) {
						startPhase = originObject.longAscendingNode + originObject.argPeriapsis + originObject.calculateTrueAnomaly(liftOffDate) + Math.PI * 126.0 / 180.0;
						if(originObject.axialTilt > 135.0 * Constants.degToRad) {
							startPhase = -startPhase;
						}
					} else {
						startPhase = originObject.parentSpaceObject.longAscendingNode + originObject.parentSpaceObject.argPeriapsis + originObject.parentSpaceObject.calculateTrueAnomaly(liftOffDate) + Math.PI * 126.0 / 180.0;
					}
					if(originObject.objectType == spaceObjectType.SATELLITE) {
						longAscendingNode0 = originObject.parentSpaceObject.longAscendingNode;
					} else {
						longAscendingNode0 = originObject.longAscendingNode;
					}

					startPhase -= longAscendingNode0;
					// Launch climbs from 1.015678644 radii to radius plus orbit altitude. The
					// transit is the circular orbit at that radius, half a turn from the launch
					// phase, starting when launch ends and lasting P0. For a radius of 6.771e6 and
					// mu = 3.986e14, P0 ≈ 5544.
					launchTrajectory.createTrajectory(originObject, originObject, originObject, launchDate, transitDate, originObject.radius * 1.015678644, originObject.radius + SpaceshipDesignScreen.orbitAltitude, inclinationFromTarget, startPhase, longAscendingNode0, 1, false);
					double mu = Constants.G * originObject.mass;
					double orbitRadius0 = originObject.radius + SpaceshipDesignScreen.orbitAltitude;
					double P0 = Constants.PIx2 * Math.Sqrt(orbitRadius0 * orbitRadius0 * orbitRadius0 / mu);

					// Dividing by 1e-7 turns seconds into 100-nanosecond ticks. The first burn
					// lasts minLaunchDeltaV1 / launchAcceleration seconds from the start. The
					// second begins minLaunchDeltaV2 / g0 seconds before the end, which is 10 s
					// when that delta-v equals ten times g0.
					launchTrajectory.stopAccelerationV1 = launchTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLaunchDeltaV1 / Constants.launchAcceleration / 1e-7/*nanoseconds*/));
					launchTrajectory.startAccelerationV2 = launchTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLaunchDeltaV2/Constants.g0/Constants.ticksToS));
					launchTrajectory.invertedStartingRoll = true;

					transitTrajectory.createStableTrajectory(spaceshipObject, originObject, orbitRadius0, 0, inclinationFromTarget, startPhase + Math.PI, longAscendingNode0, launchTrajectory.endDate, P0, false);
					transitTrajectory.stopAccelerationV1 = transitTrajectory.startDate;
					transitTrajectory.startAccelerationV2 = transitTrajectory.endDate;

					// No more destination
					captureDate = landingDate = arrivalDate = DateTime.MaxValue;
					// Every later date is DateTime.MaxValue, so capture and landing never start
					// and the mission never reaches landing end.
					captureTrajectory.startDate = captureTrajectory.endDate = landingTrajectory.startDate = landingTrajectory.endDate =  DateTime.MaxValue;
				} else {
					// Goes to an orbit of a moon 
					if(originSatelliteIndex < 0) {
						// Planet to its own moon: the ship adopts the moon's inclination and node
						// and aims at the moon's true anomaly at captureDate. It climbs to 1.065
						// planet radii, then the transit runs out to the L1 distance from the
						// planet.
						SpaceObject planet1 = originObject;
						SpaceObject planet2 = destinationObject;
						startPhase = planet2.calculateTrueAnomaly(captureDate);
						inclinationFromTarget = destinationObject.inclination; // Se incorpora a la misma orbita en la que orbita el objetivo
						argPeriapsis0 = startPhase + planet2.argPeriapsis;
						longAscendingNode0 = destinationObject.longAscendingNode; // La misma orbita que el destino
						launchTrajectory.createTrajectory(planet1, planet1, planet1, launchDate, transitDate, planet1.radius * 1.015678644, planet1.radius * 1.065, inclinationFromTarget, argPeriapsis0, longAscendingNode0, 1, false);
						launchTrajectory.stopAccelerationV1 = launchTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLaunchDeltaV1 / Constants.launchAcceleration / 1e-7/*nanoseconds*/));
						launchTrajectory.startAccelerationV2 = launchTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLaunchDeltaV2/Constants.g0/Constants.ticksToS));
						launchTrajectory.invertedStartingRoll = true;

						startPhase = argPeriapsis0 + Math.PI;
						double L1DistFromP1 = SpaceshipTrajectory.calculateL1(planet1, planet2, argPeriapsis0 - planet2.argPeriapsis);
						transitTrajectory.createTrajectory(planet1, planet1, planet1, transitDate, captureDate, planet1.radius * 1.065, L1DistFromP1, inclinationFromTarget, startPhase, longAscendingNode0, transitSpeedFactor, false);
						transitTrajectory.stopAccelerationV1 = transitTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalTransitDeltaV1 / Constants.g0/Constants.ticksToS));
						transitTrajectory.startAccelerationV2 = transitTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalTransitDeltaV2 / Constants.g0/Constants.ticksToS));
						transitTrajectory.destinationName = originObject.name + "-" + destinationObject.name + " L1";
						// L1DistFromP1 is reused. From here it holds the distance from the moon:
						// the moon's distance from the planet at that angle minus the L1 distance,
						// where the capture leg starts.
						L1DistFromP1 = planet2.calculateDistanceFromFocus(argPeriapsis0 - planet2.argPeriapsis) - L1DistFromP1;
						double orbitRadius2;
						// Capture ends at the landing start radius for a landing mission, or at
						// radius plus orbit altitude for orbit insertion.
						if(mission == MissionType.Landing) {
							orbitRadius2 = planet2.radius * 1.015678644;
						} else {
							orbitRadius2 = planet2.radius + SpaceshipDesignScreen.orbitAltitude;
						}
						captureTrajectory.createTrajectory(planet2, planet2, planet2, captureDate, landingDate, L1DistFromP1, orbitRadius2, inclinationFromTarget, startPhase, longAscendingNode0, captureSpeedFactor, true);
						captureTrajectory.stopAccelerationV1 = captureTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalCaptureDeltaV1 / Constants.g0/Constants.ticksToS));
						captureTrajectory.startAccelerationV2 = captureTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalCaptureDeltaV2 / Constants.g0/Constants.ticksToS));
						startPhase += Math.PI;
						// Below Constants.speedFactorLimit the transit inverts yaw and the capture
						// starts with inverted yaw; otherwise the capture inverts yaw throughout.
						// The transit starts with inverted roll either way.
						if(transitSpeedFactor < Constants.speedFactorLimit) {
							transitTrajectory.invertedStartingRoll = true;
							transitTrajectory.invertYaw = true;
							captureTrajectory.invertedStartingYaw = true;
						} else {
							transitTrajectory.invertedStartingRoll = true;
							captureTrajectory.invertYaw = true;
						}
						if(mission == MissionType.Landing) { // Landing
							createLandingTrajectory();
							landingTrajectory.stopAccelerationV1 = landingTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLandingDeltaV1 / Constants.g0/Constants.ticksToS));
							landingTrajectory.startAccelerationV2 = landingTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLandingDeltaV2/Constants.g0/Constants.ticksToS));
						} else { // Orbit Insertion
							// Orbit insertion: the landing leg becomes a circular orbit at radius
							// plus altitude with period 2PI·sqrt(r³/mu). Arrival becomes
							// DateTime.MaxValue, so the ship keeps orbiting and never reaches
							// landing end.
							double mu = Constants.G * destinationObject.mass;
							double orbitRadius = destinationObject.radius + SpaceshipDesignScreen.orbitAltitude;
							double P = Constants.PIx2 * Math.Sqrt(orbitRadius * orbitRadius * orbitRadius / mu);
							landingTrajectory.createStableTrajectory(spaceshipObject, destinationObject, orbitRadius, 0, inclinationFromTarget, startPhase, longAscendingNode0, landingDate, P, true);
							landingTrajectory.invertedStartingYaw = true;
							arrivalDate = landingTrajectory.endDate = DateTime.MaxValue;
						}
					} else if(destinationSatelliteIndex < 0) { // Goes to an orbit of a planet
						// Moon to its own planet, the mirror case. The phase is the moon's true
						// anomaly at captureDate plus PI, and the plane is the moon's. The transit
						// ends at calculateHillSphere(planet2, planet1), and the capture starts at
						// the moon's distance minus that value.
						SpaceObject planet1 = originObject;
						SpaceObject planet2 = destinationObject;
						startPhase = planet1.calculateTrueAnomaly(captureDate);
						inclinationFromTarget = planet1.inclination;
						argPeriapsis0 = startPhase + planet1.argPeriapsis + Math.PI;
						longAscendingNode0 = planet1.longAscendingNode;
						launchTrajectory.createTrajectory(planet1, planet1, planet1, launchDate, transitDate, planet1.radius * 1.015678644, planet1.radius * 1.065, inclinationFromTarget, argPeriapsis0, longAscendingNode0, 1, false);
						launchTrajectory.invertedStartingRoll = true;
						launchTrajectory.stopAccelerationV1 = launchTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLaunchDeltaV1 / Constants.launchAcceleration / 1e-7/*nanoseconds*/));
						launchTrajectory.startAccelerationV2 = launchTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLaunchDeltaV2/Constants.g0/Constants.ticksToS));
						launchTrajectory.invertedStartingRoll = true;

						startPhase = argPeriapsis0 + Math.PI;
						double hillSpherePlanet2OrbitPlanet1 = Utils.calculateHillSphere(planet2, planet1);
						transitTrajectory.createTrajectory(planet1, planet1, planet1, transitDate, captureDate, planet1.radius * 1.065, hillSpherePlanet2OrbitPlanet1, inclinationFromTarget, startPhase, longAscendingNode0, transitSpeedFactor, false);
						transitTrajectory.stopAccelerationV1 = transitTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalTransitDeltaV1 / Constants.g0/Constants.ticksToS));
						transitTrajectory.startAccelerationV2 = transitTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalTransitDeltaV2 / Constants.g0/Constants.ticksToS));
						transitTrajectory.destinationName = destinationObject.name + "-" + originObject.name + " L1";
						hillSpherePlanet2OrbitPlanet1 = planet1.calculateDistanceFromFocus(startPhase - planet1.argPeriapsis) - hillSpherePlanet2OrbitPlanet1;
						double orbitRadius2;
						if(mission == MissionType.Landing) {
							orbitRadius2 = planet2.radius * 1.015678644;
						} else {
							orbitRadius2 = planet2.radius + SpaceshipDesignScreen.orbitAltitude;
						}
						captureTrajectory.createTrajectory(planet2, planet2, planet2, captureDate, landingDate, hillSpherePlanet2OrbitPlanet1, orbitRadius2, inclinationFromTarget, startPhase, longAscendingNode0, captureSpeedFactor, true);
						captureTrajectory.stopAccelerationV1 = captureTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalCaptureDeltaV1 / Constants.g0/Constants.ticksToS));
						captureTrajectory.startAccelerationV2 = captureTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalCaptureDeltaV2 / Constants.g0/Constants.ticksToS));
						startPhase += Math.PI;
						if(transitSpeedFactor < Constants.speedFactorLimit) {
							transitTrajectory.invertedStartingRoll = true;
							transitTrajectory.invertYaw = true;
							captureTrajectory.invertedStartingYaw = true;
						} else {
							transitTrajectory.invertedStartingRoll = true;
							captureTrajectory.invertYaw = true;
						}
						if(mission == MissionType.Landing) { // Landing
							createLandingTrajectory();
							landingTrajectory.stopAccelerationV1 = landingTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLandingDeltaV1 / Constants.g0/Constants.ticksToS));
							landingTrajectory.startAccelerationV2 = landingTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLandingDeltaV2/Constants.g0/Constants.ticksToS));
						} else {
							double mu = Constants.G * destinationObject.mass;
							double orbitRadius = destinationObject.radius + SpaceshipDesignScreen.orbitAltitude;
							double P = Constants.PIx2 * Math.Sqrt(orbitRadius * orbitRadius * orbitRadius / mu);
							landingTrajectory.createStableTrajectory(spaceshipObject, destinationObject, orbitRadius, 0, inclinationFromTarget, startPhase, longAscendingNode0, landingDate, P, true);
							landingTrajectory.invertedStartingYaw = true;
							arrivalDate = landingTrajectory.endDate = DateTime.MaxValue;
						}
					} else { // Goes to an orbit of another moon 
						// Moon to another moon: the transfer is planned around the shared parent,
						// or around the system barycenter when the parents differ. Launch and
						// capture afterwards copy the transit's plane.
						SpaceObject orbitCenter = null;
						if(originObject.parentSpaceObject == destinationObject.parentSpaceObject) {
							orbitCenter = originObject.parentSpaceObject;
						} else {
							orbitCenter = Universe.solarSystems[originSolarSystemIndex].barycenter;
						}
						double destinationHillSphere = Utils.calculateHillSphere(orbitCenter, destinationObject);
						bool changeSignRoll = false;
						bool changeSignYaw = false;
						double originHillSphere = Utils.calculateHillSphere(originObject.parentSpaceObject, originObject);
						Vector3 startPos = originObject.calculatePosition(transitDate);
						Vector3 endPos = destinationObject.calculatePosition(captureDate);

						startPhase = originObject.calculateTrueAnomaly(transitDate);
						double dist1 = startPos.magnitude;
						double dist2 = endPos.magnitude;
						// Outbound endpoints are pulled in and out by the Hill radii, so the
						// transfer joins the sphere edges. For example, startPos at 1e11 m with a 1e9
						// m Hill radius scales by 0.99.
						if(dist1 > dist2) {						
							double dist1Scale = 1.0 - originHillSphere / startPos.magnitude;
							startPos *= (float)dist1Scale;
							double dist2Scale = 1.0 + destinationHillSphere / endPos.magnitude;
							endPos *= (float)dist2Scale;

							// Building the transit from two points fixes its argPeriapsis, phase
							// angles, plane and retrograde flag, which the launch and capture legs
							// copy below.
							transitTrajectory.createTrajectory(orbitCenter, startPos, endPos, transitDate, captureDate, transitSpeedFactor, TrajectoryType.orbitTrajectory);
							argPeriapsis0 = transitTrajectory.argPeriapsis;
							transitTrajectory.destinationName = destinationObject.name;
							transitTrajectory.stopAccelerationV1 = transitTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalTransitDeltaV1 / Constants.g0/Constants.ticksToS));
							transitTrajectory.startAccelerationV2 = transitTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalTransitDeltaV2 / Constants.g0/Constants.ticksToS));

							dist1 -= originHillSphere;
							dist2 += destinationHillSphere;
							// changeSignYaw starts as the transit's retrograde flag, flips below
							// the speed-factor limit, and is passed to the launch leg.
							changeSignYaw = transitTrajectory.retrograde;
							if(transitSpeedFactor < Constants.speedFactorLimit) {
								transitTrajectory.invertYaw = true;
								captureTrajectory.invertedStartingYaw = true;
								changeSignYaw = !changeSignYaw;
							} else {
								transitTrajectory.invertedStartingYaw = true;
							}

							// Launch climbs from 1.015678644 radii to the origin's Hill radius at
							// the transit's starting angle. Capture then begins at the transit's
							// end angle.
							argPeriapsis0 = transitTrajectory.phaseIni + transitTrajectory.argPeriapsis;
							launchTrajectory.createTrajectory(originObject, originObject, originObject, launchDate, transitDate, originObject.radius * 1.015678644, originHillSphere, transitTrajectory.inclination, argPeriapsis0, transitTrajectory.longAscendingNode, 1, changeSignYaw);
							launchTrajectory.stopAccelerationV1 = launchTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLaunchDeltaV1 / Constants.launchAcceleration / 1e-7/*nanoseconds*/));
							launchTrajectory.startAccelerationV2 = launchTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLaunchDeltaV2/Constants.launchAcceleration/Constants.ticksToS));
							launchTrajectory.invertedStartingRoll = true;
							argPeriapsis0 = transitTrajectory.phaseEnd + transitTrajectory.argPeriapsis;
						} else {							
							// Outward transfer: the origin point moves outward and the destination
							// point inward by their Hill radii. The launch and capture angles gain
							// PI compared with the inward case.
							double dist1Scale = 1.0 + originHillSphere / startPos.magnitude;
							startPos *= (float)dist1Scale;
							double dist2Scale = 1.0 - destinationHillSphere / endPos.magnitude;
							endPos *= (float)dist2Scale;

							transitTrajectory.createTrajectory(orbitCenter, startPos, endPos, transitDate, captureDate, transitSpeedFactor, TrajectoryType.orbitTrajectory);
							argPeriapsis0 = transitTrajectory.argPeriapsis;
							transitTrajectory.destinationName = destinationObject.name;
							transitTrajectory.stopAccelerationV1 = transitTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalTransitDeltaV1 / Constants.g0/Constants.ticksToS));
							transitTrajectory.startAccelerationV2 = transitTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalTransitDeltaV2 / Constants.g0/Constants.ticksToS));

							dist1 += originHillSphere;
							dist2 -= destinationHillSphere;
							transitTrajectory.invertedStartingRoll = true;
							transitTrajectory.invertedStartingYaw = false;
							changeSignRoll = true;
							if(transitSpeedFactor < Constants.speedFactorLimit) {
								transitTrajectory.invertYaw = true;
							}

							argPeriapsis0 = transitTrajectory.phaseIni + transitTrajectory.argPeriapsis + Math.PI;
							launchTrajectory.createTrajectory(originObject, originObject, originObject, launchDate, transitDate, originObject.radius * 1.015678644, originHillSphere, transitTrajectory.inclination, argPeriapsis0, transitTrajectory.longAscendingNode, 1, transitTrajectory.retrograde);
							launchTrajectory.stopAccelerationV1 = launchTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLaunchDeltaV1 / Constants.launchAcceleration / 1e-7/*nanoseconds*/));
							launchTrajectory.startAccelerationV2 = launchTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLaunchDeltaV2/Constants.launchAcceleration/Constants.ticksToS));
							launchTrajectory.invertedStartingRoll = true;
							argPeriapsis0 = Math.PI + transitTrajectory.phaseEnd + transitTrajectory.argPeriapsis;
						}

						double orbitRadius2;
						if(mission == MissionType.Landing) {
							orbitRadius2 = destinationObject.radius * 1.015678644;
						} else {
							orbitRadius2 = destinationObject.radius + SpaceshipDesignScreen.orbitAltitude;
						}
						captureTrajectory.createTrajectory(destinationObject, destinationObject, destinationObject, captureDate, landingDate, destinationHillSphere, orbitRadius2, transitTrajectory.inclination, argPeriapsis0, transitTrajectory.longAscendingNode, captureSpeedFactor, false);
						captureTrajectory.stopAccelerationV1 = captureTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalCaptureDeltaV1 / Constants.g0/Constants.ticksToS));
						captureTrajectory.startAccelerationV2 = captureTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalCaptureDeltaV2 / Constants.g0/Constants.ticksToS));
						// Capture yaw: an inward transfer always starts inverted. An outward one
						// starts inverted below the speed-factor limit and inverts throughout
						// otherwise.
						if(changeSignRoll == false) {
							captureTrajectory.invertedStartingYaw = true;
						} else {
							if(transitSpeedFactor < Constants.speedFactorLimit) {
								captureTrajectory.invertedStartingYaw = true;
							} else {
								captureTrajectory.invertYaw = true;
							}
						}
						argPeriapsis0 += Math.PI;
						if(mission == MissionType.Landing) {
							createLandingTrajectory();
							landingTrajectory.stopAccelerationV1 = landingTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLandingDeltaV1 / Constants.g0/Constants.ticksToS));
							landingTrajectory.startAccelerationV2 = landingTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLandingDeltaV2/Constants.g0/Constants.ticksToS));
						} else {
							double mu = Constants.G * destinationObject.mass;
							double orbitRadius = destinationObject.radius + SpaceshipDesignScreen.orbitAltitude;
							double P = Constants.PIx2 * Math.Sqrt(orbitRadius * orbitRadius * orbitRadius / mu);
							landingTrajectory.createStableTrajectory(spaceshipObject, destinationObject, orbitRadius, 0, transitTrajectory.inclination, argPeriapsis0, transitTrajectory.longAscendingNode, landingDate, P, false);
							landingTrajectory.invertedStartingYaw = true;
							arrivalDate = landingTrajectory.endDate = DateTime.MaxValue;
						}
					}
				}
			} else { // Goes to some planet
				// Planet to another planet: the same scheme as moon to moon, around the shared
				// star or the barycenter, using each planet's Hill radius.
				if(destinationSatelliteIndex < 0) { // Goes to planet
					SpaceObject planet1 = originObject;
					SpaceObject planet2 = destinationObject;
					SpaceObject star = null;
					bool changeSignRoll = false;
					bool changeSignYaw = false;
					if(planet1.parentSpaceObject == planet2.parentSpaceObject) {
						star = planet1.parentSpaceObject;
					} else {
						star = Universe.solarSystems[originSolarSystemIndex].barycenter;
					}
					double planet2HillSphere = Utils.calculateHillSphere(star, planet2);
					double originHillSphere = Utils.calculateHillSphere(originObject.parentSpaceObject, originObject);
					Vector3 startPos = planet1.calculatePosition(transitDate);
					Vector3 endPos = planet2.calculatePosition(captureDate);
					startPhase = planet1.calculateTrueAnomaly(transitDate);
					double dist1 = startPos.magnitude;
					double dist2 = endPos.magnitude;
					if(dist1 > dist2) {
						double dist1Scale = 1.0 - originHillSphere / startPos.magnitude;
						startPos *= (float)dist1Scale;
						double dist2Scale = 1.0 + planet2HillSphere / endPos.magnitude;
						endPos *= (float)dist2Scale;

						transitTrajectory.createTrajectory(star, startPos, endPos, transitDate, captureDate, transitSpeedFactor, TrajectoryType.orbitTrajectory);
						argPeriapsis0 = transitTrajectory.argPeriapsis;
						transitTrajectory.destinationName = destinationObject.name;
						transitTrajectory.stopAccelerationV1 = transitTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalTransitDeltaV1 / Constants.g0/Constants.ticksToS));
						transitTrajectory.startAccelerationV2 = transitTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalTransitDeltaV2 / Constants.g0/Constants.ticksToS));
						dist1 -= originHillSphere;
						dist2 += planet2HillSphere;
						changeSignYaw = transitTrajectory.retrograde;
						if(transitSpeedFactor < Constants.speedFactorLimit) {
							transitTrajectory.invertYaw = true;
							captureTrajectory.invertedStartingYaw = true;
							changeSignYaw = !changeSignYaw;
						} else {
							transitTrajectory.invertedStartingYaw = true;
						}
						argPeriapsis0 = transitTrajectory.phaseIni + transitTrajectory.argPeriapsis;
						launchTrajectory.createTrajectory(originObject, originObject, originObject, launchDate, transitDate, originObject.radius * 1.015678644, originHillSphere, transitTrajectory.inclination, argPeriapsis0, transitTrajectory.longAscendingNode, 1, changeSignYaw);
						launchTrajectory.stopAccelerationV1 = launchTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLaunchDeltaV1 / Constants.launchAcceleration / 1e-7/*nanoseconds*/));
						launchTrajectory.startAccelerationV2 = launchTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLaunchDeltaV2/Constants.launchAcceleration/Constants.ticksToS));
						launchTrajectory.invertedStartingRoll = true;
						argPeriapsis0 = transitTrajectory.phaseEnd + transitTrajectory.argPeriapsis;
					} else {
						// Use same orbit as the transition
						double dist1Scale = 1.0 + originHillSphere / startPos.magnitude;
						startPos *= (float)dist1Scale;
						double dist2Scale = 1.0 - planet2HillSphere / endPos.magnitude;
						endPos *= (float)dist2Scale;

						transitTrajectory.createTrajectory(star, startPos, endPos, transitDate, captureDate, transitSpeedFactor, TrajectoryType.orbitTrajectory);
						argPeriapsis0 = transitTrajectory.argPeriapsis;
						transitTrajectory.destinationName = destinationObject.name;
						transitTrajectory.stopAccelerationV1 = transitTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalTransitDeltaV1 / Constants.g0/Constants.ticksToS));
						transitTrajectory.startAccelerationV2 = transitTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalTransitDeltaV2 / Constants.g0/Constants.ticksToS));
						dist1 += originHillSphere;
						dist2 -= planet2HillSphere;
						transitTrajectory.invertedStartingRoll = true;
						transitTrajectory.invertedStartingYaw = false;
						if(transitSpeedFactor < Constants.speedFactorLimit) {
							transitTrajectory.invertYaw = true;
						}
						changeSignRoll = true;
						argPeriapsis0 = transitTrajectory.phaseIni + transitTrajectory.argPeriapsis + Math.PI;
						launchTrajectory.createTrajectory(originObject, originObject, originObject, launchDate, transitDate, originObject.radius * 1.015678644, originHillSphere, transitTrajectory.inclination, argPeriapsis0, transitTrajectory.longAscendingNode, 1, transitTrajectory.retrograde);
						launchTrajectory.stopAccelerationV1 = launchTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLaunchDeltaV1 / Constants.launchAcceleration / 1e-7/*nanoseconds*/));
						launchTrajectory.startAccelerationV2 = launchTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLaunchDeltaV2/Constants.launchAcceleration/Constants.ticksToS));
						launchTrajectory.invertedStartingRoll = true;
						argPeriapsis0 = Math.PI + transitTrajectory.phaseEnd + transitTrajectory.argPeriapsis;
					}
					double orbitRadius2;
					if(mission == MissionType.Landing) {
						orbitRadius2 = destinationObject.radius * 1.015678644;
					} else {
						orbitRadius2 = destinationObject.radius + SpaceshipDesignScreen.orbitAltitude;
					}
					captureTrajectory.createTrajectory(destinationObject, destinationObject, destinationObject, captureDate, landingDate, planet2HillSphere, orbitRadius2, transitTrajectory.inclination, argPeriapsis0, transitTrajectory.longAscendingNode, captureSpeedFactor, false);
					captureTrajectory.stopAccelerationV1 = captureTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalCaptureDeltaV1 / Constants.g0/Constants.ticksToS));
					captureTrajectory.startAccelerationV2 = captureTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalCaptureDeltaV2 / Constants.g0/Constants.ticksToS));
					if(changeSignRoll == false) {
						captureTrajectory.invertedStartingYaw = true;
					} else {
						if(transitSpeedFactor < Constants.speedFactorLimit) {
							captureTrajectory.invertedStartingYaw = true;
						} else {
							captureTrajectory.invertYaw = true;
						}
					}
					argPeriapsis0 += Math.PI;
					if(mission == MissionType.Landing) {
						createLandingTrajectory();
						landingTrajectory.stopAccelerationV1 = landingTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLandingDeltaV1 / Constants.g0/Constants.ticksToS));
						landingTrajectory.startAccelerationV2 = landingTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLandingDeltaV2/Constants.g0/Constants.ticksToS));
					} else {
						double mu = Constants.G * destinationObject.mass;
						double orbitRadius = destinationObject.radius + SpaceshipDesignScreen.orbitAltitude;
						double P = Constants.PIx2 * Math.Sqrt(orbitRadius * orbitRadius * orbitRadius / mu);
						landingTrajectory.createStableTrajectory(spaceshipObject, destinationObject, orbitRadius, 0, transitTrajectory.inclination, argPeriapsis0, transitTrajectory.longAscendingNode, landingDate, P, false);
						landingTrajectory.invertedStartingYaw = true;
						arrivalDate = landingTrajectory.endDate = DateTime.MaxValue;
					}
				} else { // Goes to an orbit of a moon
					// Planet to a moon of another planet: the transit goes to planet2's Hill
					// sphere, the capture is built around planet2 in the moon's plane, and landing
					// or the final orbit is around the moon.
					SpaceObject planet1 = originObject;
					SpaceObject planet2 = destinationObject.parentSpaceObject;
					SpaceObject moon = destinationObject;
					SpaceObject orbitCenter;
					if(planet1.parentSpaceObject == planet2.parentSpaceObject) {
						orbitCenter = planet1.parentSpaceObject;
					} else {
						orbitCenter = Universe.solarSystems[originSolarSystemIndex].barycenter;
					}
					double planet2HillSphere = Utils.calculateHillSphere(orbitCenter, planet2);
					bool changeSignRoll = false;
					bool changeSignYaw = false;
					double originHillSphere = Utils.calculateHillSphere(originObject.parentSpaceObject, originObject);
					Vector3 startPos = planet1.calculatePosition(transitDate);
					Vector3 endPos = planet2.calculatePosition(captureDate);
					Vector3 pos3 = moon.calculatePosition(landingDate);
					// pos3 has the length of planet2's Hill radius and points away from the moon's
					// position at landingDate. Adding it to planet2's position ends the transit on
					// the far side of planet2 from the moon.
					pos3 *= (float)(-planet2HillSphere / pos3.magnitude);
					double dist1 = startPos.magnitude;
					double dist2 = endPos.magnitude;
					if(dist1 > dist2) {
						double dist1Scale = 1.0 - originHillSphere / startPos.magnitude;
						startPos = startPos * (float)dist1Scale;
						endPos = endPos + pos3;

						transitTrajectory.createTrajectory(orbitCenter, startPos, endPos, transitDate, captureDate, transitSpeedFactor, TrajectoryType.orbitTrajectory);
						argPeriapsis0 = transitTrajectory.argPeriapsis;
						transitTrajectory.destinationName = destinationObject.parentSpaceObject.name;
						transitTrajectory.stopAccelerationV1 = transitTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalTransitDeltaV1 / Constants.g0/Constants.ticksToS));
						transitTrajectory.startAccelerationV2 = transitTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalTransitDeltaV2 / Constants.g0/Constants.ticksToS));
						dist1 -= originHillSphere;
						dist2 += planet2HillSphere;
						changeSignYaw = transitTrajectory.retrograde;
						if(transitSpeedFactor < Constants.speedFactorLimit) {
							transitTrajectory.invertYaw = true;
							captureTrajectory.invertedStartingYaw = true;
							changeSignYaw = !changeSignYaw;
						} else {
							transitTrajectory.invertedStartingYaw = true;
						}
						argPeriapsis0 = transitTrajectory.phaseIni + transitTrajectory.argPeriapsis;
						launchTrajectory.createTrajectory(originObject, originObject, originObject, launchDate, transitDate, originObject.radius * 1.015678644, originHillSphere, transitTrajectory.inclination, argPeriapsis0, transitTrajectory.longAscendingNode, 1, changeSignYaw);
						launchTrajectory.stopAccelerationV1 = launchTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLaunchDeltaV1 / Constants.launchAcceleration / 1e-7/*nanoseconds*/));
						launchTrajectory.startAccelerationV2 = launchTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLaunchDeltaV2/Constants.launchAcceleration/Constants.ticksToS));
						launchTrajectory.invertedStartingRoll = true;
					} else {
						double dist1Scale = 1.0 + originHillSphere / startPos.magnitude;
						startPos = startPos * (float)dist1Scale;
						endPos = endPos + pos3;

						transitTrajectory.createTrajectory(orbitCenter, startPos, endPos, transitDate, captureDate, transitSpeedFactor, TrajectoryType.orbitTrajectory);
						argPeriapsis0 = transitTrajectory.argPeriapsis;
						transitTrajectory.destinationName = destinationObject.parentSpaceObject.name;
						transitTrajectory.stopAccelerationV1 = transitTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalTransitDeltaV1 / Constants.g0/Constants.ticksToS));
						transitTrajectory.startAccelerationV2 = transitTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalTransitDeltaV2 / Constants.g0/Constants.ticksToS));
						dist1 += originHillSphere;
						dist2 += planet2HillSphere;
						transitTrajectory.invertedStartingRoll = true;
						transitTrajectory.invertedStartingYaw = false;
						if(transitSpeedFactor < Constants.speedFactorLimit) {
							transitTrajectory.invertYaw = true;
						}
						changeSignRoll = true;
						argPeriapsis0 = transitTrajectory.phaseIni + transitTrajectory.argPeriapsis + Math.PI;
						launchTrajectory.createTrajectory(originObject, originObject, originObject, launchDate, transitDate, originObject.radius * 1.015678644, originHillSphere, transitTrajectory.inclination, argPeriapsis0, transitTrajectory.longAscendingNode, 1, transitTrajectory.retrograde);
						launchTrajectory.stopAccelerationV1 = launchTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLaunchDeltaV1 / Constants.launchAcceleration / 1e-7/*nanoseconds*/));
						launchTrajectory.startAccelerationV2 = launchTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLaunchDeltaV2/Constants.launchAcceleration/Constants.ticksToS));
						launchTrajectory.invertedStartingRoll = true;
					}
					// Capture ends at the moon's distance from planet2 at landingDate, plus the
					// landing start radius or the orbit radius. It ends at the angle opposite the
					// moon's true anomaly.
					double orbitRadius2 = destinationObject.calculateDistanceFromFocus(destinationObject.calculateTrueAnomaly(landingDate));
					if(mission == MissionType.Landing) {
						orbitRadius2 += destinationObject.radius * 1.015678644;
					} else {
						orbitRadius2 += destinationObject.radius + SpaceshipDesignScreen.orbitAltitude;
					}
					argPeriapsis0 = moon.calculateTrueAnomaly(landingDate) + moon.argPeriapsis + Math.PI;
					inclinationFromTarget = moon.inclination;
					longAscendingNode0 = moon.longAscendingNode;
					captureTrajectory.createTrajectory(planet2, planet2, planet2, captureDate, landingDate, planet2HillSphere, orbitRadius2, moon.inclination, argPeriapsis0, moon.longAscendingNode, captureSpeedFactor, false);
					captureTrajectory.stopAccelerationV1 = captureTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalCaptureDeltaV1 / Constants.g0/Constants.ticksToS));
					captureTrajectory.startAccelerationV2 = captureTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalCaptureDeltaV2 / Constants.g0/Constants.ticksToS));
					// Capture flags follow the transit's. Starting yaw is inverted if the transit
					// inverts yaw in any way. For an outward transfer, roll is inverted from the
					// start and throughout, plus yaw when the transit does not invert it.
					if(transitTrajectory.invertYaw == true || transitTrajectory.invertedStartingYaw == true) {
						captureTrajectory.invertedStartingYaw = true;
					}
					if(changeSignRoll == true) {
						captureTrajectory.invertedStartingRoll = true;
						captureTrajectory.invertRoll = true;
						if(transitTrajectory.invertYaw == false) {
							captureTrajectory.invertYaw = true;
						}
					}
					if(mission == MissionType.Landing) {
						createLandingTrajectory();
						landingTrajectory.stopAccelerationV1 = landingTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLandingDeltaV1 / Constants.g0/Constants.ticksToS));
						landingTrajectory.startAccelerationV2 = landingTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLandingDeltaV2/Constants.g0/Constants.ticksToS));
					} else {
						double mu = Constants.G * destinationObject.mass;
						double orbitRadius = destinationObject.radius + SpaceshipDesignScreen.orbitAltitude;
						double P = Constants.PIx2 * Math.Sqrt(orbitRadius * orbitRadius * orbitRadius / mu);
						// One more half turn before the final orbit around the moon.
						argPeriapsis0 += Math.PI;
						landingTrajectory.createStableTrajectory(spaceshipObject, destinationObject, orbitRadius, 0, inclinationFromTarget, argPeriapsis0, longAscendingNode0, landingDate, P, false);
						landingTrajectory.invertedStartingYaw = true;
						arrivalDate = landingTrajectory.endDate = DateTime.MaxValue;
					}
				}
			}
		} else {			
			// Interstellar flight: the plane points at the destination. Inclination is its
			// elevation, atan2(y, horizontal distance), and the node is its xz angle minus PI/2. A
			// destination at (0, 1, 1) gives inclination PI/4 and node atan2(1, 0) − PI/2 = 0.
			Vector3 positionFromDepartment = Vector3.zero;
			Vector3 position = destinationObject.transform.localPosition;
			inclinationFromTarget = Math.Atan2(position.y, Math.Sqrt(position.x * position.x + position.z * position.z));
			argPeriapsis0 = Math.PI;
			longAscendingNode0 = -Math.PI / 2 + Math.Atan2(position.z, position.x);
			// It's an interstellar flight or even between galaxies!
			destinationPlaceName = destinationObject.name;
			// Launch climbs from 1.015678644 radii to the origin's Hill radius. Capture descends
			// from the destination's Hill radius half a turn around, in the same plane.
			double hillSphereOrbitStar1 = Utils.calculateHillSphere(originObject.parentSpaceObject, originObject);
			launchTrajectory.createTrajectory(originObject, originObject, originObject, launchDate, transitDate, originObject.radius * 1.015678644, hillSphereOrbitStar1, inclinationFromTarget, argPeriapsis0, longAscendingNode0, 1, false);
			launchTrajectory.stopAccelerationV1 = launchTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLaunchDeltaV1 / Constants.launchAcceleration / 1e-7/*nanoseconds*/));
			launchTrajectory.startAccelerationV2 = launchTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLaunchDeltaV2 / Constants.launchAcceleration / 1e-7/*nanoseconds*/));
			launchTrajectory.invertedStartingRoll = false;

			// Deceleration
			double destinationHillSphere = Utils.calculateHillSphere(destinationObject.parentSpaceObject, destinationObject);
			double orbitRadius2;
			if(mission == MissionType.Landing) {
				orbitRadius2 = destinationObject.radius * 1.015678644;
			} else {
				orbitRadius2 = destinationObject.radius + SpaceshipDesignScreen.orbitAltitude;
			}
			captureTrajectory.createTrajectory(destinationObject, destinationObject, destinationObject, captureDate, landingDate, destinationHillSphere, orbitRadius2, inclinationFromTarget, argPeriapsis0 + Math.PI, longAscendingNode0, captureSpeedFactor, false);
			captureTrajectory.stopAccelerationV1 = captureTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.finalCaptureDeltaV1 / Constants.g0/Constants.ticksToS));
			captureTrajectory.startAccelerationV2 = captureTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.finalCaptureDeltaV2 / Constants.g0/Constants.ticksToS));
			captureTrajectory.invertedStartingYaw = true;

			// Interstellar trayectory
			positionFromDepartment.x = (float)(hillSphereOrbitStar1 * launchTrajectory.cosAscendingNode);
			positionFromDepartment.y = 0;
			positionFromDepartment.z = (float)(hillSphereOrbitStar1 * launchTrajectory.sinAscendingNode);
			Vector3 positionFromDestination = Vector3.zero;
			positionFromDestination.x = (float)(destinationHillSphere * captureTrajectory.cosAscendingNode);
			positionFromDestination.y = 0;
			positionFromDestination.z = (float)(destinationHillSphere * captureTrajectory.sinAscendingNode);
			// The transit endpoints lie on each Hill sphere along the launch and capture node
			// directions, in the plane y = 0. The starting speed is the circular speed sqrt(G·M/r)
			// at the origin's Hill radius, with the radius divided by Globals.Scale.
			double speed = Math.Sqrt(Constants.G * originObject.mass / (hillSphereOrbitStar1/ Globals.Scale));
			transitTrajectory.createInterstellarTrajectory(positionFromDepartment, originObject, positionFromDestination, destinationObject, transitDate, captureDate, speed, finalTransitDeltaV, Constants.g0, true);
			if(spaceshipModelType != SpaceshipModelType.BussardRamjet && spaceshipModelType != SpaceshipModelType.WarpShip) {
				transitTrajectory.invertYaw = true;
			}
				
			// Landing to planet
			if(mission == MissionType.Landing) {
				createLandingTrajectory();
				landingTrajectory.stopAccelerationV1 = landingTrajectory.startDate.AddTicks((long)(SpaceshipDesignScreen.minLandingDeltaV1 / Constants.g0/Constants.ticksToS));
				landingTrajectory.startAccelerationV2 = landingTrajectory.endDate.AddTicks((long)(-SpaceshipDesignScreen.minLandingDeltaV2/Constants.g0/Constants.ticksToS));
			} else { // Orbit Insertion
				double mu = Constants.G * destinationObject.mass;
				double orbitRadius = destinationObject.radius + SpaceshipDesignScreen.orbitAltitude;
				double P = Constants.PIx2 * Math.Sqrt(orbitRadius * orbitRadius * orbitRadius / mu);
				landingTrajectory.createStableTrajectory(spaceshipObject, destinationObject, orbitRadius, 0, inclinationFromTarget, argPeriapsis0, longAscendingNode0, landingDate, P, false);
				landingTrajectory.invertedStartingYaw = true;
				arrivalDate = landingTrajectory.endDate = DateTime.MaxValue;
			}

			// Calculates the Starship Special Relativity Time Parameters
			double maximumVelocity = transitTrajectory.Vmax;
			double deltaTimeAccelerationSeconds = transitTrajectory.T_acc / 1000.0;
			double deltaTimeMaximumVelocitySeconds = transitTrajectory.T_vmax / 1000.0;
			// Proper travel time in ticks. The first factor is twice the acceleration factor used
			// for starshipAccelerationTime, matching the acceleration and deceleration legs that
			// calculateStarshipTime adds as t3 twice. The coasting time is added shortened by
			// sqrt(1 − Vmax²/c²).
			starshipTravelTime = (long)((6.1140644e7 * Utils.asinh(deltaTimeAccelerationSeconds * Constants.g0 / Constants.c) + deltaTimeMaximumVelocitySeconds * Math.Sqrt(1 - maximumVelocity * maximumVelocity / Constants.c2)) * Constants.secondsToTicks);
			starshipAccelerationTime = (long)(3.0570322e7 * Utils.asinh(deltaTimeAccelerationSeconds * Constants.g0 / Constants.c) * Constants.secondsToTicks);
		}

		// Create lift-off trajectory
		createLiftOffTrajectory();

		// Calculate absolute initial position
		Vector3 pos1 = Universe.earth.parentStar.transform.localPosition + Universe.earth.calculatePosition(liftOffTrajectory.startDate);
		// Lift-off is built after every branch because it reads launchTrajectory's plane and
		// phase. pos2 is the origin's offset from Earth at lift-off, giving the negative
		// light-time offset for the ship clock.
		Vector3 pos2 = Vector3.zero;
		if(originObject.objectType == spaceObjectType.SATELLITE) {
			pos2 = originObject.parentStar.transform.localPosition + originObject.parentSpaceObject.calculatePosition(liftOffTrajectory.startDate) + originObject.calculatePosition(liftOffTrajectory.startDate) - pos1;
		} else {
			pos2 = originObject.parentStar.transform.localPosition + originObject.calculatePosition(liftOffTrajectory.startDate) - pos1;
		}
		initialOffsetTime = (long)(-(Constants.secondsToTicks * (pos2.magnitude) / Constants.c));

		// Enables mission updates in updateSpaceshipPosition.
		spaceshipLaunched = true;
	}

	/// <summary>
	/// Current parent body, as reassigned by parent changes in free flight and by each active
	/// mission phase.
	/// </summary>
	public SpaceObject getParent() {
		return(spaceshipObject.parentSpaceObject);
	}

}
