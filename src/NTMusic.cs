/*
 * Plays looping background music through one object that survives scene loads. The first instance
 * becomes the static instance. A later one with the same clip and local volume destroys itself,
 * while one with a different clip or local volume destroys and replaces the old one. Output volume
 * is the saved "music_volume" (default 0.5) times the local volume, for example 0.5 × 0.6 = 0.3.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class NTMusic : MonoBehaviour
{
    private AudioSource _audio;
    /// <summary>
    /// The flag is static and shared across instances; Pause leaves it true, while Stop clears it.
    /// </summary>
    private static bool _playing;
    private static NTMusic _instance;

    [SerializeField]
    private float _localVolume = 1f;
    public float localVolume
    {
        get { return _localVolume; }
        set
        {
            _localVolume = value;
            audio.volume = volume * _localVolume;
        }
    }

    public AudioSource audio
    {
        get
        {
            if (_audio == null)
            {
                _audio = GetComponent<AudioSource>();
            }
            return _audio;
        }
    }

    public static bool playing
    {
        get
        {
            return _playing;
        }
    }

    public static NTMusic instance
    {
        get
        {
            return _instance;
        }
    }

    public static float volume
    {
        get
        {
            return PlayerPrefs.GetFloat("music_volume", 0.5f);
        }
        set
        {
            float vol = Mathf.Clamp01(value);
            PlayerPrefs.SetFloat("music_volume", vol);
            // This needs an existing instance; with none, this line throws after the value is
            // already saved.
            _instance.audio.volume = vol * _instance.localVolume;
        }
    }

    private void Awake()
    {
        audio.playOnAwake = false;
        audio.loop = true;
        audio.spatialBlend = 0;
        audio.volume = volume * localVolume;

        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            Play();
            return;
        }

        // A match keeps the old object, so the same track continues without restarting across
        // scene loads.
        if (_instance.audio.clip == this.audio.clip && _instance.localVolume == localVolume)
        {
            Destroy(gameObject);
            return;
        }

        // This clears the shared flag, so the Play below starts the new clip from the beginning.
        Stop();
        Destroy(_instance.gameObject);
        _instance = this;
        DontDestroyOnLoad(gameObject);
        Play();
    }


    public void Play()
    {
        // The flag being set while the source is silent means a Pause happened, so playback
        // resumes where it stopped; in every other case the clip restarts.
        if (_playing && !audio.isPlaying)
        {

            audio.volume = volume * localVolume;
            audio.UnPause();
            return;
        }
        _playing = true;
        audio.volume = volume * localVolume;
        audio.Play();
    }

    public void Pause()
    {
        audio.Pause();

    }

    public void UnPause()
    {
        audio.volume = volume * localVolume;
        audio.UnPause();

    }

    public void Stop()
    {
        audio.Stop();
        _playing = false;
    }

    public void SetAudioClip(AudioClip clip)
    {
        if (playing)
        {
            audio.Stop();
        }
        audio.clip = clip;
        if (playing)
        {
            audio.Play();
        }
    }
}
