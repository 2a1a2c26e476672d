/*
 * Plays the UI clips by name at the effects volume, on the given source or on its own UI source,
 * and holds the master, effects and music volumes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    [SerializeField] private List<AudioClip> _clips;
    [SerializeField] private AudioSource _uiSource;
    [SerializeField] private AudioSource _musicSource;

    private float _sfxVolume = 1;

    private void Awake()
    {
        Instance = this;
    }

    public void UISound(string clipName, AudioSource source)
    {
        if (source == null)
        {
            source = _uiSource;
        }
        source.PlayOneShot(_clips.Find(clip => clip.name == clipName), _sfxVolume);
    }

    public void ChangeMasterVolume(float value)
    {
        AudioListener.volume = value;
    }

    public void ChangeSFXvolume(float value)
    {
        _sfxVolume = value;
    }

    public void ChangeMusicVolume(float value)
    {
        _musicSource.volume = value;
    }
}
