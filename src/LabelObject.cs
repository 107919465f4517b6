/*
 * Drives a TextMesh label, a child of a SpaceObject, that shows the parent's name. Each frame
 * Update hides it in cinematic mode. Otherwise it computes a camera distance, widened by the
 * target's orbit, and the camera target's system index. A switch on the parent's object type then
 * sets scale, where zero means hidden. A positive scale places the label below the object, facing
 * the camera, sized in proportion to distance. All inputs come from shared state in Universe and
 * Globals.
 */
using UnityEngine;

public class LabelObject : MonoBehaviour {
    private TextMesh text;
    private GameObject parentObject;
    private SpaceObject parentComponent;

    private MeshRenderer meshRender;

    private void Start() {
        parentObject = gameObject.transform.parent.gameObject;
        parentComponent = parentObject.GetComponent<SpaceObject>();
        text = GetComponent<TextMesh>();
        text.anchor = TextAnchor.UpperCenter;
        text.color = Color.white;
        text.fontSize = 30;
        // The text is read once in Start, so renaming the parent later does not change the label.
        text.text = parentObject.name;
        meshRender = GetComponent<MeshRenderer>();
    }

    private void Update() {
        // Any nonzero cinematic mode hides every label.
        if (Globals.cinematicModeStatus != 0) {
            meshRender.enabled = false;
            return;
        }
        Vector3 diff = Universe.mainCamera.transform.position - transform.position;
        float cameraDistance = (float)Universe.spaceCameraComponent.getDistaceFromTarget();
        float distance = 0;

        float scale = 0;

        int targetSolarSystem;
        if (Universe.spaceCameraComponent.targetComponent != null) {
            targetSolarSystem = Universe.spaceCameraComponent.targetComponent.solarSystemIndex;
            if (Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP) {
                // For a spaceship target the distance rises to at least the ship's distance from
                // its parent. For labels other than satellites it also rises to the semimajor axis
                // of that parent. A ship 10 units from a body orbiting at 1e11 thus counts as 1e11
                // away.
                cameraDistance = Mathf.Max(cameraDistance, Universe.spaceCameraComponent.targetComponent.spaceshipObject.distanceFromParent);
                if (parentComponent.objectType != spaceObjectType.SATELLITE) {
                    cameraDistance = Mathf.Max(cameraDistance, (float)Universe.spaceCameraComponent.targetComponent.spaceshipObject.getParent().semimajorAxis);
                }
            } else {
                if (parentComponent.objectType != spaceObjectType.SATELLITE) {
                    cameraDistance = Mathf.Max(cameraDistance, (float)(Universe.spaceCameraComponent.targetComponent.semimajorAxis));
                }
            }
        } else {
            // With no target, -1 fails the system match below for any object whose
            // solarSystemIndex is not -1.
            targetSolarSystem = -1;
        }


        switch (parentComponent.objectType) {
            case spaceObjectType.SATELLITE:
                // Satellite and planet labels show only within ten semimajor axes and inside the
                // target's system. Scale follows distance for a steady size, 0.5 for satellites
                // and 0.75 for planets.
                if (((cameraDistance < 10.0 * parentComponent.semimajorAxis)) && (targetSolarSystem == parentComponent.solarSystemIndex)) {
                    distance = diff.magnitude / Globals.Scale;
                    scale = 0.5f * distance;
                }
                break;
            case spaceObjectType.PLANET:
                if ((cameraDistance < 10.0 * parentComponent.semimajorAxis) && (targetSolarSystem == parentComponent.solarSystemIndex)) {
                    distance = diff.magnitude / Globals.Scale;
                    scale = 0.75f * distance;
                }
                break;
            case spaceObjectType.STAR:
                if (targetSolarSystem == parentComponent.solarSystemIndex &&
                    (cameraDistance < Constants.SolarSystemLimit)) {
                    // A semimajor axis of 0 skips the ten-orbit limit for that star.
                    if ((parentComponent.semimajorAxis == 0) || (cameraDistance < 10.0 * parentComponent.semimajorAxis)) {
                        distance = diff.magnitude / Globals.Scale;
                        scale = distance;
                    }
                }
                break;
            case spaceObjectType.STAR_SYSTEM:
                // Star-system labels show between SolarSystemLimit and OrionSpiralArm, or at any
                // distance while Globals.selectSpaceshipTarget is set.
                if (((cameraDistance < Constants.OrionSpiralArm) && (cameraDistance > Constants.SolarSystemLimit)) || Globals.selectSpaceshipTarget) {
                    if (targetSolarSystem == parentComponent.solarSystemIndex) {
                        scale = cameraDistance;
                    } else if (parentComponent.solarSystemIndex != 1 || targetSolarSystem == 2) { //hide alpha cen b label from sun's position
                        // The system's distance from the parent origin. The fixed default for the
                        // second distance holds when either system is index 0.
                        float thisSystemDistance = parentObject.transform.localPosition.magnitude;
                        float sunSystemDistance = 9.4607306e+17f;
                        if (targetSolarSystem != 0 && parentComponent.solarSystemIndex != 0) {
                            sunSystemDistance = (parentObject.transform.localPosition - Universe.solarSystems[0].barycenter.transform.localPosition).magnitude;
                        }
                        // A system 4e16 away hides once cameraDistance passes 2e17; the same
                        // five-times test applies to the distance from system 0's barycenter.
                        if (((cameraDistance > 5f * thisSystemDistance) || (cameraDistance > 5f * sunSystemDistance))) {
                            scale = 0;
                        } else {
                            distance = diff.magnitude / Globals.Scale;
                            if (parentComponent.solarSystemIndex == 0) {
                                scale = 0.75f * distance;
                            } else {
                                scale = 0.5f * distance;
                            }
                        }
                    }
                }
                break;
            case spaceObjectType.GALAXY:
                if (cameraDistance < 1.4191096e+23f) {
                    scale = cameraDistance;
                }
                break;
            case spaceObjectType.SUPERCLUSTER:
                if (cameraDistance < 4.7303655e+25f) {
                    scale = cameraDistance;
                }
                break;
            case spaceObjectType.UNIVERSE:
                if (cameraDistance > Constants.Runiverse) {
                    scale = cameraDistance;
                }
                break;
            case spaceObjectType.SPACESHIP: {
                    break;
                }
        }
        if (scale > 0) {
            float effectiveRadius;
            if (parentComponent.objectType == spaceObjectType.STAR) {
                // For stars, distance was set in that case above, so getEffectiveRadius gets the
                // real viewing distance.
                effectiveRadius = parentComponent.getEffectiveRadius(distance);
            } else {
                effectiveRadius = parentComponent.radius;
            }
            meshRender.enabled = true;
            transform.LookAt(Universe.mainCamera.transform.position - diff);
            transform.rotation = Camera.main.transform.rotation;
            // The camera's up vector, scaled by 1.2 × (0.1 + radius), is written as a local
            // offset, so the label hangs beneath the object on screen.
            transform.localPosition = -1.2f * (Universe.mainCamera.transform.up * (0.1f + effectiveRadius));
            transform.localScale = Vector3.one * 0.02f * scale;
        } else {
            meshRender.enabled = false;
        }
    }
}
