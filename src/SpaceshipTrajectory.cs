using System;
using UnityEngine;

/// <summary>
/// The path of one flight leg of a launched ship between two dates: a conic arc or a closed orbit
/// around the parent body, or a straight leg between star systems. update places the ship on it at
/// a date; drawing the path is Trajectory's part. Distances are metres and positions are offsets
/// from the parent, as in SpaceObject.calculatePosition.
/// </summary>
public class SpaceshipTrajectory : Trajectory {
	// Samples of the swept area used to spread an arc over its dates
	private const int AREA_STEPS = 512;

	public DateTime startDate;
	public DateTime endDate;
	/// <summary>
	/// End of the first burn and start of the second one; equal to startDate and endDate when there
	/// is no such burn.
	/// </summary>
	public DateTime stopAccelerationV1;
	public DateTime startAccelerationV2;
	/// <summary>
	/// True anomalies, from argPeriapsis, of the start and the end; phaseEnd > phaseIni means prograde.
	/// </summary>
	public double phaseIni;
	public double phaseEnd;
	public double argPeriapsis;
	public double inclination;
	public double longAscendingNode;
	public double cosAscendingNode;
	public double sinAscendingNode;
	public double cosInclination;
	public double sinInclination;
	public bool retrograde;
	public bool invertedStartingRoll;
	public bool invertedStartingYaw;
	public bool invertYaw;
	public bool invertRoll;
	public string destinationName;
	public SpaceObject parentObject;
	public SpaceObject destinationParentObject;
	public Vector3 currentPosition = Vector3.zero;
	public Vector3 startPosition = Vector3.zero;
	/// <summary>
	/// Straight leg: time of the acceleration (and of the deceleration) and of the coast in ms, coast
	/// speed in m/s, and the distance from the current parent in metres.
	/// </summary>
	public double T_acc;
	public double T_vmax;
	public double Vmax;
	public double R;

	// Conic r = semiLatusRectum / (1 + eccentricity * cos(nu)); a negative eccentricity puts the
	// apoapsis at nu = 0.
	private double semiLatusRectum;
	private double eccentricity;
	private double semimajorAxis;
	private double[] sweptArea;
	private double periodTicks;
	private TrajectoryType motion = TrajectoryType.orbitTrajectory;
	private bool straightLeg;
	private bool linear;
	private Vector3 startOffset;
	private Vector3 endOffset;
	private double acceleration;
	private double initialSpeed;
	private double cruiseSpeed;
	private double accelerationDistance;
	private double totalDistance;
	private double radialSpeed;
	private double tangentialSpeed;
	private Vector3 direction = Vector3.zero;

	/// <summary>
	/// An arc around parent from pos1 to pos2 (offsets from it), the short way round. It is the
	/// conic with an apsis at pos1 (a Hohmann half ellipse when the points are opposite) or, when no
	/// such conic reaches pos2, the one with an apsis at pos2 run backwards (retrograde). An orbit leg
	/// sweeps equal areas in equal times; lift-off starts from rest and landing ends at rest. The
	/// speed factor is already in the positions and dates that the design chose.
	/// </summary>
	public void createTrajectory(SpaceObject parent, Vector3 pos1, Vector3 pos2, DateTime start, DateTime end, double speedFactor, TrajectoryType type) {
		setLeg(parent, parent, start, end);
		motion = type;
		startPosition = pos1;
		double r1 = pos1.magnitude;
		double r2 = pos2.magnitude;
		double nx = (double)pos1.y * pos2.z - (double)pos1.z * pos2.y;
		double ny = (double)pos1.z * pos2.x - (double)pos1.x * pos2.z;
		double nz = (double)pos1.x * pos2.y - (double)pos1.y * pos2.x;
		double norm = Math.Sqrt(nx * nx + ny * ny + nz * nz);
		double sweep = Math.Atan2(norm, (double)pos1.x * pos2.x + (double)pos1.y * pos2.y + (double)pos1.z * pos2.z);
		if (norm <= 1e-9 * r1 * r2) {
			// Aligned points: the plane through them closest to the xz plane (prograde is -y)
			double d1y = pos1.y / r1;
			nx = d1y * pos1.x / r1;
			ny = d1y * d1y - 1;
			nz = d1y * pos1.z / r1;
			norm = Math.Sqrt(nx * nx + ny * ny + nz * nz);
			if (norm < 1e-9) {
				nx = norm = 1;
				ny = nz = 0;
			}
		}
		if (r1 - r2 * Math.Cos(sweep) > 1e-9 * r1) {
			setPlane(nx / norm, ny / norm, nz / norm);
			argPeriapsis = angleInPlane(pos1);
			double e = (r2 - r1) / (r1 - r2 * Math.Cos(sweep));
			setConic(r1 * (1 + e), e, 0, sweep);
		} else {
			setPlane(-nx / norm, -ny / norm, -nz / norm);
			argPeriapsis = angleInPlane(pos2);
			double e = (r1 - r2) / (r2 - r1 * Math.Cos(sweep));
			setConic(r2 * (1 + e), e, sweep, 0);
		}
	}

	/// <summary>
	/// A transfer from radius r1 to r2 around parent in the plane given, starting in the direction of
	/// argPeriapsis: half an ellipse with its apsides at r1 and r2 (phaseEnd = pi, or -pi when
	/// retrograde), so the next leg starts opposite the start. It sweeps equal areas in equal times
	/// over the dates, which already hold the speed factor.
	/// </summary>
	public void createTrajectory(SpaceObject parent, SpaceObject origin, SpaceObject destination, DateTime start, DateTime end, double r1, double r2, double inclination, double argPeriapsis, double longAscendingNode, double speedFactor, bool retrograde) {
		setLeg(parent, destination, start, end);
		setPlane(inclination, longAscendingNode);
		this.argPeriapsis = argPeriapsis;
		setConic(2 * r1 * r2 / (r1 + r2), (r2 - r1) / (r1 + r2), 0, retrograde ? -Math.PI : Math.PI);
		startPosition = position(0);
	}

	/// <summary>
	/// A closed Kepler orbit that starts at its periapsis and takes periodSeconds per turn; it has
	/// no end (endDate is DateTime.MaxValue, as the fast-forward control and the target info expect
	/// of a stable orbit). a and e also go to the ship's SpaceObject.
	/// </summary>
	public void createStableTrajectory(SpaceObject ship, SpaceObject parent, double a, double e, double incl, double argPeriapsis, double longAscendingNode, DateTime start, double periodSeconds, bool retrograde) {
		periodTicks = periodSeconds * 1e7;
		setLeg(parent, parent, start, DateTime.MaxValue);
		setPlane(incl, longAscendingNode);
		this.argPeriapsis = argPeriapsis;
		setConic(a * (1 - e * e), e, 0, retrograde ? -2 * Math.PI : 2 * Math.PI);
		startPosition = position(0);
		ship.semimajorAxis = a;
		ship.eccentricity = e;
	}

	/// <summary>
	/// Descent without atmosphere from r1 down to r2: the same half ellipse as the transfer, ending
	/// at rest on the ground.
	/// </summary>
	public void createLandingTrajectory(SpaceObject parent, SpaceObject origin, SpaceObject destination, DateTime start, DateTime end, double r1, double r2, double incl, double argPeriapsis, double longAscendingNode, bool retrograde) {
		createTrajectory(parent, origin, destination, start, end, r1, r2, incl, argPeriapsis, longAscendingNode, 1.0, retrograde);
		motion = TrajectoryType.landingTrajectory;
	}

	/// <summary>
	/// A straight leg from origin + startOffset to destination + endOffset. The ship accelerates at
	/// accel from v0 to vmax, coasts and brakes the same way, as in the design: Newtonian below c/10,
	/// relativistic (constant proper acceleration) above, and the warp ramp v = e^t when vmax is not
	/// below c. The coast fills the dates: endDate - startDate = 2 T_acc + T_vmax. The ship is placed
	/// from the origin for the first half and from the destination after that (when it is not drawn
	/// as linear, from the start of the braking as Spaceship expects).
	/// </summary>
	public void createInterstellarTrajectory(Vector3 startOffset, SpaceObject origin, Vector3 endOffset, SpaceObject destination, DateTime start, DateTime end, double v0, double vmax, float accel, bool linear) {
		setLeg(origin, destination, start, end);
		straightLeg = true;
		this.linear = linear;
		this.startOffset = startOffset;
		this.endOffset = endOffset;
		startPosition = startOffset;
		currentPosition = startOffset;
		acceleration = accel;
		initialSpeed = v0;
		cruiseSpeed = Vmax = vmax;
		double seconds = (end.Ticks - start.Ticks) * Constants.ticksToS;
		double accelerationTime;
		if (vmax >= Constants.c) {
			accelerationTime = Math.Log(vmax);
		} else if (vmax < 0.1 * Constants.c) {
			accelerationTime = (vmax - v0) / accel;
		} else {
			double gamma0 = 1 / Math.Sqrt(1 - v0 * v0 / Constants.c2);
			accelerationTime = (vmax / Math.Sqrt(1 - vmax * vmax / Constants.c2) - v0 * gamma0) / accel;
		}
		accelerationTime = Math.Min(Math.Max(accelerationTime, 0), seconds / 2);
		double speed;
		travel(accelerationTime, out accelerationDistance, out speed);
		if (accelerationTime * 2 == seconds) {
			Vmax = speed;
		}
		T_acc = accelerationTime * 1000;
		T_vmax = (seconds - 2 * accelerationTime) * 1000;
		totalDistance = 2 * accelerationDistance + Vmax * (seconds - 2 * accelerationTime);
		stopAccelerationV1 = start.AddTicks((long)(accelerationTime * 1e7));
		startAccelerationV2 = end.AddTicks(-(long)(accelerationTime * 1e7));
		Vector3 line = destination.transform.localPosition + endOffset - origin.transform.localPosition - startOffset;
		direction = line.normalized;
		initLinearTrajectory(startOffset, startOffset + line, origin, Color.white);
	}

	/// <summary>
	/// Distance from planet to its L1 point towards moon, with the moon at that true anomaly: where
	/// both pulls and the centrifugal term of their common turn cancel (found by bisection).
	/// </summary>
	public static double calculateL1(SpaceObject planet, SpaceObject moon, double trueAnomaly) {
		double d = moon.calculateDistanceFromFocus(trueAnomaly);
		double m1 = planet.mass;
		double m2 = moon.mass;
		double low = 0;
		double high = d;
		for (int i = 0; i < 100; i++) {
			double x = 0.5 * (low + high);
			if (m1 / (x * x) - m2 / ((d - x) * (d - x)) - (m1 + m2) * x / (d * d * d) + m2 / (d * d) > 0) {
				low = x;
			} else {
				high = x;
			}
		}
		return 0.5 * (low + high);
	}

	/// <summary>
	/// Places the ship at that date (clamped to the leg's dates): currentPosition, direction, speeds
	/// and R, and moves the drawn marker.
	/// </summary>
	public void update(long ticks) {
		ticks = Math.Max(startDate.Ticks, Math.Min(endDate.Ticks, ticks));
		if (straightLeg) {
			updateStraightLeg(ticks);
			return;
		}
		double nu = anomaly(ticks);
		double x, y, z;
		point(nu, out x, out y, out z);
		currentPosition = new Vector3((float)x, (float)y, (float)z);
		R = Math.Sqrt(x * x + y * y + z * z);

		// Velocity from a step of 1e-5 of the leg (backwards at its end)
		double step = Math.Max(1.0, (periodTicks > 0 ? periodTicks : endDate.Ticks - startDate.Ticks) * 1e-5);
		if (periodTicks == 0 && ticks + step > endDate.Ticks) {
			step = -step;
		}
		double x2, y2, z2;
		point(anomaly(ticks + step), out x2, out y2, out z2);
		double vx = (x2 - x) * 1e7 / step;
		double vy = (y2 - y) * 1e7 / step;
		double vz = (z2 - z) * 1e7 / step;
		double speed = Math.Sqrt(vx * vx + vy * vy + vz * vz);
		radialSpeed = R > 0 ? (vx * x + vy * y + vz * z) / R : 0;
		tangentialSpeed = Math.Sqrt(Math.Max(0, speed * speed - radialSpeed * radialSpeed));
		if (speed > 0) {
			direction = new Vector3((float)(vx / speed), (float)(vy / speed), (float)(vz / speed));
		}

		update(nu, currentPosition);
	}

	public bool isLinearTrajectory() {
		return linear;
	}

	/// <summary>
	/// Radial speed in m/s; on a straight leg the speed along it.
	/// </summary>
	public double getVr() {
		return radialSpeed;
	}

	/// <summary>
	/// Speed across the radius in m/s.
	/// </summary>
	public double getVt() {
		return tangentialSpeed;
	}

	/// <summary>
	/// Unit vector of the motion.
	/// </summary>
	public new Vector3 getDirectionVector() {
		return direction;
	}

	/// <summary>
	/// Semimajor axis of the arc in metres (negative for a hyperbola, 0 for a straight leg).
	/// </summary>
	public double getSemimajorAxis() {
		return semimajorAxis;
	}

	public float getDistanceFromParent() {
		return currentPosition.magnitude;
	}

	private void setLeg(SpaceObject parent, SpaceObject destination, DateTime start, DateTime end) {
		parentObject = parent;
		destinationParentObject = destination;
		destinationName = destination.name;
		startDate = stopAccelerationV1 = start;
		endDate = startAccelerationV2 = end;
	}

	private void setPlane(double inclination, double longAscendingNode) {
		this.inclination = inclination;
		this.longAscendingNode = longAscendingNode;
		cosInclination = Math.Cos(inclination);
		sinInclination = Math.Sin(inclination);
		cosAscendingNode = Math.Cos(longAscendingNode);
		sinAscendingNode = Math.Sin(longAscendingNode);
	}

	/// <summary>
	/// The plane whose prograde normal (node x 90 degrees ahead) is that unit vector; this normal is
	/// (-sinW sini, -cosi, cosW sini).
	/// </summary>
	private void setPlane(double nx, double ny, double nz) {
		double incl = Math.Acos(Math.Max(-1, Math.Min(1, -ny)));
		setPlane(incl, Math.Sin(incl) > 1e-12 ? Math.Atan2(-nx, nz) : 0);
	}

	// Angle of v in the plane, counted from the ascending node
	private double angleInPlane(Vector3 v) {
		double x = v.x * cosAscendingNode + v.z * sinAscendingNode;
		double y = -v.x * sinAscendingNode * cosInclination + v.y * sinInclination + v.z * cosAscendingNode * cosInclination;
		return Math.Atan2(y, x);
	}

	/// <summary>
	/// Sets the conic and its phases, tabulates its swept area and hands it to the drawing half.
	/// </summary>
	private void setConic(double p, double e, double startPhase, double endPhase) {
		semiLatusRectum = p;
		eccentricity = e;
		semimajorAxis = p / (1 - e * e);
		phaseIni = startPhase;
		phaseEnd = endPhase;
		retrograde = endPhase < startPhase;
		sweptArea = new double[AREA_STEPS + 1];
		double step = (endPhase - startPhase) / AREA_STEPS;
		double last = radius(startPhase);
		for (int i = 1; i <= AREA_STEPS; i++) {
			double r = radius(startPhase + i * step);
			// dA = r^2 dnu / 2 (trapezoids; the scale does not matter)
			sweptArea[i] = sweptArea[i - 1] + last * last + r * r;
			last = r;
		}
		init(parentObject, Color.white, phaseIni, phaseEnd, semimajorAxis, eccentricity, argPeriapsis, longAscendingNode, inclination);
	}

	private double radius(double nu) {
		return semiLatusRectum / (1 + eccentricity * Math.Cos(nu));
	}

	/// <summary>
	/// True anomaly at that date: equal areas in equal times (over the dates, or per period on a
	/// closed orbit), from rest for a lift-off, to rest for a landing.
	/// </summary>
	private double anomaly(double ticks) {
		double f;
		if (periodTicks > 0) {
			f = ((ticks - startDate.Ticks) % periodTicks) / periodTicks;
		} else if (endDate.Ticks > startDate.Ticks) {
			f = Math.Max(0, Math.Min(1, (ticks - startDate.Ticks) / (endDate.Ticks - startDate.Ticks)));
		} else {
			f = 1;
		}
		if (motion == TrajectoryType.liftOffTrajectory) {
			return phaseIni + (phaseEnd - phaseIni) * f * f;
		} else if (motion == TrajectoryType.landingTrajectory) {
			return phaseIni + (phaseEnd - phaseIni) * f * (2 - f);
		}
		double area = f * sweptArea[AREA_STEPS];
		int low = 0;
		int high = AREA_STEPS;
		while (high - low > 1) {
			int middle = (low + high) / 2;
			if (sweptArea[middle] <= area) {
				low = middle;
			} else {
				high = middle;
			}
		}
		// Within the step r^2 runs linearly from q0 to q1, so the area there is 2 q0 x + (q1 - q0) x^2
		double step = (phaseEnd - phaseIni) / AREA_STEPS;
		double q0 = radius(phaseIni + low * step);
		double q1 = radius(phaseIni + high * step);
		q0 *= q0;
		q1 *= q1;
		area -= sweptArea[low];
		return phaseIni + (low + area / (q0 + Math.Sqrt(q0 * q0 + (q1 - q0) * area))) * step;
	}

	// Offset from the parent at that true anomaly, as SpaceObject.calculatePosition
	private void point(double nu, out double x, out double y, out double z) {
		double r = radius(nu);
		double cosValue = Math.Cos(nu + argPeriapsis);
		double sinValue = Math.Sin(nu + argPeriapsis);
		x = r * (cosAscendingNode * cosValue - sinAscendingNode * sinValue * cosInclination);
		y = r * sinInclination * sinValue;
		z = r * (sinAscendingNode * cosValue + cosAscendingNode * sinValue * cosInclination);
	}

	private Vector3 position(double nu) {
		double x, y, z;
		point(nu, out x, out y, out z);
		return new Vector3((float)x, (float)y, (float)z);
	}

	/// <summary>
	/// Distance covered and speed after that many seconds of acceleration.
	/// </summary>
	private void travel(double seconds, out double distance, out double speed) {
		if (cruiseSpeed >= Constants.c) {
			speed = Math.Exp(seconds);
			distance = speed - 1;
		} else if (cruiseSpeed < 0.1 * Constants.c) {
			speed = initialSpeed + acceleration * seconds;
			distance = initialSpeed * seconds + 0.5 * acceleration * seconds * seconds;
		} else {
			// Proper acceleration: gamma*v grows as accel*t
			double gamma0 = 1 / Math.Sqrt(1 - initialSpeed * initialSpeed / Constants.c2);
			double celerity = initialSpeed * gamma0 + acceleration * seconds;
			double gamma = Math.Sqrt(1 + celerity * celerity / Constants.c2);
			speed = celerity / gamma;
			distance = Constants.c2 / acceleration * (gamma - gamma0);
		}
	}

	private void updateStraightLeg(long ticks) {
		double seconds = (ticks - startDate.Ticks) * Constants.ticksToS;
		double total = (endDate.Ticks - startDate.Ticks) * Constants.ticksToS;
		double accelerationTime = T_acc / 1000;
		double distance;
		double speed;
		if (seconds < accelerationTime) {
			travel(seconds, out distance, out speed);
		} else if (seconds <= total - accelerationTime) {
			distance = accelerationDistance + Vmax * (seconds - accelerationTime);
			speed = Vmax;
		} else {
			travel(total - seconds, out distance, out speed);
			distance = totalDistance - distance;
		}
		Vector3 line = destinationParentObject.transform.localPosition + endOffset - parentObject.transform.localPosition - startOffset;
		double fraction = totalDistance > 0 ? distance / totalDistance : 1;
		radialSpeed = totalDistance > 0 ? speed * line.magnitude / totalDistance : 0;
		tangentialSpeed = 0;
		direction = line.normalized;
		SpaceObject parent = destinationParentObject;
		long switchTicks = startDate.Ticks + (endDate.Ticks - startDate.Ticks) / 2;
		if (!linear) {
			switchTicks = startAccelerationV2.Ticks;
		}
		if (ticks < switchTicks) {
			parent = parentObject;
			currentPosition = startOffset + line * (float)fraction;
		} else {
			currentPosition = endOffset - line * (float)(1 - fraction);
		}
		R = currentPosition.magnitude;
		Vector3 parentOffset = parent.transform.localPosition - parentObject.transform.localPosition;
		updateLinearTrajectory(parent, startOffset - parentOffset, currentPosition, startOffset + line - parentOffset);
	}
}
