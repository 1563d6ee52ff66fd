using System.Collections;
using System.Collections.Generic;
using FenveFen;
using UnityEngine;

/// <summary>
/// Plays voices, effects and music by clip name. Clips are loaded from Resources; a missing clip
/// plays nothing and lasts 0 s. The sources live on an object kept across scene loads, made again
/// if it has been destroyed. Sounds and music follow the GameSettings switches.
/// </summary>
public static class AudioController
{
    /// <summary>
    /// Runs the coroutines that play clip lists one after another.
    /// </summary>
    private class Runner : MonoBehaviour
    {
    }

    private static GameObject root;
    private static Runner runner;
    private static AudioSource musicSource;
    private static string musicName;
    private static List<AudioSource> sources = new List<AudioSource>();
    private static List<AudioSource> pausedSources = new List<AudioSource>();

    private static void Init()
    {
        if (root != null)
            return;

        root = new GameObject("AudioController");
        Object.DontDestroyOnLoad(root);
        runner = root.AddComponent<Runner>();
        musicSource = root.AddComponent<AudioSource>();
        musicSource.loop = true;
        musicName = null;
        sources.Clear();
        pausedSources.Clear();
    }

    private static AudioClip LoadClip(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        return Resources.Load<AudioClip>(name);
    }

    private static float Length(AudioClip clip)
    {
        return clip != null ? clip.length : 0;
    }

    /// <summary>
    /// Plays on a source that is neither playing nor paused, adding one if there is none.
    /// </summary>
    private static void Play(AudioClip clip, bool loop)
    {
        if (clip == null || !GameSettings.IsSoundsEnabled())
            return;

        Init();
        AudioSource source = null;
        for (int i = 0; i < sources.Count; i++)
        {
            if (!sources[i].isPlaying && !pausedSources.Contains(sources[i]))
            {
                source = sources[i];
                break;
            }
        }
        if (source == null)
        {
            source = root.AddComponent<AudioSource>();
            sources.Add(source);
        }

        source.clip = clip;
        source.loop = loop;
        source.Play();
    }

    /// <summary>
    /// Returns the clip's length, so callers can wait for the end of a voice line.
    /// </summary>
    public static float PlaySound(string name)
    {
        return PlaySound(name, false);
    }

    public static float PlaySound(string name, bool loop)
    {
        AudioClip clip = LoadClip(name);
        Play(clip, loop);
        return Length(clip);
    }

    public static float PlaySound(AudioClip clip)
    {
        Play(clip, false);
        return Length(clip);
    }

    public static float PlaySound(string[] names)
    {
        return PlaySound(names, 0);
    }

    /// <summary>
    /// Plays the clips one after another with interval seconds between them and returns the time
    /// until the last one ends. Release stops the clips still waiting.
    /// </summary>
    public static float PlaySound(string[] names, float interval)
    {
        List<AudioClip> clips = new List<AudioClip>();
        float total = 0;
        for (int i = 0; i < names.Length; i++)
        {
            AudioClip clip = LoadClip(names[i]);
            if (clip != null)
            {
                clips.Add(clip);
                total += clip.length;
            }
        }
        if (clips.Count == 0)
            return 0;

        total += interval * (clips.Count - 1);
        Init();
        runner.StartCoroutine(PlayList(clips, interval));
        return total;
    }

    private static IEnumerator PlayList(List<AudioClip> clips, float interval)
    {
        for (int i = 0; i < clips.Count; i++)
        {
            Play(clips[i], false);
            if (i < clips.Count - 1)
                yield return new WaitForSeconds(clips[i].length + interval);
        }
    }

    /// <summary>
    /// Loops the clip on the music source. The same music already playing goes on uninterrupted.
    /// With music switched off the name is kept, so switching it on starts it.
    /// </summary>
    public static void PlayMusic(string name)
    {
        Init();
        if (name == musicName && musicSource.isPlaying)
            return;

        musicName = name;
        UpdateMusic();
    }

    /// <summary>
    /// Starts or stops the current music to match GameSettings.
    /// </summary>
    internal static void UpdateMusic()
    {
        Init();
        AudioClip clip = LoadClip(musicName);
        if (clip == null || !GameSettings.IsMusicEnabled())
        {
            musicSource.Stop();
            return;
        }

        musicSource.clip = clip;
        musicSource.Play();
    }

    /// <summary>
    /// Stops every source playing the named clip, such as a looping machine noise.
    /// </summary>
    public static void StopSound(string name)
    {
        AudioClip clip = LoadClip(name);
        if (root == null || clip == null)
            return;

        for (int i = 0; i < sources.Count; i++)
        {
            if (sources[i].clip == clip)
            {
                sources[i].Stop();
                pausedSources.Remove(sources[i]);
            }
        }
    }

    /// <summary>
    /// Stops the sounds and the clips waiting in lists; the music plays on.
    /// </summary>
    public static void Release()
    {
        Release(true);
    }

    public static void Release(bool keepMusic)
    {
        if (root == null)
            return;

        runner.StopAllCoroutines();
        for (int i = 0; i < sources.Count; i++)
        {
            sources[i].Stop();
        }
        pausedSources.Clear();

        if (!keepMusic)
        {
            musicSource.Stop();
            musicName = null;
        }
    }

    /// <summary>
    /// Pauses the playing sounds, or resumes the ones paused here. Music is left playing.
    /// </summary>
    public static void Pause(bool pause)
    {
        if (root == null)
            return;

        if (pause)
        {
            for (int i = 0; i < sources.Count; i++)
            {
                if (sources[i].isPlaying)
                {
                    sources[i].Pause();
                    pausedSources.Add(sources[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < pausedSources.Count; i++)
            {
                pausedSources[i].UnPause();
            }
            pausedSources.Clear();
        }
    }

    /// <summary>
    /// Stops a source that belongs to the scene, such as a character's speech.
    /// </summary>
    public static void StopStream(AudioSource source)
    {
        if (source != null)
            source.Stop();
    }
}
