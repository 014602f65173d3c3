/*
 * Extension methods that copy the items of a same-typed Tuple of two to five items into a new
 * array, in Item order.
 */
using System;

namespace Seldevik.Geometries
{
    public static class TupleExtensions
    {
        /// <summary>
        /// A null tuple throws NullReferenceException when Item1 is read.
        /// </summary>
        public static T[] ToArray<T>(this Tuple<T, T> tuple)
        {
            return new T[] { tuple.Item1, tuple.Item2 };
        }

        public static T[] ToArray<T>(this Tuple<T, T, T> tuple)
        {
            return new T[] { tuple.Item1, tuple.Item2, tuple.Item3 };
        }

        public static T[] ToArray<T>(this Tuple<T, T, T, T> tuple)
        {
            return new T[] { tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4};
        }

        public static T[] ToArray<T>(this Tuple<T, T, T, T, T> tuple)
        {
            return new T[] { tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4, tuple.Item5 };
        }
    }
}
