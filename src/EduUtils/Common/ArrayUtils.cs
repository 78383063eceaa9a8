namespace EduUtils.Common
{
    public static class ArrayUtils
    {
        /// <summary>
        /// The elements, for example "[4, 5, 0, 1]".
        /// </summary>
        public static string ArrayToString<T>(T[] array)
        {
            return "[" + string.Join(", ", array) + "]";
        }

        /// <summary>
        /// A new array: first's elements, then second's.
        /// </summary>
        public static T[] Concat<T>(T[] first, T[] second)
        {
            T[] result = new T[first.Length + second.Length];
            first.CopyTo(result, 0);
            second.CopyTo(result, first.Length);
            return result;
        }
    }
}
