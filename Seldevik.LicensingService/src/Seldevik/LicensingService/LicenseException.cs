using System;

namespace Seldevik.LicensingService
{
    /// <summary>
    /// Thrown when the licence is refused or has expired.
    /// </summary>
    public class LicenseException : Exception
    {
        public LicenseException()
        {
        }

        public LicenseException(string message)
            : base(message)
        {
        }
    }
}
