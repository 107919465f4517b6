/*
 * Reads the saved sound setting once at start, stores it in Globals.soundEnabled and shows the
 * matching on or off child button.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour
{
    private GameObject buttonMusicOn;
    private GameObject buttonMusicOff;

    // Start is called before the first frame update
    void Start()
    {
        this.buttonMusicOn = this.transform.GetChild(0).gameObject;
        this.buttonMusicOff = this.transform.GetChild(1).gameObject;

        // Only a stored 0 disables sound; any other value, or no stored value, enables it.
        if(PlayerPrefs.GetInt("SoundEnabled", 1) == 0)
        {
            Globals.soundEnabled = false;
        }
        else
        {
            Globals.soundEnabled = true;
        }

        if(Globals.soundEnabled)
        {
            this.buttonMusicOn.SetActive(true);
            this.buttonMusicOff.SetActive(false);
        }
        else
        {
            this.buttonMusicOn.SetActive(false);
            this.buttonMusicOff.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
