// Stand-in for Unity's audio, Animator and TextAsset (Unity can't be had here); they only hold state and log what plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        AudioClip() { }

        public static AudioClip Placeholder(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }
    }

    // Play logs "sound: NAME" ("music: NAME" when looping); it plays for clip.length of real time,
    // as Unity's audio ignores Time.timeScale.
    public class AudioSource : Behaviour
    {
        float start;
        float pausedAt = -1;
        bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || pausedAt >= 0) return false;
                if (!loop && (clip == null || Time.unscaledTime - start >= clip.length)) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            Host.Log((loop ? "music: " : "sound: ") + clip.name);
            playing = true;
            pausedAt = -1;
            start = Time.unscaledTime;
        }

        public void Stop() { playing = false; pausedAt = -1; }

        public void Pause()
        {
            if (isPlaying) pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (playing && pausedAt >= 0)
            {
                start += Time.unscaledTime - pausedAt;
                pausedAt = -1;
            }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }

        public override string ToString() => text;
    }

    public enum AnimatorUpdateMode { UnscaledTime }

    // Holds parameters only; no animation is played.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed { get; set; } = 1;
        public AnimatorUpdateMode updateMode { get; set; }

        public void SetBool(string name, bool value) { bools[name] = value; }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
    }
}
