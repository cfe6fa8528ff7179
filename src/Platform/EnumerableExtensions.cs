/*
 * Runs an action on each element of any sequence, as List.ForEach does for lists.
 */
using System;
using System.Collections.Generic;

namespace Platform
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
