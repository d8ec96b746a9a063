// Stand-in for the Unity engine: sound sources and clips; a play is printed to Host.output.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { m_Name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    /// <summary>
    /// The ears of the scene: its volume scales every sound, so at 0 nothing is heard.
    /// </summary>
    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Prints "[sound] clip name" when it plays and can be heard; plays for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] AudioClip playing;
        [NonSerialized] double playStart;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying => playing != null && m_GameObject.activeInHierarchy && Time.elapsed < playStart + playing.length;

        public void Play()
        {
            if (clip != null)
            {
                Begin(clip);
            }
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Begin(clip);
        }

        void Begin(AudioClip sound)
        {
            playing = sound;
            playStart = Time.elapsed;
            if (AudioListener.volume > 0f)
            {
                Host.Print("[sound] " + sound.name);
            }
        }

        public void Stop() => playing = null;
    }
}
