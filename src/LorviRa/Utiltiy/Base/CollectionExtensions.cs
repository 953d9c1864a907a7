using System;
using System.Collections.Generic;

namespace LorviRa.Utiltiy.Base
{
    /// <summary>
    /// Collection helpers. Random picks use UnityEngine.Random.
    /// </summary>
    public static class CollectionExtensions
    {
        public static T Last<T>(List<T> items)
        {
            return items[items.Count - 1];
        }

        /// <summary>
        /// Shuffles the list in place (Fisher-Yates).
        /// </summary>
        public static void Shuffle<T>(this List<T> items)
        {
            for (int i = items.Count - 1; i > 0; i--)
            {
                items.Swap(i, UnityEngine.Random.Range(0, i + 1));
            }
        }

        public static void Swap<T>(this List<T> items, int first, int second)
        {
            T temp = items[first];
            items[first] = items[second];
            items[second] = temp;
        }

        /// <summary>
        /// A uniformly chosen element; the list must not be empty.
        /// </summary>
        public static T RandomElement<T>(this List<T> items)
        {
            return items[UnityEngine.Random.Range(0, items.Count)];
        }

        /// <summary>
        /// The element with the largest key (the first one on a tie), or default when empty.
        /// </summary>
        public static T MaxElement<T, K>(this IEnumerable<T> items, Func<T, K> key) where K : IComparable<K>
        {
            return Best(items, key, 1);
        }

        /// <summary>
        /// The element with the smallest key (the first one on a tie), or default when empty.
        /// </summary>
        public static T MinElement<T, K>(this IEnumerable<T> items, Func<T, K> key) where K : IComparable<K>
        {
            return Best(items, key, -1);
        }

        private static T Best<T, K>(IEnumerable<T> items, Func<T, K> key, int sign) where K : IComparable<K>
        {
            T best = default(T);
            K bestKey = default(K);
            bool found = false;
            foreach (T item in items)
            {
                K k = key(item);
                if (!found || k.CompareTo(bestKey) * sign > 0)
                {
                    best = item;
                    bestKey = k;
                    found = true;
                }
            }
            return best;
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// The first match, or default when none.
        /// </summary>
        public static T Find<T>(this IEnumerable<T> items, Func<T, bool> match)
        {
            foreach (T item in items)
            {
                if (match(item))
                {
                    return item;
                }
            }
            return default(T);
        }

        /// <summary>
        /// The first match, or default when none.
        /// </summary>
        public static T Find<T>(this T[] items, Predicate<T> match)
        {
            return Array.Find(items, match);
        }

        public static bool IsEmpty<T>(this ICollection<T> items)
        {
            return items.Count == 0;
        }

        /// <summary>
        /// A new set with the elements of first that are not in second; first is left as it is.
        /// </summary>
        public static HashSet<T> Except<T>(this HashSet<T> first, HashSet<T> second)
        {
            HashSet<T> result = new HashSet<T>(first, first.Comparer);
            result.ExceptWith(second);
            return result;
        }

        public static void AddRange<T>(this HashSet<T> set, IEnumerable<T> items)
        {
            set.UnionWith(items);
        }

        /// <summary>
        /// True when both hold the same elements the same number of times, in any order.
        /// </summary>
        public static bool ScrambledEquals<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            Dictionary<T, int> counts = new Dictionary<T, int>();
            int nulls = 0;
            foreach (T item in first)
            {
                if (item == null)
                {
                    nulls++;
                }
                else
                {
                    int count;
                    counts.TryGetValue(item, out count);
                    counts[item] = count + 1;
                }
            }
            foreach (T item in second)
            {
                if (item == null)
                {
                    nulls--;
                }
                else
                {
                    int count;
                    if (!counts.TryGetValue(item, out count) || count == 0)
                    {
                        return false;
                    }
                    counts[item] = count - 1;
                }
            }
            if (nulls != 0)
            {
                return false;
            }
            foreach (int count in counts.Values)
            {
                if (count != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Whole or fractional seconds since the Unix epoch, as text, to a UTC time.
        /// </summary>
        public static DateTime UnixTimeToDateTime(this string seconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(double.Parse(seconds));
        }

        /// <summary>
        /// Seconds since the Unix epoch, rounded up to a whole second; pass a UTC time.
        /// </summary>
        public static long DateTimeToUnixTime(this DateTime dateTime)
        {
            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return (long)Math.Ceiling((dateTime - origin).TotalSeconds);
        }
    }
}
