/*
 * Fills an info panel with the name and physical data of whatever object the space camera is
 * targeting. Start caches the two text components from the panel's first two children. Update
 * compares the camera's current target with the last one shown and rebuilds both texts only when
 * it changes, using a star layout or a planet layout depending on the object's type.
 */
using UnityEngine;

public class ObjectInfoScreenTexts : MonoBehaviour
{
    UnityEngine.UI.Text textObjectName;
    UnityEngine.UI.Text textObjectInfo;
    SpaceObject targetObject;

    void Start()
    {
        textObjectName = this.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>();
        textObjectInfo = this.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>();
    }

    void Update()
    {
        // This is a reference comparison, so the text is rebuilt once per target switch rather
        // than every frame.
        if (targetObject != Universe.spaceCameraComponent.targetComponent)
        {
            targetObject = Universe.spaceCameraComponent.targetComponent;
            textObjectName.text = targetObject.name;

            // The text is cleared before lines are appended so that nothing from the previous
            // target remains.
            textObjectInfo.text = "";

            //Star
            if (targetObject.objectType == spaceObjectType.STAR)
            {
                textObjectInfo.text += "Spectral Class: " + targetObject.starClass + "\n";

                // Orbit lines appear only for stars with a positive semimajor axis, and other
                // stars go straight to temperature.
                if (targetObject.semimajorAxis > 0)
                {
                    textObjectInfo.text += "Semimajor axis: " + Utils.distanceToString(targetObject.semimajorAxis) + "\n";
                    textObjectInfo.text += "Eccentricity: " + string.Format("{0:f2}", targetObject.eccentricity) + "\n";
                    // Axial tilt is stored in radians and shown in degrees, so 0.41 rad becomes
                    // 23.49°.
                    textObjectInfo.text += "Axial tilt: " + string.Format("{0:f2}", targetObject.axialTilt * 180 / System.Math.PI) + "°\n";
                    textObjectInfo.text += "Orbital period: " + Utils.daysToString(targetObject.translationPeriod) + "\n";
                    textObjectInfo.text += "Rotation period: " + Utils.daysToString(targetObject.rotationPeriod) + "\n";
                }

                textObjectInfo.text += "Surface Temperature: " + string.Format("{0:f0}", targetObject.surfaceTemperature) + " K\n";

                textObjectInfo.text += "Radius: " + Utils.distanceToString(targetObject.radius) + "\n";
                textObjectInfo.text += "Mass: " + Utils.largeMassToString(targetObject.mass, 16) + "\n";
                textObjectInfo.text += "Surface gravity: " + string.Format("{0:f2}", targetObject.surfaceGravity) + " m/s^2\n";
            }

            //Planets
            else
            {
                textObjectInfo.text += "Semimajor axis: " + Utils.distanceToString(targetObject.semimajorAxis) + "\n";
                textObjectInfo.text += "Eccentricity: " + string.Format("{0:f2}", targetObject.eccentricity) + "\n";
                textObjectInfo.text += "Axial tilt: " + string.Format("{0:f2}", targetObject.axialTilt * 180 / System.Math.PI) + "°\n";
                textObjectInfo.text += "Orbital period: " + Utils.daysToString(targetObject.translationPeriod) + "\n";
                textObjectInfo.text += "Rotation period: " + Utils.daysToString(targetObject.rotationPeriod) + "\n";
                textObjectInfo.text += "Albedo: " + string.Format("{0:f2}", targetObject.albedo) + "\n";

                // The Kelvin value is printed as stored, while the Fahrenheit and Celsius values
                // are rounded to whole degrees.
                textObjectInfo.text += "Temperature = " + targetObject.surfaceTemperature + " K" + " = " + Mathf.Round(Utils.kelvinToFahrenheit(targetObject.surfaceTemperature)) + "°F" + " = " + Mathf.Round(Utils.kelvinToCelsius(targetObject.surfaceTemperature)) + "°C\n";

                // Objects with a solar system index above 0 always show the pressure as unknown.
                // At index 0 the line appears only above 0.0005 atm, so a thinner atmosphere gets
                // no pressure line at all.
                if (targetObject.solarSystemIndex > 0)
                {
                    textObjectInfo.text += "Surface Pressure: Unknown\n";
                }
                else
                {
                    if (targetObject.atmosphericPressure > 0.0005f)
                    {
                        textObjectInfo.text += "Surface Pressure: " + string.Format("{0:f3}", targetObject.atmosphericPressure) + " atm" + "\n";
                    }
                }

                textObjectInfo.text += "Radius: " + Utils.distanceToString(targetObject.radius) + "\n";
                textObjectInfo.text += "Mass: " + Utils.largeMassToString(targetObject.mass, 16) + "\n";
                textObjectInfo.text += "Surface gravity: " + string.Format("{0:f2}", targetObject.surfaceGravity) + " m/s^2\n";
            }
        }
    }
}
