using System.Reflection;

namespace Seldevik.Diagnostics;

/// <summary>
/// A simple class, based on reflection, for gathering application information.
/// </summary>
public class ApplicationInfo
{
    static ApplicationInfo()
    {
        // Built once per AppDomain on first use of the type, so attribute values never change
        // afterwards.
        ApplicationInfo.Current = new ApplicationInfo();
    }


    /// <summary>
    /// Gets the current application information.
    /// </summary>
    public static ApplicationInfo Current { get; private set; }


    private ApplicationInfo()
    {
        GetInfo();
        // The file version attribute may be absent; this fallback means Version is never null,
        // while the other properties can be.
        if (Version == null)
        {
            Version = "1.0.0.0";
        }
    }


    private void GetInfo()
    {
        // GetEntryAssembly returns null when there is no managed entry point, and this line then
        // throws inside the static constructor.
        foreach (object att in Assembly.GetEntryAssembly().GetCustomAttributes(true))
        {
            if (att is AssemblyProductAttribute)
            {
                Product = (att as AssemblyProductAttribute).Product;
            }
            else if (att is AssemblyCopyrightAttribute)
            {
                Copyright = (att as AssemblyCopyrightAttribute).Copyright;
            }
            else if (att is AssemblyFileVersionAttribute)
            {
                Version = (att as AssemblyFileVersionAttribute).Version;
            }
            else if (att is AssemblyCompanyAttribute)
            {
                Company = (att as AssemblyCompanyAttribute).Company;
            }
        }
    }


    /// <summary>
    /// Gets the product name.
    /// </summary>
    public string Product { get; private set; }


    /// <summary>
    /// Gets the version number.
    /// </summary>
    public string Version { get; private set; }


    /// <summary>
    /// Gets the company name.
    /// </summary>
    public string Company { get; private set; }


    /// <summary>
    /// Gets the copyright.
    /// </summary>
    public string Copyright { get; private set; }
}
