using System;
using UnityEngine;

namespace EduUtils.Common
{
    /// <summary>
    /// An array that a scene can hold in an array of them: a row of a jagged array.
    /// </summary>
    [Serializable]
    public class MultiDimensionalArray<T>
    {
        public T[] elements;

        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }

        public T this[int index]
        {
            get { return elements[index]; }
        }

        public int Length
        {
            get { return elements.Length; }
        }
    }

    [Serializable]
    public class MultiDimensionalGameObjectArray : MultiDimensionalArray<GameObject>
    {
        public MultiDimensionalGameObjectArray(int size) : base(size)
        {
        }
    }
}
