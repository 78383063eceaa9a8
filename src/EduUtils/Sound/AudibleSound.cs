using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// One play of a clip, as the SoundManager started it.
    /// </summary>
    public class AudibleSound
    {
        private readonly AudioSource source;
        private readonly AudioClip clip;

        internal AudibleSound(AudioSource source)
        {
            this.source = source;
            clip = source.clip;
        }

        /// <summary>
        /// False once the clip has ended, was stopped, or its source plays another clip.
        /// </summary>
        public bool isPlaying
        {
            get { return source != null && source.clip == clip && source.isPlaying; }
        }

        /// <summary>
        /// The clip's length in seconds.
        /// </summary>
        public float Length
        {
            get { return clip.length; }
        }

        public void Stop()
        {
            if (isPlaying)
            {
                source.Stop();
            }
        }
    }
}
