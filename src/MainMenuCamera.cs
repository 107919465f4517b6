/*
 * Shows a randomly chosen planet surface as a menu backdrop. Start registers this camera in
 * Universe, caches its first two children as the pivot and the parent star, and then hides the
 * camera. LoadRandomObject hangs a new surface under the pivot, and ClearObject destroys it again.
 * Update animates the surface outside the main screen view and keeps the music in step with the
 * sound setting.
 */
using UnityEngine;

public class MainMenuCamera : MonoBehaviour {

    GameObject pivotObject;
    SpaceSurface targetSurface;
    GameObject parentStar;
    GameObject targetGameObject;
    AudioSource music;

    // Use this for initialization
    void Start () {
        Universe.mainMenuCamera = this.gameObject;
        Universe.mainMenuCameraComponent = this.GetComponent<MainMenuCamera>();
        pivotObject = this.gameObject.transform.GetChild(0).gameObject;
        parentStar = this.gameObject.transform.GetChild(1).gameObject;
        this.gameObject.SetActive(false);
        music = this.GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        if (targetSurface != null && !Globals.mainScreenView)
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

    public void LoadRandomObject()
    {
        SpaceObject obj = Universe.getRandomPlanet();
        targetGameObject = obj.getSurfaceInstance();
        targetGameObject.transform.SetParent(pivotObject.transform);
        // Resetting the pivot undoes the -200 degree turn that ClearObject applies, so each planet
        // starts from the same orientation.
        pivotObject.transform.localRotation = Quaternion.identity;
        targetSurface = targetGameObject.GetComponent<SpaceSurface>();
        targetSurface.initObjectInfo(this.gameObject.layer, obj, parentStar);
        parentStar.SetActive(true);
    }

    public void ClearObject()
    {
        // Destroys the pivot's first child, which is the surface attached by LoadRandomObject.
        Destroy(pivotObject.gameObject.transform.GetChild(0).gameObject);
        pivotObject.transform.Rotate(0f, -200f, 0f);
    }
}
