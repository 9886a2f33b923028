/*
 * Creates itself on first access as a persistent object that survives scene loads. It carries four
 * AudioSources: one-shot effects, UI clicks, and looping background and weather tracks. Every play
 * call checks GameData.SoundOpen first and loads its clip from Resources by name.
 */
using UnityEngine;

/// <summary>
/// 赛车玩法的音效：一次性音效、UI 音效、背景音乐和天气音效；GameData.SoundOpen 不为 0 时静音。
/// 音频从 Resources/Sounds/&lt;名字&gt; 读取
/// </summary>
public class SoundControl : MonoBehaviour
{
    static SoundControl _instance;
    public static SoundControl Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("SoundControl");
                DontDestroyOnLoad(go);
                // Only this getter assigns _instance. Awake runs inside AddComponent, so the
                // sources exist before the instance is returned.
                _instance = go.AddComponent<SoundControl>();
            }
            return _instance;
        }
    }

    AudioSource soundSource;
    AudioSource uiSource;
    AudioSource bgSource;
    AudioSource weatherSource;

    void Awake()
    {
        soundSource = gameObject.AddComponent<AudioSource>();
        uiSource = gameObject.AddComponent<AudioSource>();
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
        weatherSource = gameObject.AddComponent<AudioSource>();
        weatherSource.loop = true;
    }

    AudioClip Load(string name)
    {
        return Resources.Load<AudioClip>(ResourceDefine.Sounds + name);
    }

    public void PlaySound(string name, float volume = 1f)
    {
        // Muting blocks only new sounds. Anything already playing continues until it ends or
        // StopBG or StopWeatherBG is called.
        if (GameData.SoundOpen != 0)
        {
            return;
        }
        soundSource.PlayOneShot(Load(name), volume);
    }

    public void PlaySoundUI(string name, float volume = 1f)
    {
        if (GameData.SoundOpen != 0)
        {
            return;
        }
        uiSource.PlayOneShot(Load(name), volume);
    }

    public void PlaySoundBG(string name)
    {
        if (GameData.SoundOpen != 0)
        {
            return;
        }
        // Assigning a clip replaces the current track, and Play starts it from the beginning.
        bgSource.clip = Load(name);
        bgSource.Play();
    }

    public void StopBG()
    {
        bgSource.Stop();
    }

    public void StopWeatherBG()
    {
        weatherSource.Stop();
    }
}
