/*
 * Loads the saved sound and music volumes from PlayerPrefs, using 0.4 when a key is absent. It
 * then applies them to MusicController and the sliders, and writes later slider changes back. Each
 * label shows its value as a rounded percentage.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VolumeController : MonoBehaviour
{
    public Slider SoundSlider;
    public TextMeshProUGUI SoundText;
    public Slider MusicSlider;
    public TextMeshProUGUI MusicText;
    private void Start()
    {
        // The default is stored first, so the GetFloat reads below always find a saved value.
        if (!PlayerPrefs.HasKey("SoundVolume"))
        {
            PlayerPrefs.SetFloat("SoundVolume", 0.4f);
        }
        MusicController.Instance.SetSoundVolume(PlayerPrefs.GetFloat("SoundVolume"));
        SoundSlider.value = PlayerPrefs.GetFloat("SoundVolume");
        // For example, 0.4 becomes 40 and shows as "40%".
        SoundText.text = Mathf.Round(SoundSlider.value * 100).ToString() + "%";

        if (!PlayerPrefs.HasKey("MusicVolume"))
        {
            PlayerPrefs.SetFloat("MusicVolume", 0.4f);
        }
        MusicController.Instance.SetVolume(PlayerPrefs.GetFloat("MusicVolume"));
        MusicSlider.value = PlayerPrefs.GetFloat("MusicVolume");
        MusicText.text = Mathf.Round(MusicSlider.value * 100).ToString() + "%";

        // Saving here persists any defaults that were just written on first run.
        PlayerPrefs.Save();
    }
    public void UpdateVolume()
    {
        SoundText.text = Mathf.Round(SoundSlider.value * 100).ToString() + "%";

        // The field is set and SetSoundVolume is also called, so both the stored value and the
        // applied volume follow the slider.
        MusicController.Instance.SoundVolume = SoundSlider.value;
        PlayerPrefs.SetFloat("SoundVolume", SoundSlider.value);

        PlayerPrefs.Save();

        MusicController.Instance.SetSoundVolume(SoundSlider.value);
    }
    public void UpdateMusicVolume()
    {
        MusicText.text = Mathf.Round(MusicSlider.value * 100).ToString() + "%";

        MusicController.Instance.Volume = MusicSlider.value;
        // Saving on every change means the last slider value is restored the next time Start runs.
        PlayerPrefs.SetFloat("MusicVolume", MusicSlider.value);

        PlayerPrefs.Save();

        MusicController.Instance.SetVolume(MusicSlider.value);
    }
}
