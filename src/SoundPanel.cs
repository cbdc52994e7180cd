/*
 * Connects the sound and music sliders and toggle buttons. Slider changes and button clicks send
 * the volume out through setSoundVolumeEvent and setMusicVolumeEvent, and the button sprite
 * switches between on and off. A button click toggles between full volume 1 and silence 0.
 * SoundManager subscribes to the events and pushes saved values in through the SetXSlider and
 * SetXButton methods. The panel also shows the trimmed license text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// For controll sound panel.
/// </summary>
public class SoundPanel : MonoBehaviour 
{
    public Action<float> setSoundVolumeEvent;
    public Action<float> setMusicVolumeEvent;
    public Action clickSoundButtonEvent;
    public Action clickMusicButtonEvent;

    [Header("Sliders")]
    public Slider SoundSlider;
    public Slider MusicSlider;
    [Header("Sound")]
    public Button SoundButton;
    public Image SoundButtonImage;
    public Sprite SoundOn;
    public Sprite SoundOff;
    [Header("Music")]
    public Button MusicButton;
    public Image MusicButtonImage;
    public Sprite MusicOn;
    public Sprite MusicOff;

    bool isSound = false;
    bool isMusic = false;

    [Header("License")]
    public Text licenseText;
    [Multiline]
    public string license = string.Empty;

	void Awake () 
    {
        if (SoundSlider)
        {
            SoundSlider.onValueChanged.AddListener(SetSoundVolume);
        }
        if (MusicSlider)
        {
            MusicSlider.onValueChanged.AddListener(SetMusicVolume);
        }

        if (SoundButton)
        {
            SoundButton.onClick.AddListener(ClickSoundButton);
        }
        if (MusicButton)
        {
            MusicButton.onClick.AddListener(ClickMusicButton);
        }

        // Both buttons start as on until SoundManager pushes the saved state in its Start.
        SetMusicButton(true);
        SetSoundButton(true);

        // Trimming happens only for non-empty text. Empty text leaves licenseText unchanged.
        if (licenseText && license.Length>0)
        {
            license = license.Trim();
            licenseText.text = license;
        }
	}

    void SetSoundVolume(float volume)
    {
        if (setSoundVolumeEvent != null)
        {
            setSoundVolumeEvent(volume);
        }

        SetSoundButton(volume > 0);
    }

    void SetMusicVolume(float volume)
    {
        if (setMusicVolumeEvent != null)
        {
            setMusicVolumeEvent(volume);
        }

        SetMusicButton(volume > 0);
    }
  
    public void SetSoundButton(bool isSoundOn)
    {
        isSound = isSoundOn;
        if (SoundButtonImage)
        {
            // If sound is on but SoundOn is missing, the SoundOff sprite is shown.
            if (isSound && SoundOn)
            {
                SoundButtonImage.sprite = SoundOn;
            }
            else if(SoundOff)
            {
                SoundButtonImage.sprite = SoundOff;
            }
        }
    }

    public void SetMusicButton(bool isMusicOn)
    {
        isMusic = isMusicOn;
        if (MusicButtonImage)
        {
            if (isMusic && MusicOn)
            {
                MusicButtonImage.sprite = MusicOn;
            }
            else if (MusicOff)
            {
                MusicButtonImage.sprite = MusicOff;
            }
        }
    }

    /// <summary>
    /// Setting the slider value raises onValueChanged when the value differs, which runs
    /// SetSoundVolume and its event. The direct call below then raises the event again, so
    /// listeners can receive the same volume twice.
    /// </summary>
    public void SetSoundSlider(float volume)
    {
        if (SoundSlider)
        {
            SoundSlider.value = volume;
        }
        if (setSoundVolumeEvent != null)
        {
            setSoundVolumeEvent(volume);
        }
    }

    /// <summary>
    /// Same double notification as SetSoundSlider, here for music listeners.
    /// </summary>
    public void SetMusicSlider(float volume)
    {
        if (MusicSlider)
        {
            MusicSlider.value = volume;
        }
        if (setMusicVolumeEvent != null)
        {
            setMusicVolumeEvent(volume);
        }
    }

    /// <summary>
    /// The click does not restore the previous level. Example: at 0.4 and on, a click sets 0; a
    /// second click sets 1, not 0.4.
    /// </summary>
    public void ClickSoundButton()
    {
        isSound = !isSound;
        SetSoundButton(isSound);
        SetSoundSlider(isSound ? 1 : 0);

        if (clickSoundButtonEvent != null)
        {
            clickSoundButtonEvent();
        }
    }

    /// <summary>
    /// Music works like the sound button: off gives 0 and on gives full volume 1.
    /// </summary>
    public void ClickMusicButton()
    {
        isMusic = !isMusic;
        SetMusicButton(isMusic);
        SetMusicSlider(isMusic ? 1 : 0);

        if (clickMusicButtonEvent != null)
        {
            clickMusicButtonEvent();
        }
    }	
}
