using System;
using System.Collections.Generic;

namespace LorviRa.Utiltiy.Base
{
    public static class MathExtra
    {
        /// <summary>
        /// Picks an element with chance proportional to its weight; an element of zero (or
        /// negative) weight is never picked. Returns default when no element has weight.
        /// </summary>
        public static T WeightedRandomElement<T>(this IEnumerable<T> items, Func<T, float> weight)
        {
            List<T> candidates = new List<T>();
            List<float> weights = new List<float>();
            float total = 0f;
            foreach (T item in items)
            {
                float w = weight(item);
                if (w > 0f)
                {
                    candidates.Add(item);
                    weights.Add(w);
                    total += w;
                }
            }
            if (candidates.Count == 0)
            {
                return default(T);
            }

            float roll = UnityEngine.Random.Range(0f, total);
            for (int i = 0; i < candidates.Count; i++)
            {
                roll -= weights[i];
                if (roll < 0f)
                {
                    return candidates[i];
                }
            }
            return candidates[candidates.Count - 1];
        }
    }
}
