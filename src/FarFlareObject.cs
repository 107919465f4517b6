/*
 * Drives a camera-facing sprite, a child of a SpaceObject, that draws the object as a distant
 * point of light. Start caches the parent, its SpaceObject and the renderer, and Update depends on
 * them. Each frame Update picks visibility, tint and a base scale from the camera distance
 * compared with the parent's radius, orbit and magnitude. It then multiplies by distance, so the
 * sprite keeps a steady size on screen.
 */
using UnityEngine;

public class FarFlareObject : MonoBehaviour {
    private GameObject parentObject;
    private SpaceObject parentComponent;
    private SpriteRenderer spriteRender;

    private short blinkingIndex;

    private void Start() {
        parentObject = gameObject.transform.parent.gameObject;
        parentComponent = parentObject.GetComponent<SpaceObject>();
        spriteRender = GetComponent<SpriteRenderer>();
        spriteRender.color = Color.white;
        // The int overload of Random.Range excludes 100, so each flare gets a value from 0 to 99
        // as its own offset into Utils.getBlinkingValue.
        blinkingIndex = (short)Random.Range(0, 100);
    }

    private void Update() {
        // With a negative system index the renderer is left as it was, neither shown nor hidden.
        if (parentComponent.solarSystemIndex < 0) {
            return;
        }
        if (Universe.spaceCameraComponent.getDistaceFromTarget() > Constants.IntergalacticSpace) {
            spriteRender.enabled = false;
            return;
        }
        Vector3 diff = Universe.mainCamera.transform.position - transform.position;
        float distance = diff.magnitude / Globals.Scale;

        float scale = 0.4f;

        if (parentComponent.objectType == spaceObjectType.PLANET || parentComponent.objectType == spaceObjectType.SATELLITE) {
            spriteRender.color = parentComponent.parentStar.color;
            float r = distance / parentComponent.radius;
            // r counts parent radii, so a radius of 1 seen from 150 gives r = 150, below 200, and
            // the flare hides because the body itself is close enough to see.
            if (r > 10000000000 || r < 200 || distance > 60.0 * parentComponent.semimajorAxis) {
                spriteRender.enabled = false;
            } else {
                spriteRender.enabled = true;
                
                if (r < 1000.0) {
                    scale = 0.25f;
                } else {
                    if (parentComponent.absoluteMagnitude > -6) {
                        // At magnitude 0 the scale is 0.1 and at -4 it is 0.2; positive magnitudes
                        // clamp to 0.1. At -6 the formula gives 0.25, which matches the fixed
                        // branch.
                        scale = Mathf.Max(0.1f - parentComponent.absoluteMagnitude / 40f, 0.1f);
                    } else {
                        scale = 0.25f;
                    }
                }
            }
        }

        if (parentComponent.objectType == spaceObjectType.STAR) {
            if (distance / parentComponent.radius < 1000) {
                spriteRender.enabled = false;
            } else {
                if (distance < 1892146146631692000f) { // effective distance to see starts	
                    spriteRender.color = parentComponent.color;
                    if (distance > Constants.LocalInterstellarCloud) { //stars start disappearing
                        // Color multiplication scales all four channels, alpha too, so the factor
                        // falls from 1 at LocalInterstellarCloud to 0 at twice that distance.
                        spriteRender.color = spriteRender.color * (1 - (distance - Constants.LocalInterstellarCloud) / Constants.LocalInterstellarCloud);
                    }
                    spriteRender.enabled = true;
                    // Apparent magnitude 2 with a blink of 0 gives 0.004 × 10 = 0.04. Magnitude 10
                    // gives 0.008, which is raised to 0.01.
                    scale = 0.004f * (12 - parentComponent.apparentMagnitude + Utils.getBlinkingValue(blinkingIndex));
                    if (scale < 0.01f) {
                        scale = 0.01f;
                    }
                } else {
                    spriteRender.enabled = false;
                }
            }
        }

        if (spriteRender.enabled) {
            // Scaling by distance keeps the size on screen steady. Dividing by the parent's
            // lossyScale cancels the parent's own scale, which this child inherits.
            transform.localScale = Vector3.one * scale * distance * Globals.Scale / parentObject.transform.lossyScale.magnitude;
            transform.LookAt(Universe.mainCamera.transform.position - diff);
            // Copying the camera's rotation keeps the sprite parallel to the view plane.
            transform.rotation = Camera.main.transform.rotation;
        }
    }
}
