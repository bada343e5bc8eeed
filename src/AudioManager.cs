/*
 * Plays music on one shared AudioSource and sound effects on short-lived copies of a prefab,
 * looking clips up by name in two inspector-filled lists. Other scripts reach it through the
 * static instance, so an AudioManager must have run Awake before anyone calls PlaySFX. A new music
 * clip replaces the one playing, while each effect gets its own object, so effects can overlap.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance = null;

    [SerializeField] private AudioSource musicAudioSource;
    [SerializeField] private GameObject sfxPrefab;
    [SerializeField] public List<AudioClipPair> musicClips;
    [SerializeField] public List<AudioClipPair> sfxClips;

    public static AudioManager instance => _instance;

    private void Awake()
    {
        // The first instance to wake keeps the slot; a later one leaves it unchanged and is not
        // removed.
        if (instance == null)
        {
            _instance = this;
        }
    }

    public void PlayMusic(string musicName)
    {
        if (musicClips.Count > 0)
        {
            // Single needs exactly one pair with this name and throws otherwise, so names in each
            // list must be unique and the requested name must be present.
            AudioClipPair result = musicClips.Single(x => x.name == musicName);
            if (result != null)
            {
                PlayMusic(result.clip);
            }
        }
    }

    public void PlayMusic(AudioClip musicClip)
    {
        musicAudioSource.clip = musicClip;
        musicAudioSource.Play();
    }

    public void StopMusic()
    {
        musicAudioSource.Stop();
    }

    public void PlaySFX(string audioName)
    {
        if (sfxClips.Count > 0)
        {
            AudioClipPair result = sfxClips.Single(x => x.name == audioName);
            if (result != null)
            {
                PlaySFX(result.clip);
            }
        }
    }

    public void PlaySFX(AudioClip audioClip)
    {
        // The prefab needs an AudioSource component; the copy is parented under this object and
        // scheduled for removal after the clip's length in seconds.
        GameObject newSFX = Instantiate(sfxPrefab);
        newSFX.transform.parent = gameObject.transform;
        Destroy(newSFX, audioClip.length);
        AudioSource audioSource = newSFX.GetComponent<AudioSource>();
        audioSource.clip = audioClip;
        audioSource.Play();
    }

    [System.Serializable]
    public class AudioClipPair
    {
        public string name;
        public AudioClip clip;
    }
}
