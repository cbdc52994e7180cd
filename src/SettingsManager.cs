/*
 * Keeps sound and music volumes in PlayerPrefs under soundVolume and musicVolume, and mirrors them
 * on two sliders and two toggle buttons. Awake loads the stored values, which default to 1, into
 * the sliders and then listens for slider changes. Any change rewrites both keys and refreshes
 * both button sprites. The buttons flip a volume between 0 and 1. Instance finds the scene's
 * SettingsManager or, if there is none, creates a bare one on a new GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    static SettingsManager instance;

    [Header("GUI")]
    public Slider soundSlider;
    public Slider musicSlider;
    public Text licensesText;

    [Header("Sound")]
    public Image soundButtonImage;
    public Sprite soundSpriteOn, soundSpriteOff;

    [Header("Music")]
    public Image musicButtonImage;
    public Sprite musicSpriteOn, musicSpriteOff;

    public static SettingsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<SettingsManager>();
                if (instance == null)
                {
                    GameObject go = new GameObject("SettingsManager");
                    instance = go.AddComponent<SettingsManager>();
                }
            }

            return instance;
        }
    }

    void Awake()
    {
        // A bare instance made by Instance has no sliders to load or listen to.
        if (soundSlider == null || musicSlider == null)
        {
            return;
        }

        LoadPlayerPrefs();

        soundSlider.onValueChanged.AddListener(delegate
        {
            OnSoundValueChanged();
        });

        musicSlider.onValueChanged.AddListener(delegate
        {
            OnSoundValueChanged();
        });
    }

    void OnSoundValueChanged()
    {
        PlayerPrefs.SetFloat("soundVolume", soundSlider.value);
        PlayerPrefs.SetFloat("musicVolume", musicSlider.value);
        SetMusicButtonSprite();
        SetSoundButtonSprite();
    }

    void LoadPlayerPrefs()
    {
        // Sound and music
        soundSlider.value = PlayerPrefs.GetFloat("soundVolume", 1);
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume", 1);

        // Listeners are added only after loading, so setting the sliders here fires nothing, and
        // the sprites are refreshed by this explicit call.
        OnSoundValueChanged();
    }

    public void MusicButtonClick()
    {
        // A value above 0.1 counts as on and drops to 0; anything at or below it, such as 0.05,
        // jumps to 1.
        musicSlider.value = musicSlider.value > 0.1f ? 0 : 1;

        PlayerPrefs.SetFloat("musicVolume", musicSlider.value);

        OnSoundValueChanged();
    }

    public void SoundButtonClick()
    {
        soundSlider.value = soundSlider.value > 0.1f ? 0 : 1;

        PlayerPrefs.SetFloat("soundVolume", soundSlider.value);

        OnSoundValueChanged();
    }

    void SetSoundButtonSprite()
    {
        if (soundButtonImage && soundSpriteOn != null && soundSpriteOff != null)
        {
            // The sprite changes only when the image and both sprites are assigned; any volume
            // above 0 shows the on sprite.
            soundButtonImage.sprite = soundSlider.value > 0 ? soundSpriteOn : soundSpriteOff;
        }
    }

    void SetMusicButtonSprite()
    {
        if (musicButtonImage && musicSpriteOn != null && musicSpriteOff != null)
        {
            musicButtonImage.sprite = musicSlider.value > 0 ? musicSpriteOn : musicSpriteOff;
        }
    }
}
