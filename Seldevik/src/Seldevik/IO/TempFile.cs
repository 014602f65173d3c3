namespace Seldevik.IO
{
    using System;
    using System.IO;

    /// <summary>
    /// A file path in the temporary folder that is deleted on Dispose. Create takes either an
    /// extension (".amx"), giving a unique file name with that extension, or a file name
    /// ("temp.dxf"), kept as given inside a fresh folder of its own. The file itself is not
    /// created; the caller or a converter writes it.
    /// </summary>
    public class TempFile : IDisposable
    {
        private readonly string _FullPath;
        private readonly string _Folder;

        public static TempFile Create(string extensionOrFileName)
        {
            return new TempFile(extensionOrFileName);
        }

        /// <summary>
        /// Builds a unique path for an extension or file name, as Create does, and leaves its
        /// deletion to the caller.
        /// </summary>
        public static string GetFileName(string extensionOrFileName)
        {
            if (extensionOrFileName.StartsWith("."))
                return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(@"D") + extensionOrFileName);

            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(@"D"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, extensionOrFileName);
        }

        private TempFile(string extensionOrFileName)
        {
            _FullPath = GetFileName(extensionOrFileName);
            if (!extensionOrFileName.StartsWith("."))
                _Folder = Path.GetDirectoryName(_FullPath);
        }

        public string FullPath
        {
            get { return this._FullPath; }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            if (File.Exists(FullPath))
                File.Delete(FullPath);
            if (_Folder != null && Directory.Exists(_Folder))
                Directory.Delete(_Folder, true);
        }
    }
}
