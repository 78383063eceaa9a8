using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// Plays the game's sounds through AudioSources on a game object of its own.
    /// </summary>
    public class SoundManager
    {
        private static SoundManager instance;
        private GameObject player;
        private readonly List<AudioSource> sources = new List<AudioSource>();

        /// <summary>
        /// Forgets the last game's manager; the next getInstance makes a new one.
        /// </summary>
        public static void reset()
        {
            instance = null;
        }

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                instance = new SoundManager();
            }
            return instance;
        }

        /// <summary>
        /// Makes clip playable; group names its kind (for example "SFX"), and all groups play alike.
        /// </summary>
        public SoundClip addSound(AudioClip clip, string group = "SFX")
        {
            return new SoundClip(clip);
        }

        /// <summary>
        /// Starts clip on an idle AudioSource, or on a new one.
        /// </summary>
        public AudibleSound Play(SoundClip clip)
        {
            // A new scene destroys the object and its sources.
            if (player == null)
            {
                player = new GameObject("SoundManager");
                sources.Clear();
            }
            AudioSource source = sources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = player.AddComponent<AudioSource>();
                sources.Add(source);
            }
            source.clip = clip.Clip;
            source.Play();
            return new AudibleSound(source);
        }

        public bool IsPlaying(SoundClip clip)
        {
            return player != null && sources.Exists(s => s.clip == clip.Clip && s.isPlaying);
        }
    }
}
