/*
 * Static helpers used across the simulation: a cyclic blink table, and text formatters for dates,
 * times, speeds, masses, distances and flight status. They also cover orbital mechanics (Kepler's
 * equation, Hill-sphere radii, Hohmann transfer times, launch-window search) and a
 * temperature-to-colour mapping. Most functions read only their arguments, Constants and Globals.
 * The blink helpers share a static table and counter, so initBlinkingValues must run before
 * getBlinkingValue, and updateBlinkingTime advances every blink phase at once.
 * calculateNextLaunchWindow writes its result into Globals using the sampling overload of
 * calculateLaunchWaitTime. In the launch code, waits are in milliseconds and angles in radians.
 */
using UnityEngine;
using System;

public class Utils {

	/// <summary>
	/// Length of the blink cycle; the table, the counter wrap and the index wrap all use it.
	/// </summary>
	private static readonly int totalBlinkingValues = 90;
	private static float[] blinkingValues;
	private static int blinkingTime = 0;

	public static void initBlinkingValues() {
		blinkingValues = new float[totalBlinkingValues];
		for (int i = 0; i < totalBlinkingValues; i++) {
			// One full sine period over the table, shifted so values run from 0 to 3. Index 0
			// gives 1.5, the peak of 3 falls near index 22 and the minimum of 0 near index 67.
			blinkingValues[i] = 1.5f*(1+Mathf.Sin(i*2*Mathf.PI/90));
		}
	}

	public static void updateBlinkingTime() {
		blinkingTime++;
		// Keeps the shared counter in 0..89; each call advances every caller's phase by one entry.
		blinkingTime %= totalBlinkingValues;
	}

	public static float getBlinkingValue (short blinkingIndex) {
		// Adding blinkingIndex offsets the phase per caller. C# % keeps the sign of a negative
		// dividend, so negatives are wrapped: time 5 with index −10 gives −5, which becomes 85.
		int index = (blinkingTime+blinkingIndex)%totalBlinkingValues;
		if (index < 0) {
			index += totalBlinkingValues;
		}
		return blinkingValues[index];
	}

	public static string dateToString(DateTime date) {
		// Converts to local time and prints day, abbreviated month, year and 24-hour time,
		// followed by the literal GMT and the local UTC offset.
		return DateTime.SpecifyKind (date.ToLocalTime (), DateTimeKind.Local).ToString("dd MMM yyyy HH:mm:ss \"GMT\"zzz");
	}

	public static string getSpaceshipStatus(Spaceship spaceship) {
		string text = null;
		switch (spaceship.flightPhase) {
			case FlightPhase.NotFlying:
				text = "Not Flying";
				break;
			case FlightPhase.LiftOff:
				// Each phase reads its name from the trajectory belonging to that phase, so that
				// trajectory must be set while the ship is in that phase.
				text = "Taking off from "+spaceship.liftOffTrajectory.destinationName;
				break;
			case FlightPhase.EnterOrbit:
				// An entering-orbit label is shown when origin and destination share solar system
				// and planet, and either one has a negative satellite index or both are the same
				// object. Otherwise the ship is leaving, and the label reports an escape orbit.
				if ((spaceship.originObject.solarSystemIndex == spaceship.destinationObject.solarSystemIndex) &&
					(spaceship.originObject.planetIndex == spaceship.destinationObject.planetIndex) &&
					((spaceship.originObject.satelliteIndex < 0) || (spaceship.destinationObject.satelliteIndex < 0) ||
					(spaceship.originObject == spaceship.destinationObject))) {
					text = "Entering "+spaceship.launchTrajectory.destinationName+" orbit";
				} else {
					text = spaceship.launchTrajectory.destinationName+" escape orbit";
				}
				break;
			case FlightPhase.Transit:
				if (spaceship.originObject == spaceship.destinationObject) {
					text = "In orbit around "+spaceship.transitTrajectory.destinationName;
				} else {
					text = "In transit to "+spaceship.transitTrajectory.destinationName;
				}
				break;
			case FlightPhase.Capture:
				text = spaceship.captureTrajectory.destinationName+" capture orbit";
				break;
			case FlightPhase.Landing:
				if (spaceship.mission == MissionType.Orbit) {
					text = "In orbit around "+spaceship.landingTrajectory.destinationName;
				} else {
					text = "Landing at "+spaceship.landingTrajectory.destinationName;
				}
				break;
			default:
				text = "Unknown";
				break;
		}
		return text;
	}

	public static double geostationaryAltitude(SpaceObject spaceObject) {
		// rotationPeriod is in days; ω = 2π/T with T in seconds.
		double angularSpeed = 2*Math.PI/(spaceObject.rotationPeriod*24.0*3600.0);
		// The synchronous orbit radius is the cube root of GM/ω². Subtracting the body's radius
		// turns it into an altitude above the surface.
		return (double)(float)Math.Pow(Constants.G*spaceObject.mass/(angularSpeed*angularSpeed),1.0/3.0) - spaceObject.radius;
	}

	public static double maxOrbitAltitude(SpaceObject spaceObject) {
		// Smaller of half the Hill sphere minus the radius and eight radii, then raised to at
		// least half a radius. For example, radius 1 and Hill radius 10 give min(4, 8) = 4.
		double max = Math.Min(spaceObject.hillSphereRadius*0.5 - spaceObject.radius, 8.0f*spaceObject.radius);
		max = Math.Max(max, spaceObject.radius*0.5);
		// Planets get two further caps, which may push the value below the half-radius floor: half
		// the first satellite's semimajor axis, and the geostationary altitude when
		// atmosphericPressure is non-negative.
		if (spaceObject.objectType == spaceObjectType.PLANET) {
			Planet planetObject = Universe.solarSystems[spaceObject.solarSystemIndex].getPlanet(spaceObject.planetIndex);
			if (planetObject.nsatellites > 0) {
				double limit = planetObject.satellites[0].satelliteObjectComponent.semimajorAxis/2.0f;
				if (limit < max) {
					max = limit;
				}
			}
			if (spaceObject.atmosphericPressure >= 0) {
				double geostationary = geostationaryAltitude(spaceObject);
				if (geostationary < max) {
					max = geostationary;
				}
			}
		}
		return max;
	}

	/// <summary>
	/// The vectors must be non-zero because both are divided by their magnitude.
	/// </summary>
	public static double calculateVectorAngle(Vector3 v1, Vector3 v2) {
		double angle = 0.0f;
		v1 /= v1.magnitude;
		v2 /= v2.magnitude;
		Vector3 cross = Vector3.Cross(v1, v2);
		double dot = Vector3.Dot(v1, v2);

		double y = cross.magnitude / (v1.magnitude * v2.magnitude);
		double x = dot / (v1.magnitude * v2.magnitude);
		// atan2(|cross|, dot) gives the unsigned angle in 0..π.
		angle = Math.Atan2 (y, x);

		// The angle is negated when the cross product points to negative y, which makes it a
		// signed angle about the y axis.
		if (Vector3.Dot (new Vector3 (0, 1, 0),cross) < 0) {
			angle = -angle;
		}
		
		return angle;
	}

	/// <summary>
	/// Solves Kepler's equation M = E − e·sin E for E by Newton's method.
	/// </summary>
	public static double calculateEccentricAnomaly(double meanAnomaly, double eccentricity) {
		int maxiter = 6;

		int nC = 0;
		double M0 = meanAnomaly;
		double eC = eccentricity;
		// The first guess M + e·sin M is close for small eccentricity. When e is 0 the guess
		// equals M, which is already the exact answer, so the loop is skipped.
		double theta = M0 + eC * Math.Sin(M0);

		if (Math.Abs (eccentricity) > 0) {
			for (nC = 0; nC < maxiter; nC++) {
				// Newton step on f(E) = E − e·sin E − M with f′(E) = 1 − e·cos E. The count is
				// fixed at six, with no convergence test.
				theta = theta - ((theta - eC * Math.Sin(theta) - M0) / (1 - eC * Math.Cos(theta)));
			}
		}
		return theta;
	}
	
	public static double calculateHillSphere(SpaceObject parentObject, SpaceObject targetObject) {
		double mass1 = parentObject.mass;
		double mass2 = targetObject.mass;
		// Hill radius r = a(1−e)·∛(m/3M), measured at periapsis.
		double hillSphereRadius = targetObject.semimajorAxis*(1.0-targetObject.eccentricity)*Math.Pow(mass2/(3f*mass1), 1.0/3.0);
		// Clamped to at least 1.1 radii. For bodies other than stars it is also capped at 240
		// radii.
		if (hillSphereRadius < 1.1*targetObject.radius) {
			hillSphereRadius = 1.1*targetObject.radius;
		}
		if (hillSphereRadius > 240.0f*targetObject.radius && targetObject.objectType != spaceObjectType.STAR) {
			hillSphereRadius = 240.0f*targetObject.radius;
		}
		return hillSphereRadius;
	}

	public static double calculateRealHillSphere(SpaceObject parentObject, SpaceObject targetObject) {
		double mass1 = parentObject.mass;
		double mass2 = targetObject.mass;
		// Same formula as calculateHillSphere, with a 1.4-radius floor and no upper cap.
		double hillSphereRadius = targetObject.semimajorAxis*(1.0-targetObject.eccentricity)*Math.Pow(mass2/(3f*mass1), 1.0/3.0);
		if (hillSphereRadius < 1.4*targetObject.radius) {
			hillSphereRadius = 1.4*targetObject.radius;
		}
		return hillSphereRadius;
	}

	public static string specificImpulseToString(double seconds) {
		string text = null;
		double abs = Math.Abs(seconds);
		// Values beyond Constants.c print N/A. Above 10 million the number is shown in millions
		// with no decimals, above 1 million with one decimal.
		if (abs > Constants.c) {
			text = "N/A";
		} else if (abs > 10000000) {
			text = string.Format ("{0:f0} million s", seconds/1000000);
		} else if (abs > 1000000) {
			text = string.Format ("{0:f1} million s", seconds/1000000);
		} else {
			text = string.Format ("{0:f0} s", seconds);
		}
		return text;
	}

	public static string timeToString(long seconds) {
		// 31,536,000 s is a 365-day year. For example, 90,061 s splits into 1 day, 1 h, 1 min, 1 s
		// and prints "1 days, 01 h".
		int years = (int)(seconds/31536000);
		seconds %= 31536000;
		int days = (int)(seconds/86400);
		seconds %= 86400;
		int hours = (int)(seconds/3600);
		seconds %= 3600;
		int minutes = (int)(seconds/60);
		seconds %= 60;
		string time = null;
		// Only the two largest non-zero units are printed.
		if (years > 0) {
			time = string.Format("{0:f0} years, {1:f0} days", years, days);
		} else if (days > 0) {
			time = string.Format("{0:f0} days, {1:00} h", days, hours);
		} else if (hours > 0) {
			time = string.Format("{0:00} h, {1:00} min", hours, minutes);
		} else {
			time = string.Format ("{0:00} min, {1:00} s", minutes, seconds);
		}
		return time;
	}

	public static string speedToString(double metersPerSeconds) {
		string text = null;
		double abs = Math.Abs(metersPerSeconds);
		// Branches go from fastest to slowest and the first match wins, e.g. 150,000 m/s gives
		// "150.0 km/s". At or below 0.05 m/s the fixed text "0.0 m/s" is returned.
		if (abs >= Constants.c) {
			text = string.Format ("{0:f2} c", metersPerSeconds/Constants.c);
		} else if (abs > Constants.c/10.0) {
			text = string.Format ("{0:f6} c", metersPerSeconds/Constants.c);
		} else if (abs > 1000000) {
			text = string.Format ("{0:f0} km/s", metersPerSeconds/1000);
		} else if (abs > 100000) {
			text = string.Format ("{0:f1} km/s", metersPerSeconds/1000);
		} else if (abs > 10000) {
			text = string.Format ("{0:f2} km/s", metersPerSeconds/1000);
		} else if (abs > 1000) {
			text = string.Format ("{0:f0} m/s", metersPerSeconds);
		} else if (abs > 0.05) {
			text = string.Format ("{0:f1} m/s", metersPerSeconds);
		} else {
			text = string.Format ("0.0 m/s", metersPerSeconds);
		}
		return text;
	}

	public static string massToString(double mass) {
		string text = null;
		// Masses between 1e7 and 1e12 are shown in millions, e.g. 2.5e8 gives "250 million kg";
		// anything above 1e21 prints "Infinity".
		if (mass > 1e21) {
			text = "Infinity";
		} else if (mass >= 1e12) {
			text = string.Format ("{0:f0} trillion kg", mass/1e12);
		} else if (mass >= 1e7) {
			text = string.Format ("{0:f0} million kg", mass/1e6);
		} else {
			text = string.Format ("{0:f0} kg", mass);
		}
		return text;
	}
	
	public static string largeMassToString(double mass, int fontSize=16) {
		string text = null;
		// Exact equality with one of the four reference masses selects scientific notation. Any
		// other value is divided by the largest reference unit it exceeds.
		if (mass == Constants.Msun || mass == Constants.Mjupiter || mass == Constants.Mearth || mass == Constants.Mmoon) {
			double value = Math.Log10(mass);
			double doubleMultiple = Math.Pow (10, value)/Math.Pow(10, (int)value);
			text = string.Format ("{0:f2}x10^{1:f0} kg", doubleMultiple, value);
		} else {
			// The unit name is written in a rich-text size tag at 70% of the font size, using
			// integer division, so 16 gives 11.
			fontSize = fontSize*7/10;
			if (mass > 1.989100052673832e29) {
				text = string.Format ("{0:f2} M<size={1:d}>Sun</size>", mass/Constants.Msun, fontSize);
			} else if (mass > 5.973599910017327e25) {
				text = string.Format ("{0:f2} M<size={1:d}>Jupiter</size>", mass/Constants.Mjupiter, fontSize);
			} else if (mass > 5.9735999100173274e23) {
				text = string.Format ("{0:f2} M<size={1:d}>Earth</size>", mass/Constants.Mearth, fontSize);
			} else if (mass > 7.347699803608592e20) {
				text = string.Format ("{0:f2} M<size={1:d}>Moon</size>", mass/Constants.Mmoon, fontSize);
			} else {
				text = string.Format ("{0:f9} M<size={1:d}>Moon</size>", mass/Constants.Mmoon, fontSize);
			}
		}
		return text;
	}
	
	public static string distanceToString(double distance) {
		string text = null;
		// Thresholds are tested from largest to smallest and the first match wins. For example,
		// 5e5 m passes the 1e5 test and prints "500.0 km".
		if (distance > Constants.Bly) {
			text = string.Format ("{0:f0} million ly", distance/Constants.Mly);
		} else if (distance > Constants.Mly) {
			text = string.Format ("{0:f2} million ly", distance/Constants.Mly);
		} else if (distance > Constants.InterstellarSpace) {
			text = string.Format ("{0:f2} ly", distance/Constants.ly);
		} else if (distance > 1.49599997132800e12f) {
			text = string.Format ("{0:f2} AU", distance/Constants.AU);
		} else if (distance > 1.49599993856e9f) {
			text = string.Format ("{0:f3} AU", distance/Constants.AU);
		} else if (distance > 1e6f) {
			text = string.Format ("{0:f0} km", distance/1000);
		} else if (distance > 1e5f) {
			text = string.Format ("{0:f1} km", distance/1000);
		} else if (distance > 1e3f) {
			text = string.Format ("{0:f2} km", distance/1000);
		} else {
			text = string.Format ("{0:f0} m", distance);
		}
		return text;
	}

	public static string daysToString(double days) {
		string text = null;
		// For example, 0.5 days prints "12.00 hours".
		if (days > Constants.Earth_Year) {
			text = string.Format ("{0:f2} years", days/Constants.Earth_Year);
		} else if (days > 1) {
			text = string.Format ("{0:f2} days", days);
		} else {
			text = string.Format ("{0:f2} hours", 24.0f*days);
		}
		return text;
	}

	public static double asinh(double x) {
		// Inverse hyperbolic sine, ln(x + √(1+x²)).
		return Math.Log(x+Math.Sqrt(1+x*x));
	}

	public static Color getStarColor(float temperature, float dopplerShift) {
		// Values between 0 and 255
		float redValue = 0;
		float greenValue = 0;
		float blueValue = 0;
		// The input temperature is scaled by 0.10352 and by the Doppler factor. Red, green and
		// blue are then separate piecewise-linear curves of this value on a 0–255 scale. For
		// example, 6000 with factor 1 gives 621.12, which yields red 255, green about 247 and blue
		// about 247, a near-white tint.
		float starTemperature = temperature*0.10352f*dopplerShift;

		if (starTemperature < 650) {
			redValue = 255;
		} else if (starTemperature < 1000) { // Reducción lineal
			redValue = 255-70*(starTemperature-650)/350;
		} else if (starTemperature < 5000) { // Reducción más suave
			redValue = 185-40*(starTemperature-1000)/4000;
		} else {
			redValue = 144;
		}

		if (starTemperature > 650) {
			blueValue = 255;
		} else if (starTemperature > 525) {
			blueValue = 255-35*(650-starTemperature)/125;
		} else if (starTemperature > 400) {
			blueValue = 220-75*(525-starTemperature)/125;
		} else if (starTemperature > 200) {
			blueValue = 145-35*(400-starTemperature)/200;
		} else {
			blueValue = 110*starTemperature/200;
		}

		if (starTemperature < 650) {
			if (starTemperature > 500) {
				greenValue = 250-15*(650-starTemperature)/150;
			} else if (starTemperature > 400) {
				greenValue = 235-35*(500-starTemperature)/100;
			} else if (starTemperature > 200) {
				greenValue = 200;
			} else {
				greenValue = 80+120*starTemperature/200;
			}
		} else if (starTemperature < 1000) {
			greenValue = 250-50*(starTemperature-650)/350;
		} else if (starTemperature < 10700) {
			greenValue = 200-35*(starTemperature-1000)/4000;
		} else {
			greenValue = 115;
		}

		return new Color(redValue/255,greenValue/255,blueValue/255);
	}

	public static float calculateMagnitudeCorrection(float fpeak) {
		// http://classes.soe.ucsc.edu/ee145/Fall99/handouts/project_guides/prj_magnitude_stars.pdf
		float tau = fpeak-600f;
		float A = 0.0f;
		float slope_low = 6.0f;
		
		// tau is the offset of fpeak from 600. Inside ±200 the correction is (tau/200)², which is
		// 0 at 600 and 1 at both edges. Outside it grows linearly: fpeak 1000 gives 1.12 and fpeak
		// 300 gives 2.5.
		if (Mathf.Abs(tau/200f) < 1.0f) {
			A = tau/200f;
			A *= A;
		} else if (tau > 0) {
			A = 1.0f + (tau-200f)*slope_low/10000;
		} else {
			A = 1.0f - slope_low*((200f+tau)/400f);
		}
		return A;
	}

	public static double distanceFromPointToLine(Vector3 x0, Vector3 x1, Vector3 x2) {
		// |(x0-x1)x(x0-x2)|/|x2-x1|
		Vector3 vector = Vector3.Cross(x0-x1, x0-x2);
		Vector3 vector2 = x2-x1;
		// The cross product's magnitude is twice the triangle's area, and dividing by the base
		// length gives the height of x0 above the line through x1 and x2.
		return vector.magnitude/vector2.magnitude;
	}

	public static float kelvinToCelsius(float kelvin) {
		return kelvin-273.15f;
	}

	public static float kelvinToFahrenheit(float kelvin) {
		return kelvin*1.8f-459.67f;
	}

	public static float updateValueSlowly(float initialValue, float endValue, float seconds) {
		// Moves the value a fraction 5/(seconds·fps) of the remaining gap per call. With seconds 1
		// and 60 fps that is 1/12 per frame, so it approaches endValue without overshooting while
		// the fraction stays below 1.
		return initialValue + (endValue-initialValue)*5/(seconds*Globals.fps);
	}

	/// <summary>
	/// La primera hipótesis es que el tiempo de launchWindow es mucho más grande que el de transitTime y que la 
	/// duración del vuelo es muy pequeña para afectar la diferencia de las velocidades angulares. Si así fuera,
	/// la posibilidad de llegar al punto de destino en un transitTime es únicamente la primera vez que los 
	/// planetas están alineados. No obstante, si se hace transitTime/original.angularVelocity, habrá otra vez
	/// en el que haya una oportunidad, y así sucesivamente.
	/// Un planeta se mueve el valor de su angularVelocity en un segundo. En el transitTime, el planeta destino 
	/// se habrá movido transitTime*planet_destination.angularVelocity y el origen transitTime*planet_origin.angularVelocity
	/// Si transitTime*planet_destination.angularVelocity es un múltiplo de 2PI más el transitTime*planet_origin.angularVelocity +PI,
	/// son idénticos los movimientos y, por lo tanto, debe de ser posible llegar.
	/// transitTime*planet_destination.angularVelocity - transitTime*planet_origin.angularVelocity - PI = 2*PI*k
	/// transitTime*(planet_destination.angularVelocity - planet_origin.angularVelocity) = PI + 2*PI*k
	/// En el instante de transitTime habrá ocurrido esto, pero en periodTime / (periodTimeDestination - periodTimeOrigin)
	/// habrá una nueva oportunidad y así sucesivamente. Es decir, el problema se vuelve periodico.
	/// De este modo, en cada instante 
	/// planet_destination.longAscendingNode + planet_destination.meanAnomaly + planet_destination.angularVelocity*time
	/// = planet_origin.longAscendingNode + planet_origin.meanAnomaly + planet_origin.angularVelocity*time
	/// y si se realiza launchWindow = (PI - (planet_destination.longAscendingNode + planet_destination.meanAnomaly -
	/// planet_origin.longAscendingNode - planet_origin.meanAnomaly)) / 
	/// (planet_destination.angularVelocity - planet_original.angularVelocity)
	/// el espacio recorrido en el tiempo "launchWindow" será igual a PI que es exactamente la separación del tránsito
	/// </summary>
	public static double calculateHohmannTransferTime(SpaceObject parent, SpaceObject origin, SpaceObject destination) {
		// mu = G·M of the central body.
		double mu = (double)Constants.G*parent.mass;
		// π·√((a1+a2)³/(8mu)) is half the period of an ellipse whose semimajor axis is (a1+a2)/2,
		// the time to travel from one apsis to the other.
		return Math.PI*Math.Sqrt( (double)Math.Pow(origin.semimajorAxis + destination.semimajorAxis, 3.0) / (8.0*mu) );
	}

	/// <summary>
	/// transferTime and launchTime are in seconds and the result is in milliseconds. The arithmetic
	/// treats translation_w as radians per millisecond.
	/// </summary>
	public static long calculateLaunchWaitTime(SpaceObject originObject, SpaceObject destinationObject, double transferTime, double launchTime=0, double epsilon=0, double transitSpeedFactor=1) {
		double originAngularVelocity = originObject.translation_w;
		double destinationAngularVelocity = destinationObject.translation_w;
		// Each body's angular position is approximated as mean anomaly plus argument of periapsis
		// plus ascending-node longitude.
		double totalOriginPosition = originObject.meanAnomaly + originObject.argPeriapsis + originObject.longAscendingNode;
		double totalDestinationPosition = destinationObject.meanAnomaly + destinationObject.argPeriapsis + destinationObject.longAscendingNode;
		double diffPosition;
		double transferTimeInMilis = transferTime*1000;

		double requiredDiffAngularPosition;
		// A Hohmann transfer needs the bodies π apart. The other branch subtracts epsilon from π
		// (origin more than ten times farther out) or from an angle scaled by √transitSpeedFactor,
		// with a floor of π/4 + epsilon. With factor 1 and epsilon 0.1 the angle is π − 0.1.
		if (epsilon == 0) { // Hohmann transfer
			requiredDiffAngularPosition = Math.PI;
		} else { // Brach transfer
			if (originObject.semimajorAxis > 10.0f*destinationObject.semimajorAxis) {
				requiredDiffAngularPosition = Math.PI-epsilon;
			} else {
				requiredDiffAngularPosition = Math.PI/2+(Math.Sqrt(transitSpeedFactor))*Math.PI/2 - epsilon;
			}
			if (requiredDiffAngularPosition < Mathf.PI/4+epsilon) {
				requiredDiffAngularPosition = Mathf.PI/4+epsilon;
			}
		}

		// The angular gap still to close, including the destination's motion during the transfer.
		diffPosition = totalOriginPosition - totalDestinationPosition - destinationAngularVelocity*transferTimeInMilis + requiredDiffAngularPosition;
		// Brought back by whole turns. For example, 4 becomes 4 − 2π ≈ −2.28, and −4 becomes about
		// 2.28.
		if (diffPosition < -Math.PI) {
			diffPosition += 2*Math.PI*(int)(1-diffPosition/(2*Math.PI));
		}
		if (diffPosition > Math.PI) {
			diffPosition -= 2*Math.PI*(int)(1+diffPosition/(2*Math.PI));
		}
		// Time for the relative angular velocity to close the gap, minus the time already spent
		// launching.
		long launchWaitTimeInMilis = (long)(diffPosition / (destinationAngularVelocity-originAngularVelocity));
		launchWaitTimeInMilis -= (long)(launchTime*1000);
		if (launchWaitTimeInMilis < 0) {
			// A negative wait is moved forward by whole synodic periods. In both branches the
			// added amount is positive, whichever body is faster.
			int numStepsInv = (int)(1+Math.Abs(launchWaitTimeInMilis/((2*Math.PI)/(destinationAngularVelocity-originAngularVelocity))));
			if (destinationAngularVelocity > originAngularVelocity) {
				launchWaitTimeInMilis += (long)(2*numStepsInv*Math.PI/(destinationAngularVelocity-originAngularVelocity));
			} else {
				launchWaitTimeInMilis -= (long)(2*numStepsInv*Math.PI/(destinationAngularVelocity-originAngularVelocity));
			}
		}
		return launchWaitTimeInMilis;
	}


	/// <summary>
	/// La transferencia de Hohmann es una maniobra espacial que se produce entre dos órbitas situadas en el mismo plano
	/// alrededor de un astro. Este sistema es el más eficiente en lo referente al consumo del combustible.
	/// La segunda hipótesis que se plantea en este sistema es la de calcular una transferencia de hohmann para tener una
	/// aproximación del transitTime y calcular la diferencia de posición angular del objeto origen y destino si el vehículo
	/// saliera después llenando termporalmente los dos objetos. Este método no discretiza la posición del objetivo durante
	/// el viaje.
	/// </summary>
	public static long calculateLaunchWaitTime(SpaceObject originObject, SpaceObject destinationObject) {
		double totalOriginPosition;
		double totalOriginPosition2;
		double totalDestinationPosition2;
		double diffPosition;

		long launchWaitTimeInMilis;
		
		double parentMu = originObject.parentSpaceObject.mass*(double)Constants.G;
		double distance, transferTime;
		DateTime launchDate = Globals.date;
		double synodicPeriod;

		// The Hill radius is added for outward transfers and subtracted for inward ones, so the
		// transfer starts from the edge of the origin's sphere of influence.
		double hillSphereThreshold = originObject.realHillSphereRadius;
		if (destinationObject.semimajorAxis < originObject.semimajorAxis) {
			hillSphereThreshold*=-1;
		}
		distance = originObject.semimajorAxis + destinationObject.semimajorAxis + hillSphereThreshold;
		// Synodic period in milliseconds: the time for the relative angle to repeat.
		synodicPeriod = Constants.PIx2/Math.Abs(originObject.translation_w- destinationObject.translation_w);

		// Hohmann half-period in milliseconds from the semimajor axes; it is the starting value
		// for the refinement loops.
		transferTime = Math.PI*1000*Math.Sqrt( Math.Pow(distance, 3.0)/(8.0*parentMu) );
		launchWaitTimeInMilis = 0;
		launchDate = Globals.date.AddMilliseconds(launchWaitTimeInMilis);
		double recalculateDoubleTransferTime = transferTime;
		// Five fixed-point passes: the transfer time sets the arrival date, the arrival date sets
		// the destination's distance, and that distance sets the transfer time again.
		for (int i = 0; i < 5; i++) {
			distance = originObject.calculatePosition(launchDate).magnitude + destinationObject.calculatePosition(launchDate.AddMilliseconds(recalculateDoubleTransferTime)).magnitude + hillSphereThreshold;
			recalculateDoubleTransferTime = Math.PI*1000*Math.Sqrt( Math.Pow(distance, 3.0)/(8.0*parentMu));
		}

		double trueAnomalyOrigin = originObject.calculateTrueAnomaly(launchDate);
		double trueAnomalyDestination = destinationObject.calculateTrueAnomaly(launchDate.AddMilliseconds(recalculateDoubleTransferTime));

		totalOriginPosition = trueAnomalyOrigin + (originObject.argPeriapsis + originObject.longAscendingNode);
		totalDestinationPosition2 = trueAnomalyDestination + (destinationObject.argPeriapsis + destinationObject.longAscendingNode);

		// Offset from exact opposition at arrival, |origin − destination − π| taken mod 2π;
		// smaller is better.
		diffPosition = totalOriginPosition - totalDestinationPosition2 - Math.PI;
		diffPosition = Math.Abs(diffPosition);
		diffPosition %= Constants.PIx2;

		// A launch with no wait is the baseline the samples must beat.
		double minimumDiffPosition = diffPosition;
		long lowLaunchWindow = launchWaitTimeInMilis;

		int count;
		// Samples 2000 evenly spaced waits across one synodic period. Each sample repeats the
		// five-pass refinement, and the wait with the smallest opposition offset is kept. Only
		// strictly smaller offsets replace the current best, so ties keep the earlier wait.
		for (count = 0; count < 2000; count++) {
			double percent = count/2000.0;
			launchWaitTimeInMilis = (long)(synodicPeriod*percent);
			launchDate = Globals.date.AddMilliseconds(launchWaitTimeInMilis);
			recalculateDoubleTransferTime = transferTime;
			
			for (int i = 0; i < 5; i++) {
				distance =  originObject.calculatePosition(launchDate).magnitude + destinationObject.calculatePosition(launchDate.AddMilliseconds(recalculateDoubleTransferTime)).magnitude + hillSphereThreshold ;
				recalculateDoubleTransferTime = Math.PI*1000*Math.Sqrt( Math.Pow(distance, 3.0f)/(8.0f*parentMu) );
			}
			trueAnomalyOrigin = originObject.calculateTrueAnomaly(launchDate);
			trueAnomalyDestination = destinationObject.calculateTrueAnomaly(launchDate.AddMilliseconds(recalculateDoubleTransferTime));

			totalOriginPosition2 = trueAnomalyOrigin + (originObject.argPeriapsis + originObject.longAscendingNode);
			totalDestinationPosition2 = trueAnomalyDestination + (destinationObject.argPeriapsis + destinationObject.longAscendingNode);

			diffPosition = totalOriginPosition2 - totalDestinationPosition2 - Math.PI;
			diffPosition = Math.Abs(diffPosition);
			diffPosition %= Constants.PIx2;

			if (diffPosition < minimumDiffPosition) {
				minimumDiffPosition = diffPosition;
				lowLaunchWindow = launchWaitTimeInMilis;
			}
		}
		return lowLaunchWindow;
	}

	public static void calculateNextLaunchWindow(SpaceObject origin, SpaceObject destination) {
		// Results are cleared first, so a null or unsupported origin leaves no stale window.
		Globals.nextLaunchWindowDate = DateTime.MinValue.Date ;
		Globals.nextLaunchWindowEnd = DateTime.MinValue.Date;
		Globals.launchWindowDestinationText = "";
		// Only planets and satellites are searched as origins.
		if (origin != null && destination != null && (origin.objectType == spaceObjectType.PLANET || origin.objectType == spaceObjectType.SATELLITE)) {
			long launchWaitTimeInMilis = calculateLaunchWaitTime (origin, destination);
			// The millisecond wait is converted to DateTime ticks.
			Globals.nextLaunchWindowDate = Globals.date.AddTicks(launchWaitTimeInMilis * Constants.millisecondsToTicks);
			// The window's length in seconds is a fixed angle divided by the faster body's angular
			// velocity, converted from per-millisecond to per-second.
			double endSpan = 0.00872664625997164800/(1000*Math.Max(origin.translation_w, destination.translation_w));

			Globals.nextLaunchWindowEnd = Globals.nextLaunchWindowDate.AddSeconds(endSpan);
				
			// L1 is used when the origin orbits farther out than the destination, L2 otherwise.
			if (origin.semimajorAxis > destination.semimajorAxis) {
				Globals.launchWindowDestinationText = "L1 to "+destination.name;
			} else {
				Globals.launchWindowDestinationText = "L2 to "+destination.name;
			}
		}
	}

	public static void calculateNextLaunchWindow() {
		// Uses the origin and destination currently stored in Globals.
		calculateNextLaunchWindow (Globals.launchWindowOrigin, Globals.launchWindowDestination);
	}

	public static void updateWarpDate() {
		switch (Globals.warpState) {
			case WarpState.Warp_Off:
			// While warp is off or fully on, warpDate follows the current date, so a transition
			// measures its elapsed time from there.
			case WarpState.Warp_On:
				Globals.warpDate = Globals.date;
				break;
			case WarpState.Warp_Starting:
			case WarpState.Warp_Stopping:
				long totalWarpTick = Globals.date.Ticks - Globals.warpDate.Ticks;
				// The ramp length is a fixed number of seconds converted to ticks. Subtracting the
				// ticks already elapsed since warpDate gives the remaining time, which is floored
				// at zero so warpDate never moves past date.
				long remainingWarpTicks = (long)(Math.Log(2.997924352e9)*Constants.secondsToTicks) - totalWarpTick;
				if (remainingWarpTicks < 0) {
					remainingWarpTicks = 0;
				}
				Globals.warpDate = Globals.date.AddTicks(-remainingWarpTicks);
				break;
		}
	}
}
