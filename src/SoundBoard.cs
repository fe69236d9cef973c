/*
 * Keeps one audio player alive across scene loads and exposes it through static members, so any
 * code can switch music, play effects or toggle either channel without holding a reference. Awake
 * of the first instance fills the static sources and clip arrays, and each static method returns
 * early while its source is still null. Music and effect on/off choices are saved to PlayerPrefs
 * as 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundBoard : MonoBehaviour
{
    public AudioClip[] backgroundSongs;
    public AudioClip[] soundEffects;
    public static AudioSource musicAudioSource;
    public static AudioSource effectsAudioSource;
    static AudioClip[] staticEffects;

    static AudioClip[] staticMusic;
    public static SoundBoard instance = null;
    public static bool musicEnabled { get; set; }
    public static bool soundEnabled { get; set; }

    void AddClickEffect()
    {
    }

    private void Awake()
    {
        // Only the first instance registers; a later copy returns here, leaving the statics on the
        // first one's children and clips.
        if(instance != null)
        { 
            return;
        }
        instance = this;
        
        // Child 0 must carry the music AudioSource and child 1 the effects AudioSource.
        musicAudioSource = transform.GetChild(0).GetComponent<AudioSource>();
        effectsAudioSource = transform.GetChild(1).GetComponent<AudioSource>();

        // Copying into static arrays lets the static methods reach the clips without an instance.
        staticEffects = new AudioClip[soundEffects.Length];
        for(int i = 0; i < soundEffects.Length; i++) {
            staticEffects[i] = soundEffects[i];
        }

        staticMusic = new AudioClip[backgroundSongs.Length];       
        for(int i = 0; i < backgroundSongs.Length; i++) {
            staticMusic[i] = backgroundSongs[i];
        }
        // Only soundEnabled is set here; musicEnabled keeps the default false.
        soundEnabled = true;
        DontDestroyOnLoad(gameObject);
        PlayerData.GetData().InitVolume();            
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Song index 0 is the menu track and index 1 the in-game track; both setters only assign the
    /// clip, and playback starts through ToggleMusic(true).
    /// </summary>
    public static void SetMenuMusic() {
        if(musicAudioSource == null) {
            Debug.LogWarning("musicAudioSource null");
            return;
        }
        Debug.Log("Setting ingame music " + staticMusic[0].name);
        musicAudioSource.clip = staticMusic[0];
    }

    public static void SetIngameMusic()
    {
        if (musicAudioSource == null)
        {
            return;
        }
        Debug.Log("Setting ingame music " + staticMusic[1].name);
        musicAudioSource.clip = staticMusic[1];
    }

    public static void PlaySoundEffect(SoundEffect effectName) {
        if (effectsAudioSource == null)
        {
            return;
        }

        if(!soundEnabled)
        {
            return;
        }

        // The enum value is used as the array index, so SoundEffect members must follow the order
        // of soundEffects.
        AudioClip clip = staticEffects[(int) effectName];
        effectsAudioSource.PlayOneShot(clip);
    }

    public static void ToggleMusic(bool enabled) {
        if (musicAudioSource == null)
        {
            Debug.LogWarning("musicAudioSource null");
            return;
        }

        if (!enabled) {
            musicAudioSource.Pause();
        }
        else {
            musicAudioSource.Play();    
        }

        if (musicAudioSource != null)
            Debug.Log("ToggleMusic() " + musicAudioSource.clip.name + " " + enabled);

        PlayerPrefs.SetInt("musicEnabled", enabled ? 1 : 0);
    }

    public static void ToggleEffects(bool enabled) {
        if (effectsAudioSource == null) {
            Debug.LogWarning("musicAudioSource null");
            return;
        }
        
        // Muting leaves soundEnabled unchanged, so PlaySoundEffect still calls PlayOneShot on the
        // muted source.
        effectsAudioSource.mute = !enabled;

        PlayerPrefs.SetInt("soundEnabled", enabled ? 1 : 0);
    }
}
