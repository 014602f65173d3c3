using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Seldevik
{
    /// <summary>
    /// Looks up localized values in the resource table named resourceName of the running program
    /// (for example "GuiTexts3"); when the program has no such table or entry, the key itself is
    /// returned for strings.
    /// </summary>
    public static class LocalizationProvider
    {
        public static T GetLocalizedValue<T>(string resourceName, string key)
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly != null)
            {
                try
                {
                    var manager = new ResourceManager(assembly.GetName().Name + "." + resourceName, assembly);
                    object value = manager.GetObject(key, CultureInfo.CurrentUICulture);
                    if (value is T found)
                        return found;
                }
                catch (MissingManifestResourceException)
                {
                }
            }
            return key is T text ? text : default(T);
        }
    }
}
