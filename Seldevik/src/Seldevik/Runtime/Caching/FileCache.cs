/*
 * Keeps a computed value for each source file on disk so it can be reused later. Retrieve derives
 * a cache file name from the source's full path. It reads that entry when its write time matches
 * the source's. Otherwise it calls create and times the call. A result that took longer than the
 * threshold is saved with save and stamped with the source's write time, so a later edit to the
 * source invalidates it. The constructor checks the three callbacks, makes sure the base directory
 * exists and deletes old entries before storing the callbacks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Seldevik;


namespace Seldevik.Runtime.Caching
{
    public class FileCache<TCache>
    {
        public FileCache(string baseDir, Func<FileInfo, TCache> create, Action<FileInfo, TCache> save, Func<FileInfo, TCache> read, long payload)
        {
            if (create is null)
            {
                throw new ArgumentNullException(UnicodeText.f0x);
            }
            if (save is null)
            {
                throw new ArgumentNullException(UnicodeText.f0xd);
            }
            if (read is null)
            {
                throw new ArgumentNullException(UnicodeText.f0x1);
            }
            _baseDir = new DirectoryInfo(baseDir);
            if (!_baseDir.Exists)
            {
                _baseDir.Create();
            }
            // Entries matching the cache extension that were last accessed more than four days ago
            // are deleted at construction.
            FlushDelayedCacheItems(TimeSpan.FromDays(4));
            _baseDir.Lock();
            // payload is the minimum creation time, in milliseconds, a result must take before it
            // is written to disk.
            _measureMilliseconds = (int)payload;
            _create = create;
            _save = save;
            _read = read;
            return;
        }

        public TCache Retrieve(FileInfo srcInfo)
        {
            TCache retrievedItem = default;
            if (!srcInfo.Exists)
            {
                throw new FileNotFoundException(srcInfo.FullName);
            }
            // The entry name is built from the source's full path by two character replacements,
            // then placed under the base directory.
            var fn = srcInfo.FullName.Replace(UnicodeText.f5u, UnicodeText.f5q).Replace(UnicodeText.f5o, UnicodeText.f5q);
            var cacheInfo = new FileInfo(Path.Combine(_baseDir.FullName, UnicodeText.f5z + fn + UnicodeText.f5s));
            // An entry counts as fresh only when its write time equals the source's, which holds
            // because saving copies the source time onto it.
            if (cacheInfo.Exists && !(cacheInfo.LastWriteTimeUtc != srcInfo.LastWriteTimeUtc))
            {
                try
                {
                    return _read(cacheInfo);
                }
                catch
                {
                    // An entry that fails to read is removed and the value is rebuilt below.
                    cacheInfo.TryDelete();
                }
            }
            var sw = new Stopwatch();
            sw.Start();
            retrievedItem = _create(srcInfo);
            sw.Stop();
            // Only non-null results whose creation exceeded the threshold are saved; with a
            // threshold of 200, a create taking 150 ms is returned but not cached.
            if (((sw.ElapsedMilliseconds <= _measureMilliseconds) ? false : true) && (retrievedItem != null))
            {
                _save(cacheInfo, retrievedItem);
                cacheInfo.LastWriteTimeUtc = srcInfo.LastWriteTimeUtc;
            }
            // A null result also removes any existing entry, so a stale or unreadable one is not
            // left behind.
            if (retrievedItem == null && cacheInfo.Exists)
            {
                cacheInfo.Delete();
            }
            return retrievedItem;
        }

        private void PurgeCache()
        {
            var filter = UnicodeText.f5w + _cacheExt;
            _baseDir.EnumerateFiles(filter).ForEach(x => x.TryDelete());
        }

        private void FlushDelayedCacheItems(TimeSpan olderThan)
        {
            var now = DateTime.UtcNow;
            var filter = UnicodeText.f5y + _cacheExt;

            _baseDir.EnumerateFiles(filter).Where(x => x.LastAccessTimeUtc < now - olderThan).ForEach(x => x.TryDelete());
        }

        private DirectoryInfo _baseDir;

        private Func<FileInfo, TCache> _create;

        private Action<FileInfo, TCache> _save;

        private Func<FileInfo, TCache> _read;

        private long _measureMilliseconds;

        private static readonly string _cacheExt = UnicodeText.f5v;
    }
}
