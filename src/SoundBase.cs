/*
 * Plays one-shot sound effects through a single persistent AudioSource. The first instance becomes
 * the shared _instance and later copies are destroyed. Volume is set to 0 or 1 from the saved
 * setting at Start and follows SettingHandler.SoundChanged after that.
 */
using Elite.Data;
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class SoundBase : MonoBehaviour
{
    public AudioClip Click;

    public AudioClip Explose;
    public AudioClip Item;
    public AudioClip Gochu;
    public AudioClip StartLevel;
    public AudioClip vacham;
    public AudioClip PlaneEnemy;
    public AudioClip PichUpStar;
    public AudioClip ExploseBoss;
    public AudioClip Lose;
    public AudioClip Dapsao;
    public AudioClip CompleteMission;
    public AudioClip WarningBossShip;
    public AudioClip ChonMode;
    public AudioClip ButtonSetting;
    public AudioClip EndBoss;
    private AudioSource audioSource;

    #region SoundUpgrade
    [Header("Sound Upgrade Dev")]
    public AudioClip upgradeClickStar;
    public AudioClip upgradeClickGem;
    public AudioClip unlockPlane;
    public AudioClip switchPlane;
    public AudioClip openLuckyBox;
    #endregion
    //---------------
    public static SoundBase _instance;// Singletone truy xuat script Sound 
    //---------------

    public static SoundBase instance
    {
        get
        {
            // Lazy lookup for calls made before any Awake has set the instance; the found object
            // is then kept across scene loads.
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundBase>();
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // A second copy, for example from reloading a scene, removes its whole object.
            if (this != _instance)
                Destroy(this.gameObject);
        }
        audioSource = GetComponent<AudioSource>();

    }
    // Use this for initialization
    void Start()
    {
        // Sound is muted by volume, not by stopping playback, so PlayOne still plays clips at
        // volume 0.
        bool CheckSoundOn = SettingHandler.Instance.GetSoundState();// Check SoundSet

        if (!CheckSoundOn)// tat sound
        {
            audioSource.volume = 0;
        }
        else //bat sound
        {
            audioSource.volume = 1;

        }
        // Subscribed in Start, after the initial volume has been applied.
        SettingHandler.SoundChanged += OnChangeSound;// Setting Sound Nhạc
    }


    void OnChangeSound(bool OnSound)
    {
        if (OnSound)// bat sound
        {
            audioSource.volume = 1;
            
        }
        else
        {
            audioSource.volume = 0;
        }
    }
    public void PlayOne(AudioClip clip, float volume = 1f)
    {
        // The volume given here scales against the source volume, so it is silent when the source
        // is at 0.
        audioSource.PlayOneShot(clip, volume);
    }
    public void ClickActionSound()
    {
        audioSource.PlayOneShot(Click, 1);
    }

}
