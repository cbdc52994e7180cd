/*
 * A singleton that plays menu music and game sound effects from clip tables built in Awake.
 * Volumes load from PlayerPrefs, or are written there at 0.5 on first run. Start pushes them into
 * SoundPanel, and they come back through its events to be saved and applied to the sources. Music
 * changes when MenuManager reports a new state. Effects play on an idle pooled source, on the
 * dedicated one-shot source, or on a source the caller supplies.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
    public static SoundManager Instance { get; private set; }

    [Header("Music:")]
    public List<PanelMusic> musicForPanel;
    [Header("Sounds:")]
    public List<Sounds> soundsForGame;

    MenuState currentState;
    [Header("Audiosources:")]
    public AudioSource musicSource;
    public AudioSource[] soundSources;
    public AudioSource playerOneShotSoundSource;

    Dictionary<MenuState,AudioClip> musicDictionary = new Dictionary<MenuState, AudioClip>();
    Dictionary<SoundType, AudioClip> soundDictionary = new Dictionary<SoundType, AudioClip>();

    [Header("Sound panel:")]
    public SoundPanel soundPanel;

    float soundVolume = 0.5f;
    float musicVolume = 0.5f;
    AudioClip clip;//for sounds
    AudioClip musicClip;//for background music

	void Awake()
    {
        // Destroy takes effect at the end of the frame, so a duplicate still runs the rest of
        // Awake.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        if (!PlayerPrefs.HasKey("soundVolume"))
        {
            PlayerPrefs.SetFloat("soundVolume", soundVolume);
        }
        else
        {
            soundVolume = PlayerPrefs.GetFloat("soundVolume", 0.5f);
        }

        if (!PlayerPrefs.HasKey("musicVolume"))
        {
            PlayerPrefs.SetFloat("musicVolume", musicVolume);
        }
        else
        {
            musicVolume = PlayerPrefs.GetFloat("musicVolume", 0.5f);
        }

        if (musicForPanel.Count>0)
        {
            foreach (PanelMusic pm in musicForPanel)
            {
                // A duplicate state or sound type in the lists makes Add throw ArgumentException.
                musicDictionary.Add(pm.state, pm.clip);
            }
        }

        if (soundsForGame.Count > 0)
        {
            foreach (Sounds s in soundsForGame)
            {
                soundDictionary.Add(s.type, s.clip);
            }
        }	
	}
	
	void Start()
    {
        if (MenuManager.Instance)
        {
            currentState = MenuManager.Instance.state;
            MenuManager.Instance.setStateAction += SetMusicForPanel;
        }
        // Runs even without a MenuManager, using the enum's default state.
        SetMusicForPanel(currentState);

        if (soundPanel)
        {
            // The handlers are subscribed before the slider calls below, because those calls raise
            // the events that apply the saved volumes to the audio sources.
            soundPanel.setMusicVolumeEvent += SaveMusic;
            soundPanel.setSoundVolumeEvent += SaveSound;
            soundPanel.SetMusicButton(musicVolume > 0);
            soundPanel.SetMusicSlider(musicVolume);
            soundPanel.SetSoundButton(soundVolume > 0);
            soundPanel.SetSoundSlider(soundVolume);
        }
	}

    void SetMusicForPanel(MenuState state)
    {
        // Worked out first so the name check below is skipped when there is no current clip. A
        // track already playing under the same name is not restarted.
        bool isNull = musicSource == null || musicSource.clip == null;
        if (musicSource != null)
        {
            if (musicDictionary.TryGetValue(state, out musicClip))
            {
                if (isNull || musicSource.clip.name.CompareTo(musicClip.name)!=0)
                {
                    musicSource.Stop();
                    musicSource.clip = musicClip;
                    musicSource.Play();
                }
            }
        }
    }

    void SaveSound(float volume)
    {
        soundVolume = volume;
        PlayerPrefs.SetFloat("soundVolume", soundVolume);
        // Only these sources and the one-shot source get the sound volume. PlaySound with a
        // caller's source keeps that source's own volume.
        if (soundSources.Length>0)
        {
            foreach (AudioSource source in soundSources)
            {
                source.volume = soundVolume;
            }
        }
        if (playerOneShotSoundSource)
        {
            playerOneShotSoundSource.volume = soundVolume;
        }
    }

    void SaveMusic(float volume)
    {
        musicVolume = volume;
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
        if (musicSource)
        {
            musicSource.volume = musicVolume;
        }
    }

    public void PlaySound(SoundType type)
    {
        // The clip plays on the first source that is idle at the moment.
        if (soundSources.Length>0 && soundDictionary.ContainsKey(type))
        {
            clip = soundDictionary[type];
            if (clip != null)
            {
                // If every pooled source is busy, the sound is dropped.
                foreach (AudioSource source in soundSources)
                {
                    if (!source.isPlaying)
                    {
                        source.PlayOneShot(clip);
                        break;
                    }
                }
            }
        }
    }

    public void PlayOneShotSound(SoundType type)
    {
        if (playerOneShotSoundSource)
        {
            if (soundDictionary.ContainsKey(type))
            {
                clip = soundDictionary[type];
                if (clip != null)
                {
                    // Cuts whatever this source was playing, so only one such sound plays at a
                    // time.
                    playerOneShotSoundSource.Stop();
                    playerOneShotSoundSource.clip = clip;
                    playerOneShotSoundSource.Play();
                }
            }
        }
    }

    /// <summary>
    /// The caller's source is never reassigned. PlayOneShot layers the clip over anything already
    /// playing on it.
    /// </summary>
    public void PlaySound(SoundType type, ref AudioSource source)
    {
        if (source != null)
        {
            if (soundDictionary.ContainsKey(type))
            {
                clip = soundDictionary[type];
                if (clip != null)
                {
                    source.PlayOneShot(clip);
                }
            }
        }
    }
}
