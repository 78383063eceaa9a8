// Stand-in of the Unity engine: Transform, the place of an object in the hierarchy and in the 2D world.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, z rotation and scale of an object, relative to its parent; a child follows its
    /// parent's position, z rotation and scale.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 local;
        private Vector3 localAngles;
        private Vector3 scale = Vector3.one;

        /// <summary>
        /// Setting the parent keeps the world position, rotation and scale.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Vector3 worldAngles = eulerAngles;
            Vector3 worldScale = lossyScale;
            if (parentTransform is null)
            {
                Host.roots.Remove(gameObject);
            }
            else
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent is null)
            {
                Host.roots.Add(gameObject);
            }
            else
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = worldAngles;
                Vector3 parentScale = newParent is null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
        }

        public Vector3 localPosition
        {
            get => local;
            set => local = value;
        }

        public Vector3 localScale
        {
            get => scale;
            set => scale = value;
        }

        public Vector3 localEulerAngles
        {
            get => new Vector3(Quaternion.Normal(localAngles.x), Quaternion.Normal(localAngles.y), Quaternion.Normal(localAngles.z));
            set => localAngles = value;
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform is null)
                {
                    return scale;
                }
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            }
        }

        public Vector3 position
        {
            get => parentTransform is null ? local : parentTransform.TransformPoint(local);
            set => local = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        /// <summary>
        /// World rotation; each angle read back in 0..360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 world = WorldAngles();
                return new Vector3(Quaternion.Normal(world.x), Quaternion.Normal(world.y), Quaternion.Normal(world.z));
            }
            set => localAngles = parentTransform is null ? value : value - parentTransform.WorldAngles();
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
            set => eulerAngles = value.eulerAngles;
        }

        /// <summary>
        /// World angles are added up axis by axis. Unity composes rotations as quaternions, which
        /// gives the same result as this sum only when all turns are about one axis, such as z.
        /// </summary>
        private Vector3 WorldAngles() => parentTransform is null ? localAngles : parentTransform.WorldAngles() + localAngles;

        /// <summary>
        /// A point of this transform's space in world space: scaled, turned about z, moved.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            double a = WorldAngles().z * Math.PI / 180;
            float x = point.x * s.x, y = point.y * s.y;
            Vector3 p = position;
            return new Vector3(p.x + (float)(x * Math.Cos(a) - y * Math.Sin(a)), p.y + (float)(x * Math.Sin(a) + y * Math.Cos(a)), p.z + point.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            double a = -WorldAngles().z * Math.PI / 180;
            Vector3 d = point - position;
            float x = (float)(d.x * Math.Cos(a) - d.y * Math.Sin(a)), y = (float)(d.x * Math.Sin(a) + d.y * Math.Cos(a));
            return new Vector3(Divide(x, s.x), Divide(y, s.y), Divide(d.z, s.z));
        }

        private static float Divide(float value, float by) => by == 0 ? 0 : value / by;
    }
}
