using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Solsalor.GameCore
{
    /// <summary>
    /// Collection helpers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The four straight sides, in the order of Side.
        /// </summary>
        public static Side[] straightSides = { Side.Top, Side.Bottom, Side.Left, Side.Right };

        /// <summary>
        /// Adds the key or replaces its value.
        /// </summary>
        public static void Set<K, V>(Dictionary<K, V> dictionary, K key, V value)
        {
            dictionary[key] = value;
        }

        /// <summary>
        /// A random element, or the default value when there is none.
        /// </summary>
        public static T GetRandom<T>(this IEnumerable<T> source)
        {
            List<T> list = source.ToList();
            return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static void ForEach<T>(IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source.ToList())
            {
                action(item);
            }
        }

        /// <summary>
        /// The children of parent, and theirs too when recursive.
        /// </summary>
        public static IEnumerable<Transform> AllChild(Transform parent, bool recursive)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                yield return child;
                if (recursive)
                {
                    foreach (Transform t in AllChild(child, true))
                    {
                        yield return t;
                    }
                }
            }
        }

        public static bool Contains<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return source.Any(predicate);
        }

        public static bool IsStraight(this Side side)
        {
            return Array.IndexOf(straightSides, side) >= 0;
        }
    }
}
