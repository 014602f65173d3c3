using System;

namespace Seldevik
{
    /// <summary>
    /// Int32 확장.
    /// </summary>
    public static class Int32Extension
    {
        /// <summary>
        /// 문자열 int로 변환. 예외처리됨.
        /// </summary>
        /// <param name="value">문자열.</param>
        /// <param name="defaultValue">기본값.</param>
        /// <returns>Int32 값.</returns>
        public static int TryParseOrDefault(string value, int defaultValue = 0)
        {
            int result;
            // Null, empty, out-of-range and non-numeric text all fall back to defaultValue.
            var success = int.TryParse(value, out result);
            if (!success)
                result = defaultValue;
            return result;
        }
    }
}
