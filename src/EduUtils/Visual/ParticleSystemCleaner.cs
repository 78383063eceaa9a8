using EduUtils.Events;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Once the particle system on its object or children has finished playing, raises
    /// ParticleSystemDone and destroys its object.
    /// </summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        private ParticleSystem system;

        private void Awake()
        {
            system = GetComponentInChildren<ParticleSystem>();
        }

        private void Update()
        {
            // Destroy takes effect at the end of the frame, so this runs only once.
            if (!system.isPlaying)
            {
                raiseParticleSystemDone();
                Destroy(gameObject);
            }
        }
    }
}
