using System;
using System.Collections.Generic;

namespace RenvaVo.OdinSerializer.Utilities
{
    public static class LinqExtensions
    {
        /// <summary>
        /// Runs the action on each element in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T element in source)
                action(element);
        }
    }
}
