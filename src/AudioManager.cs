/*
 * Keeps one audio object alive across scene loads. It plays background music, one-shot effects and
 * UI sounds through three separate AudioSource components. Awake lets only the first instance
 * survive, publishes it through Instance, makes sure every source exists and pushes the stored
 * volumes onto them. Start can then begin a random track. Each volume setter clamps its value and
 * writes it straight to its source. Repeated UI sounds run as a coroutine over a clip list that
 * this component refills on each request.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to reach Awake and null until then; later copies destroy
    /// themselves before touching it.
    /// </summary>
    public static AudioManager Instance { get; private set; }

    [Header("Audio Sources")]
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource sfxSource;
    [SerializeField] private AudioSource uiSource;

    [Header("Background Music")]
    [SerializeField] private List<AudioClip> backgroundMusicTracks = new List<AudioClip>();
    [SerializeField] private bool playMusicOnStart = true;
    [SerializeField] private bool loopMusic = true;

    [Header("Volumes")]
    [Range(0f, 1f)]
    [SerializeField] private float musicVolume = 1f;
    [Range(0f, 1f)]
    [SerializeField] private float sfxVolume = 1f;
    [Range(0f, 1f)]
    [SerializeField] private float uiVolume = 1f;

    List<AudioClip> audioClips = new List<AudioClip>();

    private void Awake()
    {
        // A second manager, for example one placed in a scene loaded later, removes its whole
        // GameObject and returns before replacing Instance or creating sources.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // Sources must exist before ApplyVolumes runs, because it writes to all three without
        // checking them for null.
        EnsureSources();
        ApplyVolumes();
    }

    private void Start()
    {
        if (playMusicOnStart)
        {
            PlayRandomBackgroundMusic();
        }
    }

    public void PlayRandomBackgroundMusic()
    {
        if (backgroundMusicTracks.Count == 0)
        {
            return;
        }

        // Random.Range with int bounds excludes the maximum, so with three tracks the index is 0,
        // 1 or 2.
        int trackIndex = Random.Range(0, backgroundMusicTracks.Count);
        PlayBackgroundMusic(trackIndex);
    }

    public void PlayBackgroundMusic(int trackIndex)
    {
        // An out-of-range index or an empty slot in the list leaves whatever is already playing
        // untouched.
        if (trackIndex < 0 || trackIndex >= backgroundMusicTracks.Count || backgroundMusicTracks[trackIndex] == null)
        {
            return;
        }

        musicSource.clip = backgroundMusicTracks[trackIndex];
        // The loop flag is rewritten on every play, replacing the value GetOrCreateSource set.
        musicSource.loop = loopMusic;
        musicSource.Play();
    }

    public void PlaySFX(AudioClip clip)
    {
        if (clip != null)
        {
            // PlayOneShot lets several effects overlap on one source without replacing its
            // assigned clip.
            sfxSource.PlayOneShot(clip);
        }
    }

    public void PlayUISound(AudioClip clip)
    {
        if (clip != null)
        {
            uiSource.PlayOneShot(clip);
        }
    }

    public void PlayUISoundMultiple(AudioClip clip, int howMany)
    {
        // The shared list is refilled on each call, so a sequence still playing is stopped first.
        // A howMany of zero or less queues nothing.
        StopAllCoroutines();
        audioClips.Clear();
        for (int i = 0; i < howMany; i++)
        {
            audioClips.Add(clip);
        }
        StartCoroutine(PlayAudioSequentially());

    }

    /// <summary>
    /// Unlike PlayOneShot, this assigns each clip to uiSource and waits for it, so the clips never
    /// overlap.
    /// </summary>
    System.Collections.IEnumerator PlayAudioSequentially()
    {
        //Go through each audio clip in the list
        for (int i = 0; i < audioClips.Count; i++)
        {
            //Assign the current AudioClip to the audiosource
            uiSource.clip = audioClips[i];

            //Play the audio source
            uiSource.Play();

            //Wait for the length of the AudioClip
            while (uiSource.isPlaying)
            {
                yield return null;
            }
        }
    }

    public float GetMusicVolume()
    {
        return musicVolume;
    }

    public float GetSfxVolume()
    {
        return sfxVolume;
    }

    public float GetUiVolume()
    {
        return uiVolume;
    }

    public void SetMusicVolume(float value)
    {
        // Clamp01 keeps the stored and applied volume within 0 to 1, so 1.4 becomes 1 and -0.2
        // becomes 0.
        musicVolume = Mathf.Clamp01(value);
        musicSource.volume = musicVolume;
    }

    public void SetSfxVolume(float value)
    {
        sfxVolume = Mathf.Clamp01(value);
        sfxSource.volume = sfxVolume;
    }

    public void SetUiVolume(float value)
    {
        uiVolume = Mathf.Clamp01(value);
        uiSource.volume = uiVolume;
    }

    private void EnsureSources()
    {
        musicSource = GetOrCreateSource(musicSource, "MusicSource", true);
        sfxSource = GetOrCreateSource(sfxSource, "SfxSource", false);
        uiSource = GetOrCreateSource(uiSource, "UiSource", false);
    }

    /// <summary>
    /// Returns the given source, or creates one on a new child GameObject when none was assigned,
    /// so the source moves and persists with the manager.
    /// </summary>
    private AudioSource GetOrCreateSource(AudioSource source, string sourceName, bool loop)
    {
        if (source == null)
        {
            GameObject audioSourceObject = new GameObject(sourceName);
            audioSourceObject.transform.SetParent(transform);
            source = audioSourceObject.AddComponent<AudioSource>();
        }

        source.playOnAwake = false;
        source.loop = loop;
        // Only the looping music source gets its stored volume here; the other two start at 1
        // until ApplyVolumes sets them right after.
        source.volume = loop ? musicVolume : 1f;
        return source;
    }

    private void ApplyVolumes()
    {
        musicSource.volume = musicVolume;
        sfxSource.volume = sfxVolume;
        uiSource.volume = uiVolume;
    }
}
