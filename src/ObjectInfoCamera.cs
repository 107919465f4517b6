/*
 * Displays the surface of the space camera's current target in a separate info view. Start
 * registers this camera in Universe, caches the pivot and parent-star children, and then hides the
 * camera. LoadObject hangs the given surface under the pivot and shows the parent star unless the
 * target is itself a star. ClearObject destroys that surface again. Update animates the surface
 * and starts or stops the music with the sound setting.
 */
using UnityEngine;


public class ObjectInfoCamera : MonoBehaviour
{

    GameObject pivotObject;
    SpaceSurface targetSurface;
    GameObject parentStar;
    AudioSource music;

    // Use this for initialization
    void Start ()
    {
        Universe.objectInfoCamera = this.gameObject;
        Universe.objectInfoCameraComponent = this.GetComponent<ObjectInfoCamera>();
        pivotObject = this.gameObject.transform.GetChild(0).gameObject;
        parentStar = this.gameObject.transform.GetChild(1).gameObject;
        this.gameObject.SetActive(false);

        music = this.GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        if (targetSurface != null)
        {
            targetSurface.AnimateObjectInfo();
        }    
        if (Globals.soundEnabled)
        {
            if (!music.isPlaying)
            {
                music.Play();
            }
        }
        else
        {
            if (music.isPlaying)
            {
                music.Stop();
            }
        }
    }

    public void LoadObject(GameObject target)
    {
        target.transform.SetParent(pivotObject.transform);
        targetSurface = target.GetComponent<SpaceSurface>();
        // The info is read from the space camera's target, not from the passed object.
        targetSurface.initObjectInfo(this.gameObject.layer, Universe.spaceCameraComponent.targetComponent, parentStar);
        if (Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.STAR)
        {
            parentStar.SetActive(false);
        }
        else
        {
            parentStar.SetActive(true);
        }
    }

    public void ClearObject()
    {
        // Destroys the surface attached by LoadObject; GetChild throws if the pivot has no child.
        Destroy(pivotObject.gameObject.transform.GetChild(0).gameObject);
    }
}
