/*
 * Polls two sliders every physics step and pushes only the values that changed into Config.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigController : MonoBehaviour
{
    public Slider sensitivityBar;
    public Slider backgroundVolumeBar;
    private float sensitivityValue;
    private float backgroundVolumeValue;

    void Start() {
        sensitivityValue = sensitivityBar.value;
        backgroundVolumeValue = backgroundVolumeBar.value;
    }

    void FixedUpdate()
    {
        if (sensitivityBar.value != sensitivityValue) {
            sensitivityValue = sensitivityBar.value;
            // Both axes get five times the slider value, so a slider at 0.2 gives a sensitivity of
            // 1.
            Config.sensitivityX = sensitivityValue*5;
            Config.sensitivityY = sensitivityValue*5;
        }
        if(backgroundVolumeBar.value != backgroundVolumeValue) {
            backgroundVolumeValue = backgroundVolumeBar.value;
            // The value goes straight to the music object's AudioSource volume.
            Config.SetSoundVolume(backgroundVolumeValue);
        }
    }
}
