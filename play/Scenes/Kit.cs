using EduUtils.Visual;
using UnityEngine;

namespace Play.Scenes
{
    /// <summary>
    /// Builds what the Unity editor would have saved, in its plainest form: objects, sprites, buttons
    /// with colliders, picture sequences, lives, sound clips, prefab templates and effects. No art.
    /// </summary>
    public static class Kit
    {
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            if (parent is object)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static GameObject Sprite(string name, Transform parent = null, float x = 0, float y = 0)
        {
            GameObject go = Obj(name, parent, x, y);
            go.AddComponent<SpriteRenderer>();
            return go;
        }

        /// <summary>
        /// A sprite with a box collider of the given size, so that it can be clicked.
        /// </summary>
        public static GameObject Button(string name, Transform parent = null, float x = 0, float y = 0, float width = 1, float height = 1)
        {
            GameObject go = Sprite(name, parent, x, y);
            go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
            return go;
        }

        /// <summary>
        /// A sprite with a circle collider of the given radius, so that it can be clicked.
        /// </summary>
        public static GameObject RoundButton(string name, Transform parent = null, float x = 0, float y = 0, float radius = 0.5f)
        {
            GameObject go = Sprite(name, parent, x, y);
            go.AddComponent<CircleCollider2D>().radius = radius;
            return go;
        }

        /// <summary>
        /// A sequence whose children are sprites with the given names, the first one shown.
        /// </summary>
        public static ObjectSequence Sequence(string name, Transform parent, float x, float y, params string[] children)
        {
            GameObject go = Obj(name, parent, x, y);
            foreach (string child in children)
            {
                Sprite(child, go.transform);
            }
            return go.AddComponent<ObjectSequence>();
        }

        /// <summary>
        /// A sequence whose children are sprites with polygon colliders, so that the shown one can be
        /// clicked.
        /// </summary>
        public static ObjectSequence ClickableSequence(string name, Transform parent, float x, float y, params string[] children)
        {
            ObjectSequence sequence = Sequence(name, parent, x, y, children);
            foreach (GameObject child in sequence.children)
            {
                child.AddComponent<PolygonCollider2D>();
            }
            return sequence;
        }

        /// <summary>
        /// prefix_0 .. prefix_(count-1).
        /// </summary>
        public static string[] Names(string prefix, int count)
        {
            var names = new string[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = prefix + "_" + i;
            }
            return names;
        }

        public static LifeHUD Lives(int count, Transform parent = null)
        {
            GameObject go = Obj("lives", parent, -8, 4.5f);
            for (int i = 0; i < count; i++)
            {
                Sprite("life_" + i, go.transform, i, 0);
            }
            return go.AddComponent<LifeHUD>();
        }

        public static AudioClip Clip(string name, float length = 0.5f)
        {
            return Host.MakeClip(name, length);
        }

        public static AudioClip[] Clips(string prefix, int count, float length = 1)
        {
            string[] names = Names(prefix, count);
            var clips = new AudioClip[count];
            for (int i = 0; i < count; i++)
            {
                clips[i] = Clip(names[i], length);
            }
            return clips;
        }

        /// <summary>
        /// A group of clips per word: the word, then word_ending for each ending.
        /// </summary>
        public static AudioClip[] WordClips(string[] words, params string[] endings)
        {
            var clips = new AudioClip[words.Length * (endings.Length + 1)];
            for (int i = 0, k = 0; i < words.Length; i++)
            {
                clips[k++] = Clip(words[i], 1);
                foreach (string ending in endings)
                {
                    clips[k++] = Clip(words[i] + "_" + ending, 1);
                }
            }
            return clips;
        }

        /// <summary>
        /// Marks an object as a prefab template, kept out of the running scene until copied.
        /// </summary>
        public static T Prefab<T>(T thing) where T : Object
        {
            Host.MarkPrefab(thing as GameObject ?? ((Component)(Object)thing).gameObject);
            return thing;
        }

        /// <summary>
        /// A prefab effect: a particle system that plays for its duration, then removes itself.
        /// </summary>
        public static ParticleSystemCleaner Effect(string name, float duration = 1)
        {
            GameObject go = Obj(name);
            go.AddComponent<ParticleSystem>().duration = duration;
            return Prefab(go.AddComponent<ParticleSystemCleaner>());
        }

        public static Camera MainCamera()
        {
            return Obj("Main Camera", null, 0, 0).AddComponent<Camera>();
        }
    }
}
