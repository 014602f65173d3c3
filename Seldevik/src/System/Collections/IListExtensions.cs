/*
 * Removes the final element of a non-generic list; on an empty list it calls RemoveAt with -1.
 */
namespace System.Collections
{
    public static class IListExtensions
    {

        public static void RemoveLast(this IList list)
        {
            list.RemoveAt(list.Count - 1);
        }
    }



}
