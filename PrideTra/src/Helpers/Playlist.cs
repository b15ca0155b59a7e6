/*
 * Plays items in an order held as a permutation of their indices, with index pointing into that
 * permutation. Next steps through it and wraps to the start, reshuffling on each wrap when
 * ShuffleOnLoop is set. Setting Items resets the order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrideTra.Helpers
{
    public class Playlist<T>
    {
        private T[] items;
        private int[] playlist;
        private int index;

        public T[] Items
        {
            get
            {
                return items;
            }

            set
            {
                items = value;
                ResetPlaylist();
            }
        }
        public T CurrentItem
        {
            get
            {
                if (Items.Length == 0)
                {
                    return default(T);
                }
                return Items[playlist[index]];
            }
        }
        public bool IsLastItem
        {
            get
            {
                return index + 1 >= playlist.Length;
            }
        }
        public bool ShuffleOnLoop { get; set; }

        public Playlist(IEnumerable<T> range)
        {
            if (range != null)
            {
                this.Items = range.ToArray();
            }
        }

        /// <summary>
        /// The chained constructor sets Items before ShuffleOnLoop is true, so the reset there does
        /// not shuffle; this call supplies the first random order.
        /// </summary>
        public Playlist(IEnumerable<T> range, bool randomized = false) : this(range)
        {
            if (randomized)
            {
                ShuffleOnLoop = true;
                Shuffle();
            }
        }

        public void ResetPlaylist()
        {
            // The permutation is rebuilt as 0..n-1 only when the item count changes; an array of
            // the same size keeps its previous order.
            if (playlist == null || items.Length != playlist.Length)
            {
                playlist = Enumerable.Range(0, items.Length).ToArray();
            }

            index = 0;
            if (ShuffleOnLoop)
            {
                Shuffle();
            }
        }


        public T Next()
        {
            index++;
            // Example: with 3 items, Next at index 2 makes index 3, which reshuffles if enabled
            // and wraps to 0.
            if (index >= items.Length)
            {
                if (ShuffleOnLoop)
                {
                    Shuffle();
                }

                index = 0;
            }

            return CurrentItem;
        }

        public void Shuffle()
        {
            int range = playlist.Length;
            for (int i = 0; i < range; ++i)
            {
                int index;
                // Range's integer upper bound is exclusive, so position 0 draws only from 0..n-2
                // and the item last in the old order cannot move to the front. Later steps never
                // touch position 0, so a wrap never replays the last item right away. The local
                // index hides the field, which Shuffle leaves unchanged.
                if (playlist.Length > 1 && i == 0)
                {
                    //Prevent the first inbetween item to be the same as the first item of the previous playlist shuffle
                    index = UnityEngine.Random.Range(i, range - 1);
                }
                else
                {
                    index = UnityEngine.Random.Range(i, range);
                }

                int tempInt = playlist[index];
                playlist[index] = playlist[i];
                playlist[i] = tempInt;
            }
        }
    }
}
