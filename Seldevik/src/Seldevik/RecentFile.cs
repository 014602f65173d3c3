/*
 * Holds a recently used file's name and a settable last access time; ToString returns the name.
 */
using System;

namespace Seldevik
{
    public class RecentFile
    {
        private DateTime lastAccessTime;

        public RecentFile(string fileName)
        {
            // Null or empty names throw an ArgumentException that has no message.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException();

            FileName = fileName;
        }
        public string FileName { get; private set; }
        public DateTime LastAccessTime
        {
            get => lastAccessTime;
            set
            {
                if (lastAccessTime != value)
                    lastAccessTime = value;
            }
        }
        public override string ToString() => FileName;
    }
}
