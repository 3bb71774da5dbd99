/*
 * Builds a canvas with a SetVolume, a ShowSettingValues and a Master slider whose change event
 * calls both. It then sets the slider through an engine command and checks the mixer's
 * MasterVolume and the shown text. The expected -20 matches 20 × log10(0.1). A minValue of 0.0001
 * keeps the slider above zero, where a logarithm has no value.
 */
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("engine")]
public class ServicesTests
{
    [Fact]
    public void SettingASliderSetsTheMixerVolumeAndShowsTheValue()
    {
        var mixer = new UnityEngine.Audio.AudioMixer();
        TestScene.Load(() =>
        {
            var canvas = TestScene.Add<Canvas>("Canvas");
            var volume = TestScene.Add<SetVolume>("Settings", canvas.transform);
            volume.mixer = mixer;
            var shown = volume.gameObject.AddComponent<ShowSettingValues>();
            shown.masterValue = TestScene.Add<TextMeshProUGUI>("MasterValue", volume.transform);
            var slider = TestScene.Add<Slider>("Master", volume.transform);
            slider.minValue = 0.0001f;
            slider.value = 1f;
            slider.onValueChanged.AddListener(volume.SetMaster);
            slider.onValueChanged.AddListener(shown.setMasterValue);
        });
        Engine.Command("set Canvas/Settings/Master 0.1");
        Assert.True(mixer.GetFloat("MasterVolume", out float db));
        Assert.Equal(-20f, db, 3);
        Assert.Contains("Canvas/Settings/MasterValue: " + string.Format("{0:N2}", 0.1f), Screen.Show());
    }
}
