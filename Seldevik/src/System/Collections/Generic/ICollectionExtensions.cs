/*
 * AddRange calls Add once for each item, in enumeration order; a null items sequence throws.
 * ToDelimitedString formats each element with the composite format and joins the results with the
 * delimiter. For example, [1, 2] with "{0:D2}" and ", " gives "01, 02".
 */
using System.Collections;
using System.Collections.Generic;

namespace System.Collections.Generic
{


    public static class ICollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

    }


    public static class IListExtensions
    {

        public static string ToDelimitedString<T>(this IList<T> list, string format, string delimiter)
        {
            // A null or empty list gives an empty string instead of throwing.
            if(list == null || list.Count == 0)
                return String.Empty;

            var sb = new Text.StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                    sb.Append(delimiter);
                sb.AppendFormat(format, list[i]);
            }
            return sb.ToString();
        }
    }
}
