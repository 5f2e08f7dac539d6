/*
 * A lazily created singleton owns one persistent GameObject that carries every AudioSource: one
 * looping background-music source and a pool of effect sources that grows as needed. Effects
 * borrow an idle source from the pool or add a new one. Looping effects are also recorded, so
 * StopAudioEffect can later find them by clip name. The volume is kept in PlayerPrefs under
 * "Audio" and read back when the singleton is first built.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 音效管理
/// </summary>
public class AudioManager
{
    //声源
    private GameObject audioObj;
    //音效播放器列表
    private List<AudioSource> audios;
    //背景音乐
    private AudioSource bgm;
    //音效路径
    private const string audioPath = "Audio/";

    private static AudioManager instance;

    private float volume=1;//音量
    public float _Volume
    {
        get { return volume; }
    }


    private List<AudioSource> loopEffectAudios;//循环播放的音效池

    /// <summary>
    /// Built on the first access to _Instance. DontDestroyOnLoad keeps music and effects alive
    /// across scene loads. On a first run, 1.0 is stored so that later reads find the key.
    /// </summary>
    private AudioManager()
    {
        //声源
        audioObj = new GameObject("AudioManager");
        GameObject.DontDestroyOnLoad(audioObj);

        audios = new List<AudioSource>();//音源列表
        bgm = audioObj.AddComponent<AudioSource>();//背景音乐

        loopEffectAudios = new List<AudioSource>();

        if (PlayerPrefs.HasKey("Audio"))
        {
            volume = PlayerPrefs.GetFloat("Audio");
        }
        else
        {
            PlayerPrefs.SetFloat("Audio", 1.0f);
            volume = 1.0f;
        }
        SetVolum(volume);
    }

    public static AudioManager _Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AudioManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// 设置音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetVolum(float volume)
    {
        // Saves the new level and applies it to the music and to every pooled effect source,
        // including sources that are playing now.
        this.volume = volume;
        PlayerPrefs.SetFloat("Audio", volume);
        bgm.volume = this.volume;
        for (int i = 0; i < audios.Count; i++)
        {
            audios[i].volume = this.volume;
        }

    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    /// <param name="BGMName"></param>
    public void PlayBGM(string BGMName)
    {
        // A clip is loaded only when the requested name differs from the current clip's name.
        // Calling this again with the same track therefore neither reloads nor restarts it; it
        // only resumes if stopped.
        if (bgm.clip == null || !bgm.clip.name.Equals(BGMName))
        {
            AudioClip clip = Resources.Load<AudioClip>(audioPath + BGMName);
            bgm.clip = clip;
            bgm.loop = true;
        }
        if (!bgm.isPlaying)
        {
            bgm.Play();
        }
    }
    /// <summary>
    /// 停止音乐
    /// </summary>
    public void StopBGM()
    {
        bgm.Stop();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="name"></param>
    public void PlayAudioEffect(string name)
    {
        PlayAudioEffect(name, 1f);
    }

    /// <summary>
    /// While the global volume is above 0.5, the given voluem is used as is; at 0.5 or below, the
    /// global volume is used instead. Example: with global 0.8 and voluem 1 the clip plays at 1,
    /// and with global 0.3 it plays at 0.3.
    /// </summary>
    public void PlayAudioEffect(string name, float voluem)
    {
        AudioSource source = GetSource();//得到声源
        AudioClip clip = Resources.Load<AudioClip>(audioPath + name);
        if (volume > 0.5f)
        {
            source.volume = voluem;
        }
        else
        {
            source.volume = volume;
        }
        source.clip = clip;
        source.Play();
    }

    /// <summary>
    /// Returns the first source that is not playing and clears its loop flag, because that source
    /// may have held a stopped looping effect. A new source is added only when all sources are
    /// busy, so the pool grows to the largest number of overlapping sounds.
    /// </summary>
    private AudioSource GetSource()
    {
        for (int i = 0; i < audios.Count; i++)
        {
            if (!audios[i].isPlaying)
            {
                audios[i].loop = false;
                return audios[i];
            }
        }
        AudioSource newsource = audioObj.AddComponent<AudioSource>();
        newsource.playOnAwake = false;
        newsource.loop = false;
        audios.Add(newsource);
        return newsource;
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="name"></param>
    /// <param name="isLoop"> 是否是循环播放</param>
    public void PlayAudioEffect(string name, bool isLoop)
    {
        if (!isLoop)
        {
            PlayAudioEffect(name);
        }
        else
        {
            AudioSource source = GetSource();
            AudioClip clip = Resources.Load<AudioClip>(audioPath + name);
            source.loop = true;
            source.clip = clip;
            if (volume > 0.5f)
            {
                // A looping effect plays at 1.0 while the global volume is above 0.5 and otherwise
                // at the global volume. It stays busy, and so out of GetSource's reach, until
                // StopAudioEffect stops it.
                source.volume = 1.0f;
            }
            else
            {
                source.volume = volume;
            }
            source.Play();
            loopEffectAudios.Add(source);
        }
    }

    /// <summary>
    /// Stops and unrecords only the first recorded looping source whose clip has this name; nothing
    /// happens if none matches. The stopped source stays in the pool and becomes reusable.
    /// </summary>
    public void StopAudioEffect(string name)
    {
        for (int i = 0; i < loopEffectAudios.Count; i++)
        {
            if (loopEffectAudios[i].clip.name.Equals(name))
            {
                loopEffectAudios[i].Stop();
                loopEffectAudios.RemoveAt(i);
                break;
            }
        }
    }

}
