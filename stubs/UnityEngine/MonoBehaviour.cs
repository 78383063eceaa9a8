// Stand-in of the Unity engine: MonoBehaviour with its invokes and coroutines, and the small types beside it.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Base of the scripts: the engine sends them messages by name (Awake, Start, Update,
    /// FixedUpdate, mouse and contact messages), private ones included.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        internal override void Awaken()
        {
            Host.Send(this, "Awake");
        }

        /// <summary>
        /// Calls the method of that name after time seconds.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Timer { owner = this, method = methodName, at = Host.now + time, repeat = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Timer { owner = this, method = methodName, at = Host.now + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(t => t.owner == this && t.method == methodName);
        }

        /// <summary>
        /// Runs the routine at once up to its first yield, then on from the frame its yield asks for.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Host.Resume(coroutine);
            return coroutine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// A running routine of a MonoBehaviour.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double at;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Only imported by the games: a namespace must hold a type to exist in the assembly.
    /// </summary>
    internal static class Imported
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class Imported
    {
    }
}
