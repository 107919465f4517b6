using System;
using UnityEngine;
using Vectrosity;

/// <summary>
/// Draws an orbit as a closed Vectrosity line of NUMBER_ANGLES segments, drawn relative to the
/// parent object's transform.
/// </summary>
public class BasicTrajectory
{
	Vector3[] points3D;
	Vector3 tempPoint3D = Vector3.zero;
	Vector3 directionVector;
	int NUMBER_ANGLES = 120; // Number of segments
	double angleStep = 2 * Math.PI / 120; // The difference in true anomaly between two consecutive positions
	int LENGTH_TAIL = 30; // the size in segments of the tail
	float colorGradient = 0.95f;
	int tempAngleIndex = -1;
	Color baseColor;
	VectorLine line;

	GameObject parentGameObject;

	double[] sinA;
	double[] cosA;

	public void init(SpaceObject spaceObject, Color lineColor)
	{
		baseColor = lineColor;
        ConfigDetail detail = Globals.config_trajectory;
        switch (detail)
        {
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
        // The tail is one sixth of the orbit: 20, 30 or 40 segments.
        LENGTH_TAIL = (int)(NUMBER_ANGLES / 6d); // the size in segments of the tail
        angleStep = 2 * Math.PI / NUMBER_ANGLES; // The difference in true anomaly between two consecutive positions: 3, 2, 1.5 degrees, respectively
        
        // One extra point repeats the first so the loop closes.
        points3D = new Vector3[NUMBER_ANGLES + 1];
		tempPoint3D = Vector3.zero;
		for (int angleIndex = 0; angleIndex < NUMBER_ANGLES + 1; angleIndex++)
		{
			points3D[angleIndex] = Vector3.zero;
		}

		line = VectorLine.SetLine3D(baseColor * 0.5f, points3D);
		line.lineType = LineType.Continuous;
		line.joins = Joins.None;
		line.SetWidth(2f);
		line.name = spaceObject.name + "'s Trajectory";

		// preload sin and cos
		sinA = new double[NUMBER_ANGLES];
		cosA = new double[NUMBER_ANGLES];
		// Sines and cosines are cached once; recalculate reuses them on every call.
		for (int i = 0; i < NUMBER_ANGLES; i++)
		{
			double angle = i * (2d * Math.PI) / NUMBER_ANGLES;
			sinA[i] = Math.Sin(angle);
			cosA[i] = Math.Cos(angle);
		}

		recalculate(spaceObject);
	}

	public void recalculate(SpaceObject spaceObject)
	{
		// Orbits near or above parabolic are skipped since the conic formula diverges as the
		// denominator approaches zero.
		if (Mathf.Abs((float)spaceObject.eccentricity) < 0.99f)
		{ // Planets, hyperbolic trajectories of spaceships are not rendered

			double sinArgPeriapsis = Math.Sin(spaceObject.argPeriapsis);
			double cosArgPeriapsis = Math.Cos(spaceObject.argPeriapsis);

			// Calculate the trajectory:
			for (int i = 0; i < NUMBER_ANGLES; i++)
			{
				// Conic radius r = a(1 - e^2) / (1 + e cos v); e.g. a = 1, e = 0.5, v = 0 gives
				// 0.5.
				double r = spaceObject.semimajorAxis * (1 - spaceObject.eccentricity * spaceObject.eccentricity) / (1 + spaceObject.eccentricity * cosA[i]); // radial coordinate
				// Rotates the anomaly by the argument of periapsis using angle-sum identities.
				double sinArgLatitude = sinA[i] * cosArgPeriapsis + sinArgPeriapsis * cosA[i];
				double cosArgLatitude = cosA[i] * cosArgPeriapsis - sinA[i] * sinArgPeriapsis;
				// Convert to heliocentric ecliptic frame:
				points3D[i].x = (float)(r * (spaceObject.cosAscendingNode * cosArgLatitude - spaceObject.sinAscendingNode * sinArgLatitude * spaceObject.cosInclination));
				points3D[i].y = (float)(r * (spaceObject.sinInclination * sinArgLatitude));
				points3D[i].z = (float)(r * (spaceObject.sinAscendingNode * cosArgLatitude + spaceObject.cosAscendingNode * sinArgLatitude * spaceObject.cosInclination));
				line.points3[i] = points3D[i];
			}
			// Closing the loop
			points3D[NUMBER_ANGLES] = points3D[0];
			line.points3[NUMBER_ANGLES] = points3D[0];

			// Orbital reference:
			parentGameObject = spaceObject.parentSpaceObject.gameObject;
			line.drawTransform = parentGameObject.transform;
		}
	}

	public void recalculate(Spaceship spaceship)
	{
		SpaceObject spaceObject = spaceship.spaceshipObject;

		if (Math.Abs(spaceObject.eccentricity) < Constants.MaxEccentricity)
		{
			// Index of the segment holding the ship's current true anomaly; that point is replaced
			// with the ship's actual position.
			int trueAnomalyTrail = (int)(spaceObject.trueAnomaly * NUMBER_ANGLES / (2d * Math.PI));


			double sinArgPeriapsis = Math.Sin(spaceObject.argPeriapsis);
			double cosArgPeriapsis = Math.Cos(spaceObject.argPeriapsis);

			for (int i = 0; i < NUMBER_ANGLES; i++)
			{
				if (i != trueAnomalyTrail || i == 0)
				{
					double r = spaceObject.semimajorAxis * (1 - spaceObject.eccentricity * spaceObject.eccentricity) / (1 + spaceObject.eccentricity * cosA[i]);
					double sinArgLatitude = sinA[i] * cosArgPeriapsis + sinArgPeriapsis * cosA[i];
					double cosArgLatitude = cosA[i] * cosArgPeriapsis - sinA[i] * sinArgPeriapsis;
					// Convert to heliocentric ecliptic frame:
					points3D[i].x = (float)(r * (spaceObject.cosAscendingNode * cosArgLatitude - spaceObject.sinAscendingNode * sinArgLatitude * spaceObject.cosInclination));
					points3D[i].y = (float)(r * (spaceObject.sinInclination * sinArgLatitude));
					points3D[i].z = (float)(r * (spaceObject.sinAscendingNode * cosArgLatitude + spaceObject.cosAscendingNode * sinArgLatitude * spaceObject.cosInclination));
					line.points3[i] = points3D[i];
				}
			}
			// Closing the loop
			points3D[NUMBER_ANGLES] = points3D[0];
			line.points3[NUMBER_ANGLES] = points3D[0];

			// To make sure the line and the satellite's altitude are in synch, a reference point is calculated and the line drawn to the actual position:            
			if (trueAnomalyTrail >= 0 && trueAnomalyTrail < NUMBER_ANGLES + 1)
			{
				points3D[trueAnomalyTrail] = spaceship.positionFromParent;
				line.points3[trueAnomalyTrail] = spaceship.positionFromParent;
			}

			tempAngleIndex = -1;

			// Orbital reference:
			parentGameObject = spaceObject.parentSpaceObject.gameObject;
			line.drawTransform = parentGameObject.transform;
			line.SetColor(baseColor * 0.5f);
			line.active = true;

		}
		else
		{
			if (spaceObject.parentSpaceObject.objectType == spaceObjectType.STAR_SYSTEM)
			{
				// Inside a star system with a near-escape orbit, a straight line 50 light
				// years each way along the velocity is drawn instead.
				Vector3 velocity = new Vector3((float)spaceship.Vx, (float)spaceship.Vy, (float)spaceship.Vz);
				velocity.Normalize();
				points3D[0] = spaceship.positionFromParent - (velocity * 50 * Constants.ly);
				line.points3[0] = points3D[0];
				for (int i = 1; i < NUMBER_ANGLES; i++)
				{
					points3D[i] = spaceship.positionFromParent;
					line.points3[i] = points3D[i];
				}
				points3D[NUMBER_ANGLES] = spaceship.positionFromParent + velocity * 50 * Constants.ly;
				line.points3[NUMBER_ANGLES] = points3D[NUMBER_ANGLES];
				// Orbital reference:
				parentGameObject = spaceObject.parentSpaceObject.gameObject;
				line.drawTransform = parentGameObject.transform;
				line.active = true;
			}
			else
			{
				line.active = false;
			}
		}
	}
	/// <summary>
	/// Restores the point overwritten last call, then moves the point nearest the object onto its
	/// real position.
	/// </summary>
	public void update(double trueAnomaly, Vector3 currentPosition)
	{
		if (tempAngleIndex >= 0)
		{
			line.points3[tempAngleIndex] = tempPoint3D;
		}

		// Indexing needs trueAnomaly in [0, 2pi).
		if (trueAnomaly < 0f) // trueAnomaly is [-pi,pi], so we need to make it [0,2pi]
		{
			trueAnomaly = trueAnomaly + 2 * Math.PI;
		}
		long angleIndex;
		float radialVariation;
		
			// e.g. 120 angles and true anomaly pi gives index 60.
			angleIndex = (long)(trueAnomaly * NUMBER_ANGLES / (2d * Math.PI));
		radialVariation = (float)((trueAnomaly - angleIndex * angleStep) / angleStep);

		if (angleIndex > 0)
		{
			// Blends the adjacent segment directions to get the local direction of motion; at
			// index 0 the previous point wraps to the end.
			directionVector = radialVariation * (points3D[angleIndex + 1] - points3D[angleIndex]) + (1 - radialVariation) * (points3D[angleIndex] - points3D[angleIndex - 1]);
		}
		else
		{
			directionVector = radialVariation * (points3D[angleIndex + 1] - points3D[angleIndex]) + (1 - radialVariation) * (points3D[angleIndex] - points3D[NUMBER_ANGLES - 1]);
		}
		tempAngleIndex = (int)angleIndex;


		tempPoint3D = line.points3[tempAngleIndex];

		// Update the line to exact (smoothed) position of the object:
		line.points3[tempAngleIndex] = currentPosition;

		line.SetColor(baseColor * 0.5f);
	}


	public void draw()
	{
		line.Draw3D();
	}

	public void disable()
	{
		line.active = false;
	}

	public void enable()
	{
		line.active = true;
	}
}
