// Stand-in of the Unity engine: camera, renderers, animator, sound and particle components (no drawing, no audio output).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Screen coordinates are world coordinates of the main camera.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera of the running scene.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.ActiveObjects())
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera is object && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public sealed class SpriteRenderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Color color = Color.white;
        public bool flipY;
    }

    /// <summary>
    /// Keeps the state it was last told to play; a state plays for length seconds (its clip's length).
    /// </summary>
    public class Animator : Behaviour
    {
        public string state;
        public float length = 1;
        [NonSerialized] private double endsAt = -1;

        public bool isPlaying => Host.now < endsAt;

        public void Play(string stateName, int layer)
        {
            state = stateName;
            endsAt = Host.now + length;
        }
    }

    /// <summary>
    /// A named sound of a given length; the host makes them with Host.MakeClip.
    /// </summary>
    public sealed class AudioClip : Object
    {
        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    /// <summary>
    /// Plays a clip: each start is written to the host's log, and it plays for the clip's length.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] private double stopsAt = -1;

        public bool isPlaying => Host.now < stopsAt;

        public void Play()
        {
            if (clip is object)
            {
                stopsAt = Host.now + clip.length;
                Host.Write("sound: " + clip.name);
            }
        }

        public void Stop()
        {
            stopsAt = -1;
        }
    }

    /// <summary>
    /// An effect that plays for its duration, from when it comes alive if playOnAwake.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool playOnAwake = true;
        internal MinMaxGradient startColor = Color.white;
        [NonSerialized] private double stopsAt = -1;

        public bool isPlaying => Host.now < stopsAt;

        public MainModule main => new MainModule(this);

        public void Play()
        {
            stopsAt = Host.now + duration;
        }

        internal override void Awaken()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        /// <summary>
        /// Writes through to its particle system, as in Unity.
        /// </summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
        }
    }
}
