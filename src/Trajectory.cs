/*
 * Builds and updates a Vectrosity 3D line that draws an orbit arc or a straight path relative to a
 * parent object's transform. The orbital init methods sample the conic r = a(1−e²)/(1+e·cos ν) at
 * evenly spaced anomalies, rotate each point by periapsis, inclination and ascending node, and
 * store them in points3D. Slot 0 repeats the start angle, so slot k (k ≥ 1) holds angle start +
 * (k−1)·step. update locates the current anomaly's segment and writes the body's live position
 * into that line point, restoring the displaced point on the next call. It also records a blended
 * direction and brightens a fading tail behind the body. initLinearTrajectory instead uses three
 * points: start, moving current, and end.
 */
using System;
using UnityEngine;
using Vectrosity;

public class Trajectory {
	private double[] angleValues;
	private Vector3[] points3D;
	/// <summary>
	/// The original line point that update displaced with the live position, kept so it can be put
	/// back.
	/// </summary>
	private Vector3 tempPoint3D;
	private Vector3 directionVector;
	private Color baseColor;
	private VectorLine line;
	/// <summary>
	/// angleStart and angleEnd bound the drawn anomaly range; the end may be below the start, which
	/// reverses the direction of the arc.
	/// </summary>
	private double angleStart;
	private GameObject parentGameObject;
	private double cosAscendingNode;
	private double sinAscendingNode;
	private double cosInclination;
	private double sinInclination;
	private double semimajorAxis;
	private double eccentricity;
	private double argPeriapsis;
	private double longAscendingNode;
	private double inclination;
	private double angleStep = Math.PI / 60;
	/// <summary>
	/// -1 means no point has been displaced yet, so the first update restores nothing.
	/// </summary>
	private int tempAngleIndex = -1;
	private int NUMBER_ANGLES = 120;
	private int LENGTH_TAIL = 30;
	/// <summary>
	/// Per-step dimming factor for the tail; the deprecated init recomputes it, while the other
	/// inits keep 0.95.
	/// </summary>
	private float colorGradient = 0.95f;
	private float colorAttenuation = 0.5f;
	private double angleEnd = 2 * Math.PI;
	/// <summary>
	/// Controls whether update wraps the anomaly into 0..2π and lets the tail wrap past the start
	/// of the array.
	/// </summary>
	private bool fullCircle = true;
	
	//Valid only for closed orbits (semimajorAxis > 0)
	[Obsolete("init is deprecated, please use the alternative init")]
	public void init(SpaceObject spaceObject, Color lineColor) {
		// A detail level not matched here leaves NUMBER_ANGLES at its previous value.
		switch (Globals.config_trajectory) {
		case ConfigDetail.Low:
			NUMBER_ANGLES = 90;
			break;
		case ConfigDetail.Medium:
			NUMBER_ANGLES = 120;
			break;
		case ConfigDetail.High:
			NUMBER_ANGLES = 180;
			break;
		}

		fullCircle = true;
		baseColor = lineColor;
		// For example, a = 1 and e = 0.5 give a semi-latus rectum of 0.75.
		double orbitSemiLatium = spaceObject.semimajorAxis * (1 - spaceObject.eccentricity * spaceObject.eccentricity); //This is the orbit semi-latus rectum. If <= 0, then the orbit is open (parabolic or hyperbolic)
		angleStart = 0;
		angleEnd = 2 * Math.PI;
		// Only a positive semimajor axis builds points and a line; otherwise line stays null.
		if (spaceObject.semimajorAxis > 0) {
			points3D = new Vector3[NUMBER_ANGLES + 2];
			angleValues = new double[NUMBER_ANGLES + 2];

			// The tail covers a quarter of the orbit. With 120 angles it spans 30 points, each
			// dimmer by 0.5^(1/30) ≈ 0.977, so its last point is at half brightness.
			LENGTH_TAIL = NUMBER_ANGLES / 4;
			colorGradient = Mathf.Pow(colorAttenuation, 1f / LENGTH_TAIL);

			for (int i = 0; i < NUMBER_ANGLES + 2; i++) {
				double trueAnomaly;
				double magnitude;
				double cosval;
				double sinval;
				if (i == 0) {
					trueAnomaly = 0;
				} else {
					trueAnomaly = ((i - 1) * 2 * Math.PI / NUMBER_ANGLES);
				}
				angleValues[i] = trueAnomaly;
				// At anomaly 0 with a = 1 and e = 0.5 this gives 0.75/1.5 = 0.5, the periapsis
				// distance.
				magnitude = orbitSemiLatium / (1 + spaceObject.eccentricity * Math.Cos(trueAnomaly));
				cosval = Math.Cos(trueAnomaly + spaceObject.argPeriapsis);
				sinval = Math.Sin(trueAnomaly + spaceObject.argPeriapsis);
				points3D[i].x = (float)(magnitude * (spaceObject.cosAscendingNode * cosval - spaceObject.sinAscendingNode * sinval * spaceObject.cosInclination));
				// y is the height out of the reference plane: r·sin(i)·sin(ν+ω).
				points3D[i].y = (float)(magnitude * (spaceObject.sinInclination * sinval));
				points3D[i].z = (float)(magnitude * (spaceObject.sinAscendingNode * cosval + spaceObject.cosAscendingNode * sinval * spaceObject.cosInclination));
			}
			points3D [NUMBER_ANGLES + 1] = points3D [0]; //It should not be a big deal
			// The whole line starts at half brightness; update later paints the tail at full
			// color.
			line = Vectrosity.VectorLine.SetLine3D(baseColor * 0.5f, points3D);
			line.lineType = LineType.Continuous;
			line.joins = Joins.None;
			line.SetWidth (2f);

			line.name = spaceObject.name + "'s Trajectory";
			parentGameObject = spaceObject.parentSpaceObject.gameObject;
			// Points are in the parent's local space, so the orbit moves with the parent.
			line.drawTransform = parentGameObject.transform;
			line.layer = parentGameObject.layer;
		}
		// With the full circle this is 2π/N, the spacing that update's interpolation assumes.
		angleStep = (angleEnd - angleStart) / NUMBER_ANGLES;
	}

	public void initLinearTrajectory(Vector3 startPosition, Vector3 endPosition, SpaceObject parentObject, Color lineColor) {
			fullCircle = false;
			baseColor = lineColor;
			LENGTH_TAIL = 1;
			// Slot 1 is the moving position; it starts at the start point, so the traveled segment
			// begins with zero length.
			points3D = new Vector3[3];
			points3D [0] = startPosition;
			points3D [1] = startPosition;
			points3D [2] = endPosition;
			directionVector = endPosition - startPosition;
			line = Vectrosity.VectorLine.SetLine3D (baseColor * 0.5f, points3D);
		    // Segment 0 (start to current) gets the full color and segment 1 (current to end)
		    // stays at half, which marks the traveled part.
		    line.SetColor (baseColor, 0);
			line.lineType = LineType.Continuous;
			line.joins = Joins.None;
			line.SetWidth (2f);

			line.name = "Linear Trajectory";
			parentGameObject = parentObject.gameObject;
			line.drawTransform = parentGameObject.transform;
			line.layer = parentGameObject.layer;
	}

	public void updateLinearTrajectory(Vector3 currentPosition) {
		points3D [1] = currentPosition;
		// Both the cached array and the line's own points must change, because
		// getLinearTrajectoryPosition reads the cache and drawing reads the line.
		line.points3 [1] = currentPosition;
	}

	public void updateLinearTrajectory(SpaceObject parentObject, Vector3 startPosition, Vector3 currentPosition, Vector3 endPosition) {
		parentGameObject = parentObject.gameObject;
		line.drawTransform = parentObject.transform;
		points3D [0] = startPosition;
		line.points3 [0] = startPosition;
		points3D [1] = currentPosition;
		line.points3 [1] = currentPosition;
		points3D [2] = endPosition;
		line.points3 [2] = endPosition;
	}

	public Vector3 getLinearTrajectoryPosition() {
		return points3D [1];
	}

	public GameObject getParentGameObject() {
		return parentGameObject;
	}
			

	//It's completely related with its parent object, not the SpaceObject one
	public void init(SpaceObject parentObject, Color lineColor, double startingAngle, double endAngle, double semimajorAxis, double eccentricity, double argPeriapsis, double longAscendingNode, double inclination) {
		// These settings sample more densely than the deprecated init: 120, 180 or 240 points.
		ConfigDetail configTrajectory = Globals.config_trajectory;
		switch (configTrajectory) {
		case ConfigDetail.Low:
			NUMBER_ANGLES = 120;
			break;
		case ConfigDetail.Medium:
			NUMBER_ANGLES = 180;
			break;
		case ConfigDetail.High:
			NUMBER_ANGLES = 240;
			break;
		}
			
		baseColor = lineColor;
		fullCircle = false;
		// The tail is a sixth of the points, for example 30 of 180; colorGradient is not
		// recomputed here and stays at its current value.
		LENGTH_TAIL = (int)(NUMBER_ANGLES / 6d);

		angleValues = new double[NUMBER_ANGLES + 2];
		points3D = new Vector3[NUMBER_ANGLES + 2];
		angleStart = startingAngle;
		angleEnd = endAngle;

		cosAscendingNode = Math.Cos(longAscendingNode);
		sinAscendingNode = Math.Sin(longAscendingNode);
		cosInclination = Math.Cos(inclination);
		sinInclination = Math.Sin(inclination);
		this.semimajorAxis = semimajorAxis;
		this.eccentricity = eccentricity;
		this.argPeriapsis = argPeriapsis;
		this.longAscendingNode = longAscendingNode;
		this.inclination = inclination;

		for (int i = 0; i < NUMBER_ANGLES + 2; i++) {
			double trueAnomaly;
			double magnitude;
			if (i == 0) {
				trueAnomaly = startingAngle;
			} else {
				// Anomalies are spaced linearly from the start to the end angle; an end below the
				// start gives decreasing angles.
				trueAnomaly = startingAngle + (endAngle - startingAngle) * (i - 1) / NUMBER_ANGLES;
			}

			magnitude = semimajorAxis * (1 - eccentricity * eccentricity) / (1 + eccentricity * Math.Cos(trueAnomaly));
			angleValues[i] = trueAnomaly;
			// The stored anomaly excludes ω; only the position uses the anomaly shifted by ω.
			trueAnomaly += argPeriapsis;

			points3D[i].x =  (float) (magnitude * (cosAscendingNode * Math.Cos(trueAnomaly) - sinAscendingNode * Math.Sin(trueAnomaly) * cosInclination));
			points3D[i].y =  (float) (magnitude * (sinInclination * Math.Sin(trueAnomaly)));
			points3D[i].z =  (float) (magnitude * (sinAscendingNode * Math.Cos(trueAnomaly) + cosAscendingNode * Math.Sin(trueAnomaly) * cosInclination));

			
		}
		line = Vectrosity.VectorLine.SetLine3D (baseColor * 0.5f, points3D);
		line.lineType = LineType.Continuous;
		line.joins = Joins.None;
		line.SetWidth (2f);

		line.name = "Linear Trajectory";
		parentGameObject = parentObject.gameObject;
		line.drawTransform = parentObject.transform;
		line.layer = parentGameObject.layer;
		// The step is negative when endAngle < startingAngle, which update's else branch relies
		// on.
		angleStep = (angleEnd - angleStart) / NUMBER_ANGLES;

	}
		

	public void update(double trueAnomaly, Vector3 currentPosition) {
		if (tempAngleIndex >= 0) {
			// Puts back the point that the previous call overwrote with the live position.
			line.points3[tempAngleIndex] = tempPoint3D;
		}
		if (angleEnd >= angleStart) {
			// Only full-circle orbits wrap the anomaly; partial arcs are clamped instead.
			if (fullCircle && trueAnomaly < 0) {
				trueAnomaly += 2 * Math.PI;
			} else if (fullCircle && trueAnomaly > 2 * Math.PI) {
				trueAnomaly -= 2 * Math.PI;
			}

			if (trueAnomaly < angleStart) {
				trueAnomaly = angleStart;
			} else if (trueAnomaly > angleEnd) {
				trueAnomaly = angleEnd;
			}
			// The index counts the steps from angleStart, at most NUMBER_ANGLES so that index + 1 is
			// read at the end; for example 120 angles over 0..2*pi with an anomaly of pi gives index 61.
			long tempAngleIndexLong = Math.Min(NUMBER_ANGLES, 1 + (long) ((trueAnomaly - angleStart) * NUMBER_ANGLES / (angleEnd - angleStart)));
			// The fraction of the way through the segment. In the example above, slot 61 starts at
			// 60·π/60 = π, so an anomaly of π gives 0.
			float lerpParameter = (float)((trueAnomaly - (angleStart + (tempAngleIndexLong - 1)* angleStep)) / angleStep);
			// Blends the outgoing chord (index to index+1) with the incoming one (index−1 to
			// index) by the fraction. Capping the index at NUMBER_ANGLES keeps index+1 within the
			// NUMBER_ANGLES+2 slots.
			directionVector = lerpParameter * (points3D[tempAngleIndexLong + 1] - points3D[tempAngleIndexLong]) + (1f - lerpParameter) * (points3D[tempAngleIndexLong] - points3D[tempAngleIndexLong - 1]);
			tempAngleIndex = (int)tempAngleIndexLong;
		} else {
			if (trueAnomaly > angleStart) {
				// For a reversed range the anomaly is clamped between the end (low) and the start
				// (high).
				trueAnomaly = angleStart;
			} else if (trueAnomaly < angleEnd) {
				trueAnomaly = angleEnd;
			}

			// Dividing by the negative step gives a positive count. For example, start π, end 0,
			// 120 angles and anomaly π/2 give (π/2−π)/(−π/120) = 60, so the index is 61.
			long tempAngleIndexLong = Math.Min(NUMBER_ANGLES, 1 + (long) ((trueAnomaly - angleStart) / angleStep));
			float lerpParameter = (float) ((trueAnomaly - (angleStart + (tempAngleIndexLong - 1)* angleStep)) / angleStep);
			
			directionVector = lerpParameter * (points3D[tempAngleIndexLong + 1] - points3D[tempAngleIndexLong]) + (1f - lerpParameter) * (points3D[tempAngleIndexLong] - points3D[tempAngleIndexLong - 1]);
			tempAngleIndex = (int)tempAngleIndexLong;
		}
		// The line point is saved, then replaced so the drawn line passes exactly through the
		// body.
		tempPoint3D = line.points3[tempAngleIndex];
		line.points3[tempAngleIndex] = currentPosition;

		//colors
		Color fadeColor = this.baseColor;
		int fadeIndex = this.tempAngleIndex - 1;

		// All segments are reset to half brightness, then the tail is repainted, starting with the
		// segment just behind the current one.
		line.SetColor(baseColor * 0.5f);
		// A partial arc's tail stops at the start of the array; a full circle keeps going.
		for (int i = 0; i < LENGTH_TAIL && (fullCircle || fadeIndex >= 0); i++) { 
			if (fadeIndex < 0) {
				// The tail of a full orbit wraps round to the end of the array, past anomaly 0.
				fadeIndex = NUMBER_ANGLES + fadeIndex;
			}

			line.SetColor(fadeColor, fadeIndex);

			// Each step back dims the color by colorGradient.
			fadeColor = fadeColor * colorGradient;
			fadeIndex--;
		} //i
	}

	public void draw() {
		// Changes to points and colors appear only after the line is redrawn.
		line.Draw3D ();
	}

	public void disable() {
		line.active = false;
	}

	public void enable() {
		line.active = true;
	}


	public Vector3 getDirectionVector() {
		// Returns the direction recorded by the last update call.
		return this.directionVector;
	}

	public Vector3 getDirectionVector(double trueAnomaly) {
		double magnitude;
		double cosDerivative;
		double sinDerivative;
		trueAnomaly += argPeriapsis;
		// Subtracting ω again gives the raw anomaly, so the radius matches the sampled point.
		magnitude = semimajorAxis * (1 - eccentricity * eccentricity) / (1 + eccentricity * Math.Cos(trueAnomaly - argPeriapsis));
		
		// Differentiates only the angular terms with the radius held fixed, so the result lies in
		// the orbital plane, perpendicular to the radius, with length r.
		cosDerivative = -Math.Sin(trueAnomaly);
		sinDerivative = Math.Cos(trueAnomaly);
		directionVector.x = (float)(magnitude * (cosAscendingNode * cosDerivative - sinAscendingNode * sinDerivative * cosInclination));
		directionVector.y = (float)(magnitude * (sinInclination * sinDerivative));
		directionVector.z = (float)(magnitude * (sinAscendingNode * cosDerivative + cosAscendingNode * sinDerivative * cosInclination));
		return directionVector;
	}
}
