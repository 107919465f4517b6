/*
 * Builds the info text for the camera's selected object every frame, choosing its lines by the
 * object's type. Stars, star systems, planets and satellites get a distance and physical data.
 * Spaceships get one of two blocks: a free-flight block (fuel, parent, orbit apsides or
 * relativistic effects, velocity components) or a scheduled-trajectory block (phase, timers,
 * distances). Each branch pads its text with trailing blank lines, so a block has the same line
 * count whichever optional lines appear. Cinematic mode and spaceship target selection blank the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedObjectInfo : MonoBehaviour {
	private Text textSelectedObjectInfo;
	
	void Start() {
		// Update relies on Start having run, because it writes through this reference. The Text
		// component must sit on the same GameObject.
		textSelectedObjectInfo = GetComponent<Text>();
	}
	
	void Update() {
		SpaceObject target = Universe.spaceCameraComponent.targetComponent;
		// The blanking takes precedence over any selection. A null target leaves the text from the
		// previous frame in place.
		if(Globals.cinematicModeStatus != CinematicModeStatus.Off || Globals.selectSpaceshipTarget) {
			textSelectedObjectInfo.text = "";
		} else if(target != null) {
			spaceObjectType objectType = target.objectType;
			if(objectType ==  spaceObjectType.GALAXY || objectType ==  spaceObjectType.SUPERCLUSTER || objectType ==  spaceObjectType.UNIVERSE) {
				
			} else if(objectType ==  spaceObjectType.STAR_SYSTEM) {
				textSelectedObjectInfo.text = "Distance: " + Utils.distanceToString(Universe.spaceCameraComponent.getDistaceFromTarget());
				textSelectedObjectInfo.text += "\nStar Class: " + Universe.solarSystems[target.solarSystemIndex].solarSystemComponent.starClass;
				// Star system index 0 gets fixed planet and dwarf-planet counts and no
				// distance-from-Sun line. Every other system reports getTotalPlanets and its
				// distanceFromSun, formatted with two decimals and " ly".
				if(target.solarSystemIndex == 0) {
					textSelectedObjectInfo.text += "\nPlanets: 8\nDwarf planets: 5";
				} else {
					textSelectedObjectInfo.text += "\nConfirmed planets: " + Universe.solarSystems[target.solarSystemIndex].getTotalPlanets();
					textSelectedObjectInfo.text += "\nDistance from Sun " + string.Format("{0:f2} ly", Universe.solarSystems[target.solarSystemIndex].solarSystemComponent.distanceFromSun);
				}
				textSelectedObjectInfo.text += "\n\n\n\n\n\n\n\n\n";
			} else if(objectType ==  spaceObjectType.STAR) {
				textSelectedObjectInfo.text = "Distance: " + Utils.distanceToString(Universe.spaceCameraComponent.getDistaceFromTarget());
				textSelectedObjectInfo.text += "\nStar Class: " + target.starClass;
				textSelectedObjectInfo.text += "\nMass: " + Utils.largeMassToString(target.mass, textSelectedObjectInfo.fontSize);
				textSelectedObjectInfo.text += "\nT = " + target.surfaceTemperature + " K";
				textSelectedObjectInfo.text += "\n\n\n\n\n\n\n\n\n";
			} else if(objectType ==  spaceObjectType.PLANET || objectType ==  spaceObjectType.SATELLITE) {
				textSelectedObjectInfo.text = "Distance: " + Utils.distanceToString(Universe.spaceCameraComponent.getDistaceFromTarget());
				textSelectedObjectInfo.text += "\nMass: " + Utils.largeMassToString(target.mass, textSelectedObjectInfo.fontSize);
				textSelectedObjectInfo.text += "\nT = " + target.surfaceTemperature + " K";
				// The converted temperatures are rounded to whole degrees. For example, 288 K is
				// followed by 59 °F and 15 °C.
				textSelectedObjectInfo.text += " = " + Mathf.Round(Utils.kelvinToFahrenheit(target.surfaceTemperature)) + " °F";
				textSelectedObjectInfo.text += " = " + Mathf.Round(Utils.kelvinToCelsius(target.surfaceTemperature)) + " °C";
				textSelectedObjectInfo.text += "\n\n\n\n\n\n\n\n\n\n";
			} else if(objectType ==  spaceObjectType.SPACESHIP) {
				textSelectedObjectInfo.text = "Distance: " + Utils.distanceToString(Universe.spaceCameraComponent.getDistaceFromTarget());
				// Free-flight ships get the orbital block. Other ships get the
				// scheduled-trajectory block, but only when they have a current trajectory;
				// without one, only the Distance line is shown.
				if(target.spaceshipObject.freeFlightMode) {
					// A ship counts as in interstellar space only when its parent is a star system
					// and it is farther than InterstellarSpace from it.
					bool inInterstellarSpace = target.spaceshipObject.spaceshipObject.parentSpaceObject.objectType == spaceObjectType.STAR_SYSTEM && target.spaceshipObject.distanceFromParent > Constants.InterstellarSpace;
					// Bussard ramjets always take the first branch: they show used delta-v with no
					// percentage and never read Out of fuel. Other ships switch to Out of fuel
					// once usedDeltaV reaches MaxDeltaV.
					if(target.spaceshipObject.usedDeltaV < target.spaceshipObject.MaxDeltaV || target.spaceshipObject.spaceshipModelType == SpaceshipModelType.BussardRamjet) {
						if(target.spaceshipObject.spaceshipModelType == SpaceshipModelType.BussardRamjet) {
							textSelectedObjectInfo.text += "\nDelta-v: " + Utils.speedToString(target.spaceshipObject.usedDeltaV);
						} else {
							textSelectedObjectInfo.text += "\nDelta-v: " + Utils.speedToString(target.spaceshipObject.usedDeltaV);
							// Percent of MaxDeltaV already used. For example, 3 of 5 gives 60.00
							// %, which is not below 60 and so shows yellow. Below 60 is green, 60
							// up to 90 is yellow, and 90 or more is red.
							float usedFuelPercent = (float)(100.0*(target.spaceshipObject.usedDeltaV/target.spaceshipObject.MaxDeltaV));
							if(usedFuelPercent < 60f) {
								textSelectedObjectInfo.text += "<color=green> " + string.Format("({0:f2} %)", usedFuelPercent) + "</color>";
							} else if(usedFuelPercent < 90f) {
								textSelectedObjectInfo.text += "<color=yellow> " + string.Format("({0:f2} %)", usedFuelPercent) + "</color>";
							} else {
								textSelectedObjectInfo.text += "<color=red> " + string.Format("({0:f2} %)", usedFuelPercent) + "</color>";
							}
						}
					} else {
						textSelectedObjectInfo.text += "\n<color=red>Out of fuel</color>";
					}
					if(inInterstellarSpace) {
						textSelectedObjectInfo.text += "\nIn interstellar space";
					} else {
						textSelectedObjectInfo.text += "\nIn orbit around " + target.spaceshipObject.spaceshipObject.parentSpaceObject.name;
					}
					double rx, ry, rz;
					rx = target.spaceshipObject.positionFromParent.x;
					ry = target.spaceshipObject.positionFromParent.y;
					rz = target.spaceshipObject.positionFromParent.z;
					// Straight-line distance from the parent, computed in double from
					// positionFromParent's components and then cast to float.
					float r = (float)System.Math.Sqrt(rx*rx+ry*ry+rz*rz);
					if(Globals.lorentzFactor > Constants.lorentzFactorThreshold) {
						// Dividing by r gives a unit vector, so this value is a cosine in [-1, 1];
						// r of zero would divide by zero.
						float alignmentCosine = Vector3.Dot(target.spaceshipObject.positionFromParent/r, Globals.spaceshipDirection);
						// Above the Lorentz threshold, r shrinks by lengthContraction weighted by
						// how closely the position lines up with the ship's direction. For
						// example, lengthContraction 0.5 with a cosine of ±1 halves r, while a
						// perpendicular position leaves r unchanged.
						r *= (1f-Globals.lengthContraction*Mathf.Abs(alignmentCosine));
					}
					// Under a body that is not a star system, the parent's radius is subtracted,
					// making r an altitude above its surface. Under a star system, r stays a
					// distance from the center.
					if(target.spaceshipObject.spaceshipObject.parentSpaceObject.objectType != spaceObjectType.STAR_SYSTEM) {
						r -= target.spaceshipObject.spaceshipObject.parentSpaceObject.radius;
					}
					textSelectedObjectInfo.text += "\n  Distance from " + target.spaceshipObject.spaceshipObject.parentSpaceObject.name + ": " + Utils.distanceToString(r);
					Vector3 velocity = new Vector3((float)target.spaceshipObject.Vx, (float)target.spaceshipObject.Vy, (float)target.spaceshipObject.Vz);
					// There are three cases: an orbit section when not interstellar, relativistic
					// percentages when interstellar above the Lorentz threshold, and blank lines
					// otherwise. Each case adds six lines including padding, so the velocity lines
					// below always land at the same place.
					if(!inInterstellarSpace) {
						double v = target.spaceshipObject.escapeVelocity;
						textSelectedObjectInfo.text += "\n  Escape Velocity: " + Utils.speedToString(v);
						// Circular speed is escape speed divided by the square root of 2. For
						// example, 10 km/s gives about 7.07 km/s.
						double circularVelocity = v/System.Math.Sqrt(2.0);
						textSelectedObjectInfo.text += "\n  Circular Velocity: " + Utils.speedToString(circularVelocity);
						if(System.Math.Abs(target.spaceshipObject.spaceshipObject.eccentricity) < Constants.MaxEccentricity) {
							// Apsides come from the conic relation r = p/(1 ± e). For example, p
							// of 2 and e of 0.5 give a periapsis of 1.33 and an apoapsis of 4.
							// When |e| is not below MaxEccentricity, four blank lines replace this
							// whole section.
							double rPeriapsis = target.spaceshipObject.semiLatusRectum/(1.0 + target.spaceshipObject.spaceshipObject.eccentricity);
							double rApoapsis = target.spaceshipObject.semiLatusRectum/(1.0 - target.spaceshipObject.spaceshipObject.eccentricity);
							if(target.spaceshipObject.spaceshipObject.parentSpaceObject.objectType != spaceObjectType.STAR_SYSTEM) {
								rPeriapsis -= target.spaceshipObject.spaceshipObject.parentSpaceObject.radius;
								rApoapsis -= target.spaceshipObject.spaceshipObject.parentSpaceObject.radius;
							}
							// A periapsis at or below zero after the radius is subtracted lies at
							// or under the surface, so it is shown as a collision.
							if(rPeriapsis <= 0.0) {
								textSelectedObjectInfo.text += "\n  <color=red>Periapsis: Collision</color>";
							} else if(r < 1.001*rPeriapsis) {
								textSelectedObjectInfo.text += "\n  <color=green>Periapsis: " + Utils.distanceToString(rPeriapsis) + "</color>";
							} else {
								textSelectedObjectInfo.text += "\n  Periapsis: " + Utils.distanceToString(rPeriapsis);
							}
							if(r > 0.999*rApoapsis) {
								textSelectedObjectInfo.text += "\n  <color=green>Apoapsis: " + Utils.distanceToString(rApoapsis) + "</color>";
							} else {
								textSelectedObjectInfo.text += "\n  Apoapsis: " + Utils.distanceToString(rApoapsis);
							}
							if(target.spaceshipObject.inStableTrajectory) {
								// Only the apsis that comes first is counted down. The TimeSpan
								// from Globals.date is taken in ticks and divided by
								// secondsToTicks before formatting. If the trajectory is not
								// stable, two blank lines stand in for these two lines.
								if(target.spaceshipObject.periapsisDate <= target.spaceshipObject.apoapsisDate) {
									textSelectedObjectInfo.text += "\n  Time to periapsis:\n     " + Utils.timeToString((target.spaceshipObject.periapsisDate-Globals.date).Ticks/Constants.secondsToTicks);
								} else {
									textSelectedObjectInfo.text += "\n  Time to apoapsis:\n     " + Utils.timeToString((target.spaceshipObject.apoapsisDate-Globals.date).Ticks/Constants.secondsToTicks);
								}
							} else {
								textSelectedObjectInfo.text += "\n\n";
							}
						} else {
							textSelectedObjectInfo.text += "\n\n\n\n";
						}
					} else if(Globals.lorentzFactor > Constants.lorentzFactorThreshold) {
						// The time dilation percentage is the Lorentz factor minus one. For
						// example, a factor of 1.25 shows 25.00 %.
						textSelectedObjectInfo.text += string.Format("\n  Time dilation: {0:f2} %", (100.0*(Globals.lorentzFactor-1.0)));
						textSelectedObjectInfo.text += string.Format("\n  Length contraction: {0:f2} %", 100f*Globals.lengthContraction);
						textSelectedObjectInfo.text += "\n\n\n\n";
					} else {
						textSelectedObjectInfo.text += "\n\n\n\n\n\n";
					}
					float velocityMagnitude = target.spaceshipObject.vMag;
					// The radial speed is the velocity projected on the unit vector toward the
					// ship's position: positive when moving away from the parent, negative when
					// approaching.
					float velocityRadialComponent = Vector3.Dot(velocity, target.spaceshipObject.positionFromParent.normalized);
					// Tangential speed from |V|^2 = Vr^2 + Vt^2, e.g. |V| 5 and Vr 3 give Vt 4.
					// Float rounding can make the radicand slightly negative, so it is taken as 0 then.
					float velocityTangentialComponent = Mathf.Sqrt(Mathf.Max(0f, velocityMagnitude*velocityMagnitude-velocityRadialComponent*velocityRadialComponent));
					textSelectedObjectInfo.text += "\n  |V| = " + Utils.speedToString(velocityMagnitude);
					textSelectedObjectInfo.text += "\n  Vr = " + Utils.speedToString(velocityRadialComponent);
					textSelectedObjectInfo.text += "\n  Vt = " + Utils.speedToString(velocityTangentialComponent);
				} else if(target.spaceshipObject.currentTrajectory != null) {
					// lineBreaks starts at 3 and gains one for every optional line that is
					// skipped, so the scheduled-trajectory block ends with the same line count in
					// every case.
					long timeToStopAcceleration = 0L;
					long timeToArrival = 0L;
					int lineBreaks = 3;
					SpaceObject parentObject = target.spaceshipObject.currentTrajectory.parentObject;
					// Linear trajectories of non-warp ships count down with the ship's own
					// starship timers (acceleration or travel time minus elapsed time). Other
					// trajectories subtract Globals.date ticks from trajectory dates. The added 1
					// offsets the truncating long cast, so 2.7 s shows as 3.
					if(target.spaceshipObject.currentTrajectory.isLinearTrajectory() && target.spaceshipObject.spaceshipModelType != SpaceshipModelType.WarpShip) {
						timeToStopAcceleration = (long)((target.spaceshipObject.starshipAccelerationTime-target.spaceshipObject.starshipElapsedTime)*Constants.ticksToS);
						timeToArrival = (long)((target.spaceshipObject.starshipTravelTime-target.spaceshipObject.starshipElapsedTime)*Constants.ticksToS);
					} else {
						timeToStopAcceleration = 1 + (long)((target.spaceshipObject.currentTrajectory.stopAccelerationV1.Ticks-Globals.date.Ticks)*Constants.ticksToS);
						timeToArrival = 1 + (long)((target.spaceshipObject.currentTrajectory.endDate.Ticks-Globals.date.Ticks)*Constants.ticksToS);
					}
					textSelectedObjectInfo.text += "\n" + Utils.getSpaceshipStatus(target.spaceshipObject);
					// During landing, the arrival time is shown unless the mission is Orbit. In
					// other phases, "Next Phase" appears only when endDate is below
					// DateTime.MaxValue.
					if(target.spaceshipObject.flightPhase == FlightPhase.Landing) {
						if(target.spaceshipObject.mission != MissionType.Orbit) {
							textSelectedObjectInfo.text += "\nArrival in " + Utils.timeToString(timeToArrival);
						} else {
							lineBreaks ++;
						}
					} else if(target.spaceshipObject.currentTrajectory.endDate < System.DateTime.MaxValue) {
						textSelectedObjectInfo.text += "\nNext Phase in " + Utils.timeToString(timeToArrival);
					} else {
						lineBreaks ++;
					}
					// Stop Engine appears only while acceleration time remains and the phase is
					// neither LiftOff nor Cruise. Otherwise Start Engine appears when
					// startAccelerationV2 differs from endDate and still lies ahead.
					if(timeToStopAcceleration > 0L && target.spaceshipObject.flightPhase != FlightPhase.LiftOff && target.spaceshipObject.flightPhase != FlightPhase.Cruise) {
						textSelectedObjectInfo.text += "\nStop Engine in " + Utils.timeToString(timeToStopAcceleration);
					} else if(target.spaceshipObject.currentTrajectory.startAccelerationV2 != target.spaceshipObject.currentTrajectory.endDate && Globals.date.Ticks < target.spaceshipObject.currentTrajectory.startAccelerationV2.Ticks) {
						long timeToStartAcceleration;
						if(target.spaceshipObject.currentTrajectory.isLinearTrajectory() && target.spaceshipObject.spaceshipModelType != SpaceshipModelType.WarpShip) {
							timeToStartAcceleration = 1 + (long)((target.spaceshipObject.starshipTravelTime-target.spaceshipObject.starshipAccelerationTime-target.spaceshipObject.starshipElapsedTime)*Constants.ticksToS);
						} else {
							timeToStartAcceleration = 1 + (long)((target.spaceshipObject.currentTrajectory.startAccelerationV2.Ticks-Globals.date.Ticks)*Constants.ticksToS);
						}
						textSelectedObjectInfo.text += "\nStart Engine in " + Utils.timeToString(timeToStartAcceleration);
					} else {
						lineBreaks ++;
					}
					// Under a body that is not a star system or galaxy, linear trajectories
					// measure from the ship's local position to the origin and destination, minus
					// each object's radius. Contraction scales both vectors by 1 -
					// lengthContraction, so 0.2 turns 100 into 80. The dilation lines plus one
					// break add the same count as the three breaks in the other case.
					if(parentObject.objectType != spaceObjectType.STAR_SYSTEM && parentObject.objectType != spaceObjectType.GALAXY ) {
						if(target.spaceshipObject.currentTrajectory.isLinearTrajectory()) {
							SpaceObject originObject = target.spaceshipObject.originObject;
							SpaceObject destinationObject = target.spaceshipObject.destinationObject;
							Vector3 originPosition = target.transform.localPosition-originObject.transform.localPosition;
							Vector3 destinationPosition = target.transform.localPosition-destinationObject.transform.localPosition;
							if(Globals.lorentzFactor > Constants.lorentzFactorThreshold) {
								originPosition *= (1f-Globals.lengthContraction);
								destinationPosition *= (1f-Globals.lengthContraction);
							}
							float originDistance = originPosition.magnitude;
							float destinationDistance = destinationPosition.magnitude;
							textSelectedObjectInfo.text += "\nDistance from " + originObject.name + ": " + Utils.distanceToString(originDistance-originObject.radius);
							textSelectedObjectInfo.text += "\nDistance to " + destinationObject.name + ": " + Utils.distanceToString(destinationDistance-destinationObject.radius);
							textSelectedObjectInfo.text += "\nV = " + Utils.speedToString(target.spaceshipObject.currentTrajectory.getVr());
							if(Globals.lorentzFactor > Constants.lorentzFactorThreshold) {
								textSelectedObjectInfo.text += string.Format("\n Time dilation: {0:f2} %", (100.0*(Globals.lorentzFactor-1.0)));
								textSelectedObjectInfo.text += string.Format("\n Length contraction: {0:f2} %", 100f*Globals.lengthContraction);
								lineBreaks ++;
							} else {
								lineBreaks += 3;
							}
						} else {
							// Non-linear trajectories give the altitude above the parent's
							// surface. It is shown only above 10; otherwise one more blank line is
							// added.
							float spaceshipDistance = target.spaceshipObject.currentTrajectory.currentPosition.magnitude-parentObject.radius;
							lineBreaks += 5;
							if(spaceshipDistance > 10f) {
								textSelectedObjectInfo.text += "\nDistance from " + parentObject.name + ": " + Utils.distanceToString(spaceshipDistance);
							} else {
								lineBreaks ++;
							}
						}
					} else {
						// Under a star system or galaxy, the distance is measured from the center,
						// with no radius subtracted.
						textSelectedObjectInfo.text += "\nDistance from " + parentObject.name + ": " + Utils.distanceToString(target.spaceshipObject.currentTrajectory.currentPosition.magnitude);
						lineBreaks += 5;
					}
					for(int i=0;i<lineBreaks;i++) {
						textSelectedObjectInfo.text += "\n";
					}
				}
			}
		}
	}
}
