using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// A sound added to the SoundManager.
    /// </summary>
    public class SoundClip
    {
        internal SoundClip(AudioClip clip)
        {
            Clip = clip;
        }

        public AudioClip Clip { get; private set; }
    }
}
