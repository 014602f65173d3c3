using System.ComponentModel;

namespace Seldevik
{
    /// <summary>
    /// 실행 환경 객체.
    /// </summary>
    public static class RuntimeInfo
    {
        #region 필드
        // 디버깅모드 여부
        private static bool isDebug = false;
        // 디자인 모드 여부
        private static bool isDesigntime = false;
        #endregion // 필드
        #region 생성자
        
        /// <summary>
        /// 정적 생성자.
        /// </summary>
        static RuntimeInfo()
        {
            // LicenseManager reports Designtime only while a designer hosts the code. The value is
            // fixed once, when the type first initialises.
            IsDesigntime = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        }
        #endregion // 생성자
        #region 속성
        
        /// <summary>
        /// 디버그 모드 여부.
        /// </summary>
        public static bool IsDebug
        {
            // Nothing shown sets this, so it stays false.
            get { return isDebug; }
            private set { isDebug = value; }
        }

        /// <summary>
        /// 디자인 모드 여부.
        /// </summary>
        public static bool IsDesigntime
        {
            get { return isDesigntime; }
            private set { isDesigntime = value; }
        }
        #endregion // 속성
    }
}
