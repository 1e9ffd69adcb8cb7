using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VolumeController : MonoBehaviour
{
    public Slider SoundSlider;
    public TextMeshProUGUI SoundText;
    private string SoundTextToDisplay;
    public Slider MusicSlider;
    public TextMeshProUGUI MusicText;
    private string MusicTextToDisplay;
    private void Start()
    {
        if (!PlayerPrefs.HasKey("SoundVolume"))
        {
            PlayerPrefs.SetFloat("SoundVolume", 0.4f);
        }
        MusicController.Instance.SetSoundVolume(PlayerPrefs.GetFloat("SoundVolume"));
        SoundSlider.value = PlayerPrefs.GetFloat("SoundVolume");
        SoundTextToDisplay = Mathf.Round(SoundSlider.value * 100).ToString() + "%";
        SoundText.text = SoundTextToDisplay;

        if (!PlayerPrefs.HasKey("MusicVolume"))
        {
            PlayerPrefs.SetFloat("MusicVolume", 0.4f);
        }
        MusicController.Instance.SetVolume(PlayerPrefs.GetFloat("MusicVolume"));
        MusicSlider.value = PlayerPrefs.GetFloat("MusicVolume");
        MusicTextToDisplay = Mathf.Round(MusicSlider.value * 100).ToString() + "%";
        MusicText.text = MusicTextToDisplay;

        PlayerPrefs.Save();
    }
    public void UpdateVolume()
    {
        SoundTextToDisplay = Mathf.Round(SoundSlider.value * 100).ToString() + "%";
        SoundText.text = SoundTextToDisplay;

        MusicController.Instance.SoundVolume = SoundSlider.value;
        PlayerPrefs.SetFloat("SoundVolume", SoundSlider.value);

        PlayerPrefs.Save();

        MusicController.Instance.SetSoundVolume(SoundSlider.value);
    }
    public void UpdateMusicVolume()
    {
        MusicTextToDisplay = Mathf.Round(MusicSlider.value * 100).ToString() + "%";
        MusicText.text = MusicTextToDisplay;

        MusicController.Instance.Volume = MusicSlider.value;
        PlayerPrefs.SetFloat("MusicVolume", MusicSlider.value);

        PlayerPrefs.Save();

        MusicController.Instance.SetVolume(MusicSlider.value);
    }
}
