/*
 * Registers each sound in a static dictionary keyed by its GameObject name, so other code can
 * fetch and play it through GetSound. A global "sound_volume" (default 1) is saved in PlayerPrefs
 * and multiplied by each sound's local volume, and setting it updates every registered sound.
 * Looping sounds can be paused, resumed or stopped together through the static methods.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class NTSound : MonoBehaviour
{
    private AudioSource _audio;
    /// <summary>
    /// The first Awake creates the dictionary. Until then GetSound and the volume setter throw,
    /// while the *AllLoops methods check for null.
    /// </summary>
    private static Dictionary<string, NTSound> dictionary;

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

    public bool is3D;
    /// <summary>
    /// Leave this false on looping sounds that exist more than once, so each copy gets its own
    /// dictionary entry.
    /// </summary>
    public bool isUnique;

    public static NTSound GetSound(string name)
    {
        if (dictionary.ContainsKey(name) == false)
        {
            Debug.LogError("NTSound " + name + " not found in scene!");
            return null;
        }
        return dictionary[name];
    }

    public static float volume
    {
        get
        {
            return PlayerPrefs.GetFloat("sound_volume", 1f);
        }
        set
        {
            float vol = Mathf.Clamp01(value);
            PlayerPrefs.SetFloat("sound_volume", vol);
            foreach (var snd in dictionary)
            {
                snd.Value.audio.volume = vol * snd.Value.localVolume;
            }
        }
    }

    private void Awake()
    {
        if (dictionary == null)
        {
            dictionary = new Dictionary<string, NTSound>();
        }

        // Assigning name renames the GameObject, for example "Engine" becomes "Engine (<instance
        // id>)". It must happen before the key check below so the copies no longer collide.
        if (!isUnique && audio.loop)
        {
            name += string.Format(" ({0})", gameObject.GetInstanceID());
        }

        // On a name clash the first object keeps the entry, and this one is reachable neither by
        // GetSound nor by the volume setter.
        if (dictionary.ContainsKey(gameObject.name) == false)
        {
            dictionary.Add(this.gameObject.name, this);
        }

        audio.playOnAwake = false;
        audio.spatialBlend = is3D ? 1f : 0f;
        audio.volume = volume * localVolume;
    }

    public void PlayOneShot()
    {
        // Clearing loop keeps one-shot sources out of the *AllLoops methods.
        audio.loop = false;
        audio.PlayOneShot(audio.clip);

    }

    public void PlayLoop()
    {
        audio.loop = true;
        audio.Play();
    }

    public void Stop()
    {
        audio.Stop();
    }


    private void OnDestroy()
    {
        // Removes the entry of this name only when it is this sound's, so a registered object must
        // keep its name while alive.
        if (dictionary.ContainsKey(gameObject.name) && dictionary[gameObject.name] == this)
        {
            dictionary.Remove(gameObject.name);
        }
    }

    public static void PauseAllLoops()
    {
        if (dictionary != null)
        {
            foreach (var snd in dictionary)
            {
                if (snd.Value.audio.isPlaying && snd.Value.audio.loop)
                {
                    snd.Value.audio.Pause();
                }
            }
        }
    }

    public static void UnpauseAllLoops()
    {
        if (dictionary != null)
        {
            foreach (var snd in dictionary)
            {
                // isPlaying is not checked here because a paused source reports false.
                if (snd.Value.audio.loop)
                {
                    snd.Value.audio.UnPause();
                }
            }
        }
    }

    public static void StopAllLoops()
    {
        if (dictionary != null)
        {
            foreach (var snd in dictionary)
            {
                if (snd.Value.audio.isPlaying && snd.Value.audio.loop)
                {
                    snd.Value.Stop();
                }
            }
        }
    }

}
