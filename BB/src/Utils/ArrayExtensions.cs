using System;

namespace BB.Utils
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// Copies the source's items into the start of the target array.
        /// </summary>
        public static void CopyFrom<T>(this T[] target, T[] source) => Array.Copy(source, target, source.Length);
    }
}
