/*
 * Shows a sprite marker for the spaceship on its parent SpaceObject. Start caches the parent,
 * sprite and spaceship. Each frame the sprite is shown only when the cinematic mode and the camera
 * distance allow it. While shown, it turns with the camera and scales with distance, so its
 * on-screen size stays steady.
 */
using System;
using UnityEngine;
using static Globals;

using Object = UnityEngine.Object;

public class SpaceshipMarker : MonoBehaviour {
	GameObject parentObject;
	SpaceObject parentComponent;
	SpriteRenderer spriteRender;
	Spaceship spaceship;

	void Start () {
		parentObject = transform.parent.gameObject;
		parentComponent = parentObject.GetComponent<SpaceObject>();
		spriteRender = gameObject.GetComponent<SpriteRenderer>();
		spaceship = parentComponent.spaceshipObject;
	}

	void Update () {
		float distance = Universe.spaceCameraComponent.getDistaceFromTarget();
		bool visible = false;
		// Visible only if cinematic mode is Off, or this object is the camera target and the mode
		// isn't Full. The camera distance must also exceed 200 radii and stay below 50 semimajor
		// axes for satellites, or below Constants.InterstellarNeighborhood for anything else.
		if (((cinematicModeStatus == CinematicModeStatus.Off) || ((Universe.spaceCameraComponent.targetComponent == parentComponent) && (cinematicModeStatus != CinematicModeStatus.Full))) &&
			((spaceship.spaceshipModelType == SpaceshipModelType.ArtificialSatellite) ? ((distance > (200 * parentComponent.radius)) && (distance < (50 * parentComponent.semimajorAxis))) : ((distance > (200 * parentComponent.radius)) && (distance < Constants.InterstellarNeighborhood))))
		{
				visible = true;
		}
		if (visible)
		{
			Vector3 distanceCameraObjectScene = Universe.mainCamera.transform.position - transform.position;
			// The distance is replaced here by the scene-space gap between camera and marker,
			// which is what the scaling needs.
			distance = (float) distanceCameraObjectScene.magnitude;

			spriteRender.enabled = true;
			transform.LookAt(Universe.mainCamera.transform.position - distanceCameraObjectScene);
			transform.rotation = Universe.mainCamera.transform.rotation;
			// Scale grows linearly with distance: doubling the distance doubles the scale, so the
			// apparent size stays roughly fixed.
			transform.localScale = Vector3.one * 0.12f * distance / Globals.Scale;
		} else {
			spriteRender.enabled = false;
		}
	}
}
