/*
 * Small extension helpers: run an action per array element, check strings and arrays for null or
 * empty, and build a rotation from Euler degrees.
 */
using System;
using UnityEngine;

namespace Zensator
{
    public static class JExtensions
    {
        /// <summary>
        /// A null array throws here, unlike IsNullOrEmpty; an empty array calls the action zero
        /// times.
        /// </summary>
        public static void ForEach<T>(this T[] array, Action<T> action)
        {
            foreach (var item in array)
            {
                action(item);
            }
        }

        /// <summary>
        /// True for null or "".
        /// </summary>
        public static bool IsEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }

        public static bool IsNullOrEmpty<T>(this T[] array)
        {
            return array == null || array.Length == 0;
        }

        /// <summary>
        /// Euler angles in degrees to a rotation.
        /// </summary>
        public static Quaternion ToQuaternion(this Vector3 euler)
        {
            return Quaternion.Euler(euler);
        }
    }
}
