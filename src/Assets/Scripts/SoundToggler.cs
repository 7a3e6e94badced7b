/*
 * Toggles sound between off and 0.5 volume, stored in PlayerPrefs under "soundVolume" with 0.5 as
 * the default. The on and off icons and the optional audio source's volume follow the stored
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundToggler : MonoBehaviour {
    public Image soundOnImage;
    public Image soundOffImage;

    public AudioSource source;
    
    void Start() {
        UpdateSound();
    }

    public void OnClick() {
        // Any nonzero stored value turns the sound off, and zero restores 0.5.
        float newValue = PlayerPrefs.GetFloat("soundVolume", 0.5f) != 0 ? 0f : 0.5f;
        PlayerPrefs.SetFloat("soundVolume", newValue);
        UpdateSound();
    }

    public void UpdateSound() {
        float soundValue = PlayerPrefs.GetFloat("soundVolume", 0.5f);
        if (soundValue == 0f) {
            soundOnImage.gameObject.SetActive(false);
            soundOffImage.gameObject.SetActive(true);
        } else {
            soundOnImage.gameObject.SetActive(true);
            soundOffImage.gameObject.SetActive(false);
        }
        if (source != null) {
            source.volume = soundValue;
        }
    }
}
