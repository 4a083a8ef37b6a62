// Stand-in for Syncfusion.Data.Extensions: the list helpers the forms call on WinForms grid collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Data.Extensions
{
    public static class FunctionalExtensions
    {
        public static List<T> ToList<T>(this IEnumerable source)
        {
            return Enumerable.ToList(source.Cast<T>());
        }

        public static List<dynamic> ToList(this IEnumerable source)
        {
            return Enumerable.ToList(source.Cast<dynamic>());
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }
    }
}
