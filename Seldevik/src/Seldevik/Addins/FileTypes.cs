/*
 * Keeps an ordered, in-memory registry of IFileType instances that callers can add to, look up by
 * extension, enumerate, or turn into a filter pattern. Registration order matters: Find returns
 * the first registered type that lists a matching extension, and both the pattern and enumeration
 * follow that same order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Seldevik.Addins
{

    public class FileTypes : IEnumerable<IFileType>
    {
        /// <summary>
        /// Holds registrations in insertion order; duplicates are not rejected.
        /// </summary>
        private List<IFileType> fileTypeList = new List<IFileType>();

        public void Register(System.Type type)
        {
            IFileType newFileType;

            // Types that do not implement IFileType are ignored silently instead of raising an
            // error.
            if (!typeof(IFileType).IsAssignableFrom(type))
                return;
            // Activator.CreateInstance needs a public parameterless constructor on the type.
            newFileType = Activator.CreateInstance(type) as IFileType;
            fileTypeList.Add(newFileType);
        }

        public void Register(IFileType fileType)
        {
            fileTypeList.Add(fileType);
        }

        public IFileType Find(string extension)
        {
            IFileType candidateFileType;
            string[] extensions;

            foreach (IFileType fileType in fileTypeList)
            {

                extensions = fileType.Extensions;
                for (int index = 0; index < extensions.Length; index++)
                {
                    // Lower-casing both sides makes the match case-insensitive, so ".TIF" finds a
                    // type listing ".tif"; extension must not be null.
                    if (string.Compare(extensions[index].ToLower(), extension.ToLower()) == 0)
                    {
                        candidateFileType = fileType;
                        return candidateFileType;
                    }
                }
            }

            // Null means no registered type claims the extension.
            return null;
        }

        public string GetExtensionPattern()
        {
            StringBuilder extensionPattern = new StringBuilder();

            string[] extensions;

            foreach (IFileType fileType in fileTypeList)
            {
                extensions = fileType.Extensions;

                for (int index = 0; index < extensions.Length; index++)
                {
                    string extension = extensions[index];
                    
                    // A separator goes before every entry except the first, so one type listing
                    // ".tif" and ".tiff" yields "*.tif|*.tiff"; with no extensions the result is
                    // empty.
                    if (extensionPattern.Length > 0)
                        extensionPattern.Append("|");
                    
                    extensionPattern.Append("*");
                    extensionPattern.Append(extension);
                }
            }


            return extensionPattern.ToString();
        }

        IEnumerator<IFileType> IEnumerable<IFileType>.GetEnumerator()
        {
            return fileTypeList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return fileTypeList.GetEnumerator();
        }
    }
}
