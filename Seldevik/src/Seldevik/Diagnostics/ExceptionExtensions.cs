using System;
using System.Collections.Generic;

namespace Seldevik.Diagnostics
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Yields the inner exceptions of ex (not ex itself), those of an AggregateException
        /// included. With recursive, their own inner exceptions follow each of them, depth first.
        /// </summary>
        public static IEnumerable<Exception> EnumerateExceptions(this Exception ex, bool recursive)
        {
            IEnumerable<Exception> inner = ex is AggregateException aggregate
                ? aggregate.InnerExceptions
                : (ex.InnerException == null ? new Exception[0] : new[] { ex.InnerException });

            foreach (Exception child in inner)
            {
                yield return child;
                if (recursive)
                {
                    foreach (Exception grandChild in child.EnumerateExceptions(true))
                        yield return grandChild;
                }
            }
        }
    }
}
