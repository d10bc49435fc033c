/*
 * Extension helpers over sequences and collections. ForEach runs an action on each item in
 * enumeration order, and ReplaceContentWithRange clears a collection, then refills it through
 * ForEach.
 */
using System;
using System.Collections.Generic;

namespace Enterprise.Common.Collections
{
    public static class CollectionExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        public static void ReplaceContentWithRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            collection.Clear();
            items.ForEach(collection.Add);
        }
    }
}
