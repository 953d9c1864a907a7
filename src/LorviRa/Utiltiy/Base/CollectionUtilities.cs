/*
 * Collection helpers: two factories that return new lists, and ShuffleList, which returns the
 * items of a shuffled list one by one and reshuffles after all of them have been returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LorviRa.Utiltiy.Base
{
	public static class CollectionUtilities
	{
        public static ICollection<T> From<T>(params T[] elements)
        {
            return new List<T>(elements);
        }

        public static ICollection<T> Empty<T>()
        {
            return new List<T>();
        }
	}
	
    public class ShuffleList<T>
    {
        private List<T> items;
        private int currentItem = 0;

        public ShuffleList(List<T> items)
        {
            this.items = items;
            items.Shuffle();
            currentItem = 0;
        }

        public T Next()
        {
            // A single item is returned every time, and the cursor does not move.
            if (items.Count == 1)
                return items.First();

            if (currentItem >= items.Count)
            {
                currentItem = 0;
                Shuffle();
            }
            currentItem++;
            return items[currentItem - 1];
        }

        void Shuffle()
        {
            var lastItem = CollectionExtensions.Last(items);
            items.Shuffle();
            // Stops the item returned last from coming straight back: if [A,B,C] ended on C and
            // reshuffles to [C,A,B], swapping first and last gives [B,A,C].
            if (items.First().Equals(lastItem))
                items.Swap(0, items.Count - 1);
        }
    }
}
