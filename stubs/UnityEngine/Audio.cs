// Stand-in for the Unity engine (UnityEngine audio), not the engine: clips are a name and a length, sources record what they play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A sound: only its name and its length in seconds.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        private AudioClip()
        {
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = (float)lengthSamples / frequency;
            return clip;
        }
    }

    /// <summary>
    /// Plays clips: isPlaying follows Time.time against the clip length (scaled by pitch), and every
    /// Play, PlayOneShot and Stop is recorded in history and reported through <see cref="played"/>.
    /// </summary>
    public class AudioSource : Behaviour
    {
        /// <summary>Stand-in hook: raised on each Play and PlayOneShot, so the host can print sounds.</summary>
        public static event Action<AudioSource, AudioClip> played;

        private bool clipPlaying;
        private float clipEnd;
        private float oneShotsEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        /// <summary>Stand-in readback: the clip of the last Play or PlayOneShot.</summary>
        public AudioClip lastPlayed { get; private set; }

        /// <summary>Stand-in readback: "Play x", "PlayOneShot x" and "Stop" entries in order.</summary>
        public List<string> history { get; } = new List<string>();

        /// <summary>
        /// True while the clip started by Play runs (always when looping) or a one-shot still sounds.
        /// </summary>
        public bool isPlaying
        {
            get { return (clipPlaying && (loop || Time.time < clipEnd)) || Time.time < oneShotsEnd; }
        }

        public void Play()
        {
            if (clip == null || !CanPlay())
            {
                return;
            }
            clipPlaying = true;
            clipEnd = Time.time + Duration(clip);
            Record("Play", clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!CanPlay())
            {
                return;
            }
            oneShotsEnd = Mathf.Max(oneShotsEnd, Time.time + Duration(clip));
            Record("PlayOneShot", clip);
        }

        /// <summary>Stops the clip and any one-shots still sounding.</summary>
        public void Stop()
        {
            clipPlaying = false;
            oneShotsEnd = float.NegativeInfinity;
            history.Add("Stop");
        }

        private bool CanPlay()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            return true;
        }

        private float Duration(AudioClip sound)
        {
            return sound.length / Mathf.Abs(pitch);
        }

        private void Record(string call, AudioClip clip)
        {
            lastPlayed = clip;
            history.Add(call + " " + clip.name);
            played?.Invoke(this, clip);
        }
    }

    /// <summary>
    /// The listener; only its global pause flag.
    /// </summary>
    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
