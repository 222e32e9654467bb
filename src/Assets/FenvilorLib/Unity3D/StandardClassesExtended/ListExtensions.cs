using System;
using System.Collections.Generic;

namespace Assets.FenvilorLib.Unity3D.StandardClassesExtended
{
    public static class ListExtensions
    {
        private static readonly Random Random = new Random();

        /// <summary>
        /// Puts the items in random order, in place (Fisher-Yates); works for lists and arrays.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = Random.Next(i + 1);
                var item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }
    }
}
