/*
 * Keeps the music and sound buttons' sprites in step with the saved settings. EfxChanged reads
 * both flags and picks the on or off sprite. It runs once at Start and again on each "EfxChanged"
 * notification.
 */
using UnityEngine;
using UnityEngine.UI;

public class CEfxPanel : MonoBehaviour
{
    public Sprite soundOff;
    public Sprite soundOn;
    public Sprite musicOff;
    public Sprite musicOn;

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "EfxChanged");

        EfxChanged();
    }

    void EfxChanged()
    {
        // The child buttons must be named "MusicButton" and "SoundButton".
        Button btnM = transform.FindChild("MusicButton").GetComponent< Button >();
        Button btnS = transform.FindChild("SoundButton").GetComponent< Button >();
        if (PersistentSingleton< CLogicController >.Instance.settingsData.soundOn)
        {
            btnS.image.sprite = soundOn;
        }
        else
        {
            btnS.image.sprite = soundOff;
        }

        if (PersistentSingleton< CLogicController >.Instance.settingsData.musicOn)
        {
            btnM.image.sprite = musicOn;
        }
        else
        {
            btnM.image.sprite = musicOff;
        }
    }

    void Update()
    {

    }


}
