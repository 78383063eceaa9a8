using UnityEngine;

namespace EduUtils.Events
{
    public delegate void ParticleSystemEventHandler(ParticleSystemEvent target);

    /// <summary>
    /// Base of the components that tell when their particle system is done.
    /// </summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
        public event ParticleSystemEventHandler ParticleSystemDone;

        protected void raiseParticleSystemDone()
        {
            ParticleSystemDone?.Invoke(this);
        }
    }
}
