/*
 * Keeps one music player alive across scene loads. It mutes or unmutes from the saved music
 * setting and from the MusicChanged event. It plays a looping clip chosen by index from the music
 * array.
 */
using UnityEngine;
using Elite.Data;

[RequireComponent(typeof(AudioSource))]
public class MusicBase : MonoBehaviour
{
    public static MusicBase Instance;
    public AudioClip[] music;
    AudioSource audioSource;

    public static MusicBase instance
    {
        get
        {
            // This falls back to searching the scene when no instance has registered yet, and
            // marks the one it finds as persistent.
            if (Instance == null)
            {
                Instance = FindObjectOfType<MusicBase>();
                DontDestroyOnLoad(Instance.gameObject);
            }
            return Instance;
        }
    }

    private void Awake()
    {
        // The first copy to wake registers itself and persists; any later copy destroys its own
        // GameObject.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }

        else if (this != Instance)
        {
            Destroy(this.gameObject);
        }

         audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        bool state = PersistentSingleton<SettingHandler>.Instance.GetMusicState();
        // Muting sets the volume to zero instead of stopping, so the clip keeps playing silently
        // and is heard again from its current point.
        if (!state)
        {
            audioSource.volume = 0f;
        }
        else
        {
            audioSource.volume = 1f;
        }
        SettingHandler.MusicChanged += OnChangeMusic;
    }

    private void OnChangeMusic(bool OnMusic)
    {
        if(OnMusic)
        {
            audioSource.volume = 1;
        }
        else
        {
            audioSource.volume = 0;
        }
    }

    public void StopMusic()
    {
        audioSource.Stop();
    }

    public void Play(int music)
    {
        audioSource.Stop();
        audioSource.loop = true;
        // The clip comes from the registered Instance's array. The index must lie within that
        // array.
        audioSource.clip = Instance.music[music];
        audioSource.Play();
    }




}
