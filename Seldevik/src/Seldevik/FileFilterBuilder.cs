/*
 * Builds a file dialog filter string made of description and pattern pairs, all joined by "|".
 * Callers chain Append calls, set the option flags, then call ToString. GetAllSearchPatterns turns
 * every stored extension into a "*.ext" pattern in insertion order. ToString writes an optional
 * combined entry first, then either merged or separate entries, then an optional "All Files"
 * entry.
 */
using Seldevik.Addins;

using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Seldevik
{
    public class FileFilterBuilder
    {
        /// <summary>
        /// One Append call's description and its extensions; descriptions may repeat and are only
        /// combined when MergeByDescription is set.
        /// </summary>
        private class Filter
        {
            public Filter(string description, string[] extensions)
            {
                Description = description;
                Extensions = extensions;
            }

            public string Description { get; set; }
            public string[] Extensions { get; set; }
        }

        private List<Filter> filters = new List<Filter>();
        public bool IncludeAvailableFiles { get; set; }
        public bool IncludeAllFiles { get; set; }
        public bool MergeByDescription { get; set; }
        public bool SortByDescription { get; set; }

        /// <summary>
        /// Extensions are given without the "*" prefix ("png", or ".png" as file types list them);
        /// "*." is added when patterns are built.
        /// </summary>
        public FileFilterBuilder Append(string text, string extension)
        {
            filters.Add(new Filter(text, new[] { extension }));
            return this;
        }
        public FileFilterBuilder Append(string text, string[] extensions)
        {
            filters.Add(new Filter(text, extensions));
            return this;
        }
        /// <summary>
        /// Leading dots are trimmed, so "png", ".png" and "..png" all give "*.png".
        /// </summary>
        private static string ToPattern(string extension) => "*." + extension.TrimStart('.');
        /// <summary>
        /// Yields patterns lazily, in Append order and then array order, keeping duplicates;
        /// ToString removes them with Distinct for the combined entry.
        /// </summary>
        public IEnumerable<string> GetAllSearchPatterns()
        {
            foreach (Filter filter in filters)
            {
                foreach (string extension in filter.Extensions)
                    yield return ToPattern(extension);
            }
        }
        public override string ToString()
        {
            var builder = new StringBuilder();

            filters.OrderBy(a => a.Description);

            if (filters.Count > 0)
            {
                // The combined entry lists each distinct pattern once, so Append("PNG","png") plus
                // Append("Portable","png") give "Available Graphics Files|*.png".
                if (IncludeAvailableFiles)
                {
                    string patterns = string.Join(";", GetAllSearchPatterns().Distinct().ToArray());
                    // Patterns are empty only when every stored extension array is empty.
                    if (!string.IsNullOrEmpty(patterns))
                    {
                        builder.Append("Available Graphics Files");
                        builder.Append("|");
                        builder.Append(patterns);
                    }
                }
            }
            // Filters that share a description are combined, e.g. Append("Images","png") and
            // Append("Images","jpg") give "Images|*.png;*.jpg".
            if (MergeByDescription)
            {
                IEnumerable<string> descriptions = filters.Select(a => a.Description)
                                                          .Distinct();
                if (SortByDescription)
                    descriptions = descriptions.OrderBy(a => a);

                foreach (string description in descriptions)
                {
                    var extensions = new List<string>();
                    // Extensions of the matching filters are concatenated in Append order without
                    // removing duplicates.
                    filters.Where(a => a.Description == description)
                           .ToList()
                           .ForEach(a => extensions.AddRange(a.Extensions));

                    // A separator is written only after earlier output, so the result never starts
                    // with "|".
                    if (builder.Length > 0)
                        builder.Append("|");

                    builder.Append(description);
                    builder.Append("|");

                    builder.Append(string.Join(";", extensions.Select(ToPattern)
                                                              .ToArray()));
                }
            }
            else
            {
                // Without merging, each Append call gives its own pair; OrderBy is stable, so
                // equal descriptions keep Append order.
                IEnumerable<Filter> items = filters.Select(a => a);

                if (SortByDescription)
                    items = items.OrderBy(a => a.Description);

                foreach (Filter filter in items)
                {
                    if (builder.Length > 0)
                        builder.Append("|");

                    builder.Append(filter.Description);
                    builder.Append("|");

                    builder.Append(string.Join(";", filter.Extensions
                                                          .Select(ToPattern)
                                                          .ToArray()));
                }
            }
            // "All Files" is always the last entry when enabled.
            if (IncludeAllFiles)
            {
                if (builder.Length > 0) builder.Append("|");
                builder.Append("All Files|*.*");
            }

            // With no filters and no flags set, the result is an empty string.
            return builder.ToString();
        }
    }
}
