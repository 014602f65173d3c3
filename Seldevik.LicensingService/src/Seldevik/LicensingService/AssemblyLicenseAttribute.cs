using System;

namespace Seldevik.LicensingService
{
    /// <summary>
    /// The licence string an entry assembly declares; LicenseChecker checks it against the dongle.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyLicenseAttribute : Attribute
    {
        public AssemblyLicenseAttribute(string license)
        {
            License = license;
        }

        public string License { get; }
    }
}
