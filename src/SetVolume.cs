/*
 * Converts the linear values of three UI sliders into decibel levels and writes them to exposed
 * parameters on one audio mixer.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SetVolume : MonoBehaviour
{
    public AudioMixer mixer;

    public void SetMaster(float sliderValue)
    {
        // The level is 20·log10 of the slider value, so 1 gives 0 dB and 0.5 gives about -6 dB.
        mixer.SetFloat("MasterVolume", Mathf.Log10(sliderValue)*20);
    }
    public void SetMusic(float sliderValue)
    {
        mixer.SetFloat("MusicVolume", Mathf.Log10(sliderValue) * 20);
    }
    public void SetSound(float sliderValue)
    {
        mixer.SetFloat("SoundVolume", Mathf.Log10(sliderValue) * 20);
    }
}
