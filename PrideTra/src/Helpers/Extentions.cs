/*
 * Extension helpers for Unity objects and collections: a depth-first search of a transform
 * hierarchy by name, component lookups, readable string joins of any sequence, case-insensitive
 * lookup by name in an object array, and a random reorder of a list. The lookups report failure by
 * logging and returning null or default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrideTra.Helpers
{
    public static class Extentions
    {
        /// <summary>
        /// The search is pre-order: the start transform is checked first, then each child's whole
        /// subtree in child order, so a match deep inside the first child wins over a direct match
        /// in the second child.
        /// </summary>
        public static Transform FindChildRecursively(this Transform parent, string name)
        {
            if (parent.name == name)
            {
                return parent;
            }
            foreach (Transform child in parent)
            {
                var foundTransform = child.FindChildRecursively(name);
                if (foundTransform != null)
                {
                    return foundTransform;
                }
            }
            return null;
        }
        
        public static T SafeGetChildComponent<T>(this Component component, bool includeInactive = false)
        {
            return component.gameObject.SafeGetChildComponent<T>(includeInactive);
        }

        public static T SafeGetChildComponent<T>(this GameObject go, bool includeInactive = false)
        {
            // GetComponentInChildren also checks this GameObject itself before its descendants,
            // and it searches inactive descendants only when includeInactive is true.
            T component = go.GetComponentInChildren<T>(includeInactive);
            if (component == null)
            {
                Debug.LogErrorFormat(go, "{0} has no {1} Component in hierarchy.", go.name, typeof(T).ToString());
            }
            return component;
        }
        
        public static string ItemsToString<T>(this IEnumerable<T> collection)
        {
            return ItemsToString(collection, item => (item != null) ? item.ToString() : "(null)");
        }

        public static string ItemsToString<T>(this IEnumerable<T> collection, Func<T, string> toString)
        {
            return ItemsToString(collection, toString, ", ");
        }

        public static string ItemsToString<T>(this IEnumerable<T> collection, string separator)
        {
            return ItemsToString(collection, item => (item != null) ? item.ToString() : "(null)", separator);
        }

        public static string ItemsToString<T>(this IEnumerable<T> collection, Func<T, string> toString, string separator)
        {
            // A null collection gives "(null)" and an empty one gives "(empty)". Otherwise Any()
            // and the Select below each enumerate the sequence, so a lazy source is walked twice.
            if (collection == null)
            {
                return "(null)";
            }
            else if (collection.Any() == false)
            {
                return "(empty)";
            }
            // With the defaults, [1, null, 3] gives "1, (null), 3", and a single-item sequence
            // returns just that item's text.
            return string.Format("{0}", collection.Select(item => toString(item)).Aggregate((s1, s2) =>
            {
                return s1 + separator + s2;
            }));
        }
        public static T FindByName<T>(this T[] _objects, string name) where T : UnityEngine.Object
        {
            if (_objects == null)
            {
                Debug.LogErrorFormat("Collection of type {0} to find '{1}' in is null", typeof(T), name);
                return null;
            }

            if (string.IsNullOrEmpty(name))
            {
                Debug.LogErrorFormat("name to find in a collection of type '{0}' is null or empty", typeof(T));
                return null;
            }

            foreach (var _object in _objects)
            {
                // Matching ignores case by lowering both names and skips null entries; the first
                // match in array order is returned.
                if (_object != null && _object.name.ToLower() == name.ToLower())
                {
                    return _object;
                }
            }

            Debug.LogWarningFormat("Failed to find '{0}' in a collection of type {1}", name, typeof(T));
            return null;
        }
        /// <summary>
        /// Shuffles by ordering on a random key per item, which produces a new list; a list of
        /// fewer than two items comes back as the same instance, unchanged. Example: [A, B, C] has
        /// last item C, so a shuffle starting with C is redrawn while [B, C, A] is kept. For [A, A]
        /// every item equals A, so the loop ends after one shuffle.
        /// </summary>
        public static List<T> RandomiseAllowNoRepitition<T>(this List<T> collection)
        {
            if (collection.Count >= 2)
            {
                //Cache the last item in the list
                T lastItem = collection.Last();

                //Check if the first item ends up being the same as the last
                T firstItem;
                // Reshuffles until the first item no longer Equals the item that was last before
                // the shuffle, unless every item Equals it.
                do
                {
                    //Shuffle the list, randomize each item
                    collection = collection.OrderBy(item => UnityEngine.Random.value).ToList();
                    //Set firstItem to the first item in the collection
                    firstItem = collection.First();
                } while (firstItem.Equals(lastItem) && collection.Any(item => !item.Equals(lastItem))); //Ensure that the first item is not the same as the last item
            }
            return collection;
        }
    }
}
