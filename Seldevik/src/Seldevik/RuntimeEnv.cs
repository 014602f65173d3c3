using System.Runtime.InteropServices;
using System.Text;

namespace Seldevik
{
    /// <summary>
    /// 실행환경.
    /// </summary>
    public static class RuntimeEnv
    {
        /// <summary>
        /// API 함수들.
        /// </summary>
        private static class SafeNativeMethods
        {
            #region Native Method
            
            /// <summary>
            /// 라이브러리 경로 설정.
            /// </summary>
            [DllImport("kernel32.dll", SetLastError = true)]
            public static extern bool SetDllDirectory(string p);

            /// <summary>
            /// 라이브러리 경로 가져오기.
            /// </summary>
            [DllImport("kernel32.dll", SetLastError = true)]
            public static extern int GetDllDirectory(int capacity, StringBuilder path);
            #endregion // Native Method
        }

        /// <summary>
        /// 라이브러리 경로를 설정합니다.
        /// </summary>
        public static void SetDllDirectory(string path)
        {
            // The Boolean result is discarded, so a failed call goes unnoticed here.
            SafeNativeMethods.SetDllDirectory(path);
        }

        /// <summary>
        /// 라이브러리 경로를 가져옵니다.
        /// </summary>
        public static string GetDllDirectory()
        {
            // 260 characters is the classic Windows MAX_PATH.
            var sb = new StringBuilder(260);
            // The returned length is ignored. If no directory is set, the result is an empty
            // string.
            SafeNativeMethods.GetDllDirectory(sb.Capacity, sb);
            return sb.ToString();
        }
    }
}
