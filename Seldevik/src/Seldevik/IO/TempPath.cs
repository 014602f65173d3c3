/*
 * Creates a uniquely named empty directory under the system temp folder and deletes it, with its
 * contents, on disposal. Create is the only way to build one. The Combine and GetFiles helpers
 * resolve paths against FullPath. Dispose can be reached only through IDisposable, as in a using
 * block.
 */
namespace Seldevik.IO
{
    using System;
    using System.Diagnostics;
    using System.IO;

    public class TempPath : IDisposable
    {
        private string _FullPath;
        public static TempPath Create()
        {
            return new TempPath(GetTempPath());
        }
        private static string GetTempPath()
        {
            // The "D" format gives 32 hex digits in hyphenated groups, so each call yields a new
            // folder name.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(@"D"));
        }
        private TempPath(string p)
        {
            FullPath = p;
            Directory.CreateDirectory(FullPath);
        }
        #region IDisposable メンバー
        /// <summary>
        /// Errors from overlong paths or missing permissions are swallowed, so disposal does not
        /// throw for those and the directory may remain; other IO errors still propagate.
        /// </summary>
        void IDisposable.Dispose()
        {
            GC.SuppressFinalize(this);
            try
            {
                if (Directory.Exists(FullPath))
                {
                    Directory.Delete(FullPath, true);
                }
            }
            catch (PathTooLongException)
            {
                // ディレクトリ上のファイルのパスが長い場合
            }
            catch (UnauthorizedAccessException)
            {
                // アクセス権がない場合
            }
        }
        #endregion
        public string FullPath
        {
            get { return this._FullPath; }
            private set { this._FullPath = value; }
        }
        public string[] GetFiles()
        {
            return Directory.GetFiles(FullPath);
        }
        public string[] GetFiles(string searchPattern)
        {
            return Directory.GetFiles(FullPath, searchPattern);
        }
        public string Combine(string path1)
        {
            return Path.Combine(FullPath, path1);
        }
        public string Combine(string path1, string path2)
        {
            return Path.Combine(FullPath, path1, path2);
        }
        public string Combine(string path1, string path2, string path3)
        {
            return Path.Combine(FullPath, path1, path2, path3);
        }
        /// <summary>
        /// フルパスを実行（開く）します。
        /// 実装には<see cref="Process.Start()"/> を使用するため、
        /// シェルが拡張子に関連付けられたアプリケーションを起動します。
        /// </summary>
        [Conditional("DEBUG")]
        public void Show()
        {
            // Calls to Show are dropped wherever DEBUG is not defined, so builds without that
            // symbol never open the folder.
            Process.Start(FullPath);
        }
    }
}
