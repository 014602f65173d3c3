/*
 * Marks a directory as locked by creating a ".lock" file in it and holding a read stream on that
 * file in a static list shared by all callers. Unlock finds the stream whose name matches the lock
 * path, ignoring case. It then closes the stream, removes it from the list, and tries to delete
 * the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.IO
{
    public static class DirectoryLockExtensions
    {

        const string SYSLOCK = ".lock";
        static List<FileStream> _locks = new List<FileStream>();
        
        public static void Lock(this DirectoryInfo dirInfo)
        {
            
            var lockfile = new FileInfo(Path.Combine(dirInfo.FullName, SYSLOCK));
            if (!lockfile.Exists)
            {
                // The using block only creates the empty file and closes it straight away.
                using (var file = lockfile.Create())
                {
                }
            }
            // Each call adds another open stream, and each Unlock closes only one of them.
            _locks.Add(lockfile.OpenRead());
        }

        public static void Unlock(this DirectoryInfo dirInfo)
        {
            var m_fileLock =  _locks.FirstOrDefault(m => m.Name.Equals(Path.Combine(dirInfo.FullName, SYSLOCK), StringComparison.CurrentCultureIgnoreCase));
            if (m_fileLock != null)
            {
                m_fileLock.Close();
                _locks.Remove(m_fileLock);
            }


            new FileInfo(Path.Combine(dirInfo.FullName, SYSLOCK)).TryDelete();
        }
    }
}
