/*
 * Configures and animates the rendered body of a SpaceObject in two settings: the main scene,
 * through init followed by repeated UpdateRotation and UpdateAtmosphere calls, and an info
 * preview, through initObjectInfo followed by AnimateObjectInfo. Both setup paths read the parent
 * SpaceObject to scale and orient the transform and then take one of two branches. For a star they
 * tint the prominence, corona and flare particles. For other bodies they find the atmosphere,
 * cloud and ring children by position: atmosphere first, clouds next when present, ring last. The
 * rotation speed and timestamp set during setup drive the later rotation steps, and a null clouds,
 * atmosphere or ring-shadow reference switches off that part of the updates.
 */
using UnityEngine;

public class SpaceSurface : MonoBehaviour {
	/// <summary>
	/// Static, so the value written by the most recent initObjectInfo call is the one every
	/// instance's AnimateObjectInfo uses.
	/// </summary>
	static float objectInfoRotationSpeed = 1f;
	public bool tidalLockedClouds;
	/// <summary>
	/// Multiplies the surface's rotation step before it is applied to the clouds; with 0.4, a 10
	/// degree surface step turns the clouds 4 degrees.
	/// </summary>
	public float cloudSpeedFactor = 0.4f;


	/// <summary>
	/// Angular speed in radians per millisecond, set by setRotationW; it is 0 when the period is 0.
	/// </summary>
	double rotation_w;
	GameObject atmosphereObject;
	SgtAtmosphere atmosphereComponent;
	GameObject cloudsObject;
	SgtCloudsphere cloudsComponent;
	SpaceObject parentObject;
	bool tidalLockedSurface;
	bool hasClouds = false;
	GameObject ringObject;
	SgtRing ring;
	SgtRingShadow ringShadow;

	ParticleSystem solarFlares;

	/// <summary>
	/// Starts at 1 so the modulo in UpdateRotation never divides by zero when the period is 0; in
	/// that case rotation_w is 0 and no rotation results.
	/// </summary>
	long rotationPeriodMilliseconds = 1L;
	/// <summary>
	/// Simulated time in milliseconds up to which rotation has already been applied; it starts at
	/// the epoch.
	/// </summary>
	long timeMs = (Globals.epochStart.Ticks / System.TimeSpan.TicksPerMillisecond);

	// Use this for initialization
	void Start () {
	
	}

	public void init() {
		parentObject = this.transform.GetComponentInParent<SpaceObject> ();

		// The prefab's local scale is multiplied by the body radius, so a scale of 1 becomes the
		// radius.
		transform.localScale = transform.localScale * parentObject.radius;

		double period = parentObject.rotationPeriod;
		if (period != 0.0) {
			// The period is in days; 1 day becomes 86,400,000 ms.
			rotationPeriodMilliseconds = (long)(period * 24 * 3600 * 1000);
		}
		setRotationW (period);
		// Rotate takes degrees, so the ascending node and axial tilt are applied as degrees; the
		// extra -90 yaw is undone by the +90 turn at the end of init.
		transform.Rotate (0, (float)(-90 - parentObject.longAscendingNode), (float)parentObject.axialTilt);
		// Tidal locking is detected only by exact equality of the two periods.
		if (parentObject.rotationPeriod == parentObject.translationPeriod) {
			tidalLockedSurface = true;
		}

		if (parentObject.objectType == spaceObjectType.STAR) {

			SgtProminence prominence = GetComponent<SgtProminence> ();
			prominence.Color = parentObject.color; 
			// Color is copied from the parent before its alpha is changed, so the parent's color
			// keeps its own alpha.
			prominence.Color.a = .8f;
			prominence.Brightness = 2f;
			
			SgtCorona corona = GetComponent<SgtCorona> ();
			corona.Color = parentObject.color;
			corona.Color.a = .5f;

			// The corona density runs from white at the center (time 0) to the star's color at
			// time 1, fully opaque throughout.
			GradientColorKey[] colorKey = new GradientColorKey[2];
			colorKey [0].color = Color.white;
			colorKey[0].time = 0.0f;
			colorKey [1].color = parentObject.color;
			colorKey[1].time = 1.0f;

			GradientAlphaKey[] alphaKey = new GradientAlphaKey[2];
			alphaKey [0].alpha = 1.0f;
			alphaKey[0].time = 0.0f;
			alphaKey [1].alpha = 1.0f;
			alphaKey[1].time = 1.0f;

			corona.DensityColor.SetKeys (colorKey, alphaKey);
			


			// The first ParticleSystem among the children is taken as the flares; a star prefab
			// without one makes the next line throw.
			solarFlares = this.gameObject.GetComponentInChildren<ParticleSystem> ();
			solarFlares.startColor = parentObject.color;
		} else {
			if (parentObject.hasAtmosphere ()) {
				// Clouds are inferred from child count: 3 children means atmosphere, clouds and
				// ring; 2 children with no rings means atmosphere and clouds; 2 children with
				// rings means no clouds.
				if (this.gameObject.transform.childCount > 2 || (this.gameObject.transform.childCount > 1 && !parentObject.hasRings)) {
					hasClouds = true;
				}
				atmosphereObject = this.gameObject.transform.GetChild (0).gameObject;
				atmosphereComponent = atmosphereObject.GetComponent<SgtAtmosphere> ();
				atmosphereComponent.Height = 0.03f;

				if (hasClouds) {
					cloudsObject = this.gameObject.transform.GetChild (1).gameObject;
					cloudsComponent = cloudsObject.GetComponent<SgtCloudsphere> ();
					if (tidalLockedClouds) {
						// A one-time turn that orients tidal-locked clouds before UpdateRotation
						// points their up axis.
						cloudsObject.transform.Rotate (0, (float)(180 - parentObject.longAscendingNode), 90);
					}
				} else {
					cloudsObject = null;
				}

				if (parentObject.hasRings) {
					if (hasClouds) {
						// The ring follows the atmosphere and, when present, the clouds, so its
						// index is 2 or 1.
						ringObject = this.gameObject.transform.GetChild (2).gameObject;
					} else {
						ringObject = this.gameObject.transform.GetChild (1).gameObject;
					}
				}
			} else {
				if (parentObject.hasRings) {
					// With no atmosphere the ring is the first child.
					ringObject = this.gameObject.transform.GetChild (0).gameObject;
				}
			}
			//Update Material and Segments
			if (parentObject.hasRings) {
				
				// Ring mesh, material and segments are rebuilt; a ring shadow is optional and is
				// only recalculated when present.
				ring = ringObject.GetComponent<SgtRing> ();
				ringShadow = ringObject.GetComponent<SgtRingShadow> ();
				ring.UpdateMesh ();
				ring.UpdateMaterial ();
				ring.UpdateSegments ();

				if (ringShadow != null) {
					ringShadow.CalculateShadow ();
				}
			}
		}
		transform.Rotate (0, 90, 0);
	}

	public void UpdateRotation() {
		// Only the elapsed time modulo one period counts. For example, with a 1-day period
		// (86,400,000 ms) and 90,000,000 ms elapsed, the overflow is 3,600,000 ms.
		long overflow = (Globals.timeMs - timeMs) % rotationPeriodMilliseconds;
		// Radians are converted to degrees and negated; continuing the example, the overflow gives
		// -π/12 rad, which is -15 degrees.
		double rotationAngle = (-rotation_w * overflow) * 180 / System.Math.PI;

		if (tidalLockedSurface) {
			// A tidal-locked surface is not spun; it faces its parent body, using the parent's
			// rotation axis as up.
			this.transform.LookAt (parentObject.parentSpaceObject.transform.localPosition, parentObject.parentSpaceObject.getRotationAxis());
			if (tidalLockedClouds) {
			} else {
				// timeMs is advanced here only when the clouds are not tidal-locked; otherwise the
				// overflow keeps counting from the earlier timeMs.
				timeMs = Globals.timeMs;
			}
		} else {            
			this.transform.Rotate (0f, (float)rotationAngle, 0f);
			timeMs = Globals.timeMs;
		}

		if (cloudsObject != null) {
			if (tidalLockedClouds) {
				Vector3 v = parentObject.parentSpaceObject.transform.localPosition - parentObject.transform.localPosition;
				// The clouds' up axis is aimed from this body toward its parent each call, and the
				// scaled spin is applied on top.
				cloudsObject.transform.up = v;
				cloudsObject.transform.Rotate (0f, cloudSpeedFactor * (float)rotationAngle, 0f);
			} else {
				cloudsObject.transform.Rotate (0f, cloudSpeedFactor * (float)rotationAngle, 0f);
			}
		}


	}

	public void UpdateAtmosphere() {
		//Update atmosphere
		if (atmosphereComponent != null) {

			// Only the body whose planetIndex matches the camera target's gets an atmosphere; all
			// others are hidden in the else branch.
			if (parentObject.planetIndex == Universe.spaceCameraComponent.targetComponent.planetIndex) {
				Vector3 cameraDistance = parentObject.transform.position - Universe.spaceCameraComponent.transform.position;
				// This is the camera's distance to the surface rather than to the center, since
				// the scaled radius is subtracted.
				float fadeDistance = cameraDistance.magnitude - parentObject.radius * Globals.Scale;
				// Beyond 290,000 units the atmosphere is switched off entirely.
				if (fadeDistance < 290000) {
					if (fadeDistance < 14500) {
						atmosphereComponent.Height = 0.03f;

					} else if (fadeDistance < 29000) {
						// Between 14,500 and 29,000 units the height grows linearly; at 21,750 it
						// is halfway to the far value, which scales with Globals.Scale divided by
						// MaxScale.
						atmosphereComponent.Height = 0.03f + (fadeDistance - 14500) / 14500 * 0.04f  * Globals.Scale / Constants.MaxScale;
					} else {
						// From 29,000 units out, the height stays at its maximum, 0.03 plus 0.04
						// scaled by Scale over MaxScale.
						atmosphereComponent.Height = 0.03f + 0.04f  * Globals.Scale / Constants.MaxScale;
					}

					// Outer shells are rebuilt after every height change.
					atmosphereComponent.UpdateOuters ();
					atmosphereObject.SetActive (true);
				} else {
					atmosphereObject.SetActive (false);
				}

				if (cloudsComponent != null) {
					// Cloud radius follows the same three distance bands as the atmosphere height,
					// growing by up to 0.03 scaled by Scale over MaxScale. The clouds stay active
					// even where the atmosphere is hidden beyond 290,000 units.
					if (fadeDistance < 14500) {
						cloudsComponent.Radius = 1.0025f;
					} else if (fadeDistance < 29000) {
						cloudsComponent.Radius = 1.0025f + (fadeDistance - 14500) / 14500 * 0.03f  * Globals.Scale / Constants.MaxScale;
					} else {
						cloudsComponent.Radius = 1.0025f + 0.03f * Globals.Scale / Constants.MaxScale;
					}
					// Cloud models are rebuilt after every radius change.
					cloudsComponent.UpdateModels ();
					cloudsObject.SetActive (true);
				}
			} else {
				atmosphereObject.SetActive (false);
				if (cloudsComponent != null) {
					cloudsObject.SetActive (false);
				}
			}
		}



		// The ring shadow is recalculated on every call, including for bodies without an
		// atmosphere.
		if (ringShadow != null) {
			ringShadow.CalculateShadow ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	void setRotationW(double period) {
		period = period * 3600 * 24 * 1000; //milliseconds in a day

		if (period != 0.0) {
			// For a 1-day period this gives 2π/86,400,000, about 7.27e-8 rad/ms.
			rotation_w = 2 * System.Math.PI / period;
		} else {
			rotation_w = 0;
		}

	}


	public void updateMaterials() {

		// Only stars have anything to rebuild: prominence material, mesh and planes, then the
		// corona lookup table, materials and outers.
		if (parentObject.objectType == spaceObjectType.STAR) {

			SgtProminence prominence = GetComponent<SgtProminence> ();
			SgtCorona corona = GetComponent<SgtCorona> ();

//Apply sun materials to Corona and Prominence objects
			prominence.UpdateMaterial ();

			prominence.UpdateMesh ();
			prominence.UpdatePlanes ();
			
			corona.UpdateAtmosphereLut();
			corona.UpdateMaterials ();
			corona.UpdateOuters ();

		}
	}

	//InitObjectInfo called after spaceSurface is added as a child to the new parent GameObject
	public void initObjectInfo(int uiLayer, SpaceObject parentSpaceObject, GameObject parentStar) {
		// The UI layer is applied to this object, its children and its grandchildren; deeper
		// descendants keep their layer.
		gameObject.layer = uiLayer;
		parentObject = parentSpaceObject;
		int nchildren = gameObject.transform.childCount;
		for(int i = 0 ; i < nchildren; i++) {
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			child.layer = uiLayer;
			int subchildren = child.transform.childCount;
			for (int j = 0 ; j < subchildren; j++) {
				child.transform.GetChild (j).gameObject.layer = uiLayer;
			}
		}
		// The preview body sits at the center of its new parent.
		transform.localPosition = Vector3.zero;
		if (parentObject.rotationPeriod == parentObject.translationPeriod) {
			tidalLockedSurface = true;
		}

		// The parentStar object must carry a Light, which serves as the preview's light.
		Light starLight = parentStar.GetComponent<Light> ();

		if (parentObject.objectType == spaceObjectType.STAR) {
			// A star gets a fixed 0.9 scale regardless of its radius.
			transform.localScale = 0.9f * Vector3.one;
			starLight.color = parentObject.color;

			SgtProminence prominence = GetComponent<SgtProminence> ();
			prominence = GetComponent<SgtProminence> ();
			prominence.Color = parentObject.color;
			prominence.Color.a = .8f;
			prominence.Brightness = 2f;

			SgtCorona corona = GetComponent<SgtCorona> ();
			corona.Color = parentObject.color;
			corona.Color.a = .5f;

			GradientColorKey[] colorKey = new GradientColorKey[2];
			colorKey [0].color = Color.white;
			colorKey[0].time = 0.0f;
			colorKey [1].color = parentObject.color;
			colorKey[1].time = 1.0f;

			GradientAlphaKey[] alphaKey = new GradientAlphaKey[2];
			alphaKey [0].alpha = 1.0f;
			alphaKey[0].time = 0.0f;
			alphaKey [1].alpha = 1.0f;
			alphaKey[1].time = 1.0f;

			corona.DensityColor.SetKeys (colorKey, alphaKey);
			



			solarFlares = this.gameObject.GetComponentInChildren<ParticleSystem> ();
			solarFlares.startColor = parentObject.color;



			//Apply sun materials to Corona and Prominence objects
			prominence.UpdateMaterial ();
			prominence.UpdateMesh ();
			prominence.UpdatePlanes ();
			
			corona.UpdateAtmosphereLut();
			corona.UpdateMaterials ();
			corona.UpdateOuters ();

		} else {
			// Dividing by the radius undoes the radius factor applied in init, so a scale of
			// radius r becomes 3.5.
			transform.localScale = 3.5f * transform.localScale / parentObject.radius;
			starLight.color = parentObject.parentStar.color;
			starLight.range = 1.496E+14f;
			if (parentObject.objectType == spaceObjectType.SATELLITE) {
				// A satellite is lit according to its parent planet's distance from the star; a
				// planet uses its own semimajor axis.
				starLight.intensity = parentObject.parentStar.getStarLightIntesity ((float)parentObject.parentSpaceObject.semimajorAxis);
			} else {
				starLight.intensity = parentObject.parentStar.getStarLightIntesity ((float)parentObject.semimajorAxis);
			}

			if (tidalLockedClouds) {
				// Tidal-locked previews face a fixed direction, the same one the cloud up axis
				// uses below.
				transform.forward = new Vector3 (8f, 0f, -3f);
			}
			if (parentObject.hasAtmosphere ()) {
				if (this.gameObject.transform.childCount > 2 || (this.gameObject.transform.childCount > 1 && !parentObject.hasRings)) {
					hasClouds = true;
				}
				
				atmosphereObject = this.gameObject.transform.GetChild (0).gameObject;
				SgtAtmosphere atmoComp = atmosphereObject.GetComponent<SgtAtmosphere> ();
				atmoComp.Height = 0.03f;
				atmoComp.Lights.Clear ();
				// Below this mass, the star light is added and brightness is 1; at or above it,
				// the atmosphere gets no lights and brightness 1.5.
				if (parentSpaceObject.mass < 2.46818E+28) {
					atmoComp.Lights.Add (parentStar.gameObject.GetComponent<Light> ());
					atmoComp.Brightness = 1f;
				} else {
					atmoComp.Brightness = 1.5f;
				}


				if (hasClouds) {
					cloudsObject = this.gameObject.transform.GetChild (1).gameObject;
					SgtCloudsphere cloudsComp = cloudsObject.GetComponent<SgtCloudsphere> ();
					cloudsComp.Lights.Clear ();
					cloudsComp.Lights.Add (parentStar.gameObject.GetComponent<Light> ());

					// Cloud lighting stays black up to gradient time 0.7 and ramps to white at 1;
					// the lookup table is rebuilt after the keys are set.
					GradientColorKey[] colorKey = new GradientColorKey[2];
					colorKey [0].color = Color.black;
					colorKey[0].time = 0.7f;
					colorKey [1].color = Color.white;
					colorKey[1].time = 1.0f;
					
					GradientAlphaKey[] alphaKey = new GradientAlphaKey[2];
					alphaKey [0].alpha = 1.0f;
					alphaKey[0].time = 0.0f;
					alphaKey [1].alpha = 1.0f;
					alphaKey[1].time = 1.0f;
					
					cloudsComp.LightingBrightness.SetKeys (colorKey, alphaKey);
					cloudsComp.UpdateLightingLut ();

					if (tidalLockedClouds) {
						cloudsObject.transform.forward = Vector3.up;
						cloudsObject.transform.up = new Vector3 (8f, 0f, -3f);
					}
				} else {
					cloudsObject = null;
				}
			}

			// The ring index is found the same way as in init, and the ring is lit only by the
			// preview star light.
			if (parentObject.hasRings) {

				if (parentObject.hasAtmosphere ()) {
					if (hasClouds) {
						ringObject = this.gameObject.transform.GetChild (2).gameObject;
					} else {
						ringObject = this.gameObject.transform.GetChild (1).gameObject;
					}
				} else {
					ringObject = this.gameObject.transform.GetChild (0).gameObject;
				}
				ring = ringObject.GetComponent<SgtRing> ();
				ring.Lights.Clear ();
				ring.Lights.Add (parentStar.GetComponent<Light> ());
			} 
		}
		// Slower rotators spin slower in the preview, but only with the square root of the period;
		// a negative (retrograde) period spins the other way and a period of 0 gives no spin.
		objectInfoRotationSpeed = parentObject.rotationPeriod == 0.0 ? 0f : -30f * System.Math.Sign(parentObject.rotationPeriod) / Mathf.Sqrt(Mathf.Abs((float)parentObject.rotationPeriod));
	}

	public void updateSolarFlares(bool enable) {
		if (enable) {
			// Play and Stop are called only on a change of state, so repeated calls do not restart
			// the flares.
			if (!solarFlares.isPlaying) {
				solarFlares.Play();
			}
		} else {
			if (solarFlares.isPlaying) {
				solarFlares.Stop();
			}
		}
	}

	public void AnimateObjectInfo() {
		// With tidal-locked clouds the surface stays still, and only the clouds creep by -0.05
		// times the speed factor degrees per call.
		if (tidalLockedClouds) {          
			if (cloudsObject != null) {
				cloudsObject.transform.Rotate (0f, -0.05f * cloudSpeedFactor, 0f);
			}
		} else {
			// Degrees per second divided by frames per second gives a per-frame step. For example,
			// a 1-day period gives -30 deg/s, which at 60 fps is -0.5 degrees per frame and -0.2
			// for the clouds.
			float rotationSpeed = objectInfoRotationSpeed / Globals.fps;
			transform.Rotate (0f, (float)rotationSpeed, 0f);
			if (cloudsObject != null) {
				cloudsObject.transform.Rotate (0f, cloudSpeedFactor * rotationSpeed, 0f);
			}
		}
		// Only stars have flares, so this keeps them running on every preview frame.
		if (solarFlares != null) {
			updateSolarFlares (true);
		}
	}

	public SpaceObject getParentSpaceObject() {
		return parentObject;
	}

}
