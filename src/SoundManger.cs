/*
 * Plays background music and one-shot effects through two AudioSources, with a mute setting saved
 * in PlayerPrefs under "SoundVolume". The object survives scene loads. Its volume is either 1 or 0
 * and is applied to both sources together.
 */
using UnityEngine;

public class SoundManger : MonoBehaviour
{
    //静态变量
    private static SoundManger instance;
    public static SoundManger Instance
    {
        get
        {
            // On first access the getter instantiates the "SoundManger" prefab from Resources;
            // instance is assigned only here, not in Awake.
            if (instance == null)
            {
                instance = Instantiate(Resources.Load<GameObject>("SoundManger")).GetComponent<SoundManger>();
            }
            return instance;
        }
    }

    public AudioSource bgAudioSource;
    public AudioSource soundAudioSource;
    public AudioClip bg1;
    public AudioClip bg2;
    public AudioClip button;
    public AudioClip start;
    public AudioClip finish;
    public AudioClip fail;
    public AudioClip victory;
    public AudioClip Kill;

  

    public void SetUp()
    {
       
    }
    public float volume = 1.0f;
    //标记声音的开关
    void Awake()
    {
        
        // The stored value defaults to 1, and anything other than exactly 1 is treated as muted.
        if (PlayerPrefs.GetFloat("SoundVolume", 1) == 1)
        {
            volume = 1;
        }
        else
        {
            volume = 0;
        }

        DontDestroyOnLoad(this.gameObject);
        bgAudioSource.volume =  volume;
        soundAudioSource.volume = volume;
    }

    public void openSound()
    {
        volume = 1;
        PlayerPrefs.SetFloat("SoundVolume", volume);
        bgAudioSource.volume = volume;
        soundAudioSource.volume = volume;
    }
    public void closeSound()
    {
        volume = 0;
        PlayerPrefs.SetFloat("SoundVolume", volume);
        bgAudioSource.volume = 0;
        soundAudioSource.volume = 0;
    }
    public void PlaySound(string audioName)
    { 
        // An unrecognized name leaves the source's current clip in place, so it plays whatever
        // clip it already holds.
        if (audioName == "button")
        {
            soundAudioSource.clip = button;
        }
        else if(audioName == "start")
        {
            soundAudioSource.clip = start;
        }
        else if (audioName == "finish")
        {
            soundAudioSource.clip = finish;
        }
        else if (audioName == "fail")
        {
            soundAudioSource.clip = fail;
        }
        else if (audioName == "victory")
        {
            soundAudioSource.clip = victory;
        }
        else if (audioName == "Kill")
        {
            soundAudioSource.clip = Kill;
        }
        soundAudioSource.Play();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Random.Range with int bounds excludes the upper bound, so this picks 0 or 1 and each
        // track has an even chance.
        if (Random.Range(0, 2) == 0)
        {
            bgAudioSource.clip = bg1;
        }
        else
        {
            bgAudioSource.clip = bg2;
        }

        bgAudioSource.Play();

    }
}
