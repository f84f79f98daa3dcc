/*
 * Binds three UI sliders to the audio manager's volumes. On Start each slider gets a 0 to 1 range,
 * shows the current volume and is wired to the matching setter. If no manager instance exists yet,
 * nothing is wired.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioVolumeMenu : MonoBehaviour
{
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private Slider uiSlider;

    private void Start()
    {
        if (AudioManager.Instance == null)
        {
            return;
        }

        ConfigureSlider(musicSlider, AudioManager.Instance.GetMusicVolume(), AudioManager.Instance.SetMusicVolume);
        ConfigureSlider(sfxSlider, AudioManager.Instance.GetSfxVolume(), AudioManager.Instance.SetSfxVolume);
        ConfigureSlider(uiSlider, AudioManager.Instance.GetUiVolume(), AudioManager.Instance.SetUiVolume);
    }

    private void ConfigureSlider(Slider slider, float value, UnityEngine.Events.UnityAction<float> callback)
    {
        if (slider == null)
        {
            return;
        }

        slider.minValue = 0f;
        slider.maxValue = 1f;
        // Showing the value without notifying keeps the setup from calling the setter back with
        // the value it just read.
        slider.SetValueWithoutNotify(value);
        slider.onValueChanged.AddListener(callback);
    }
}
