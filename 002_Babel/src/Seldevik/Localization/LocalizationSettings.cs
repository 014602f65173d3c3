using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Markup;

namespace Seldevik.Localization
{
    /// <summary>
    /// The program's language: SetCulture picks the culture of the thread, Initialize then records
    /// the program's resources and makes WPF format with that culture.
    /// </summary>
    public static class LocalizationSettings
    {
        public static Assembly Assembly { get; private set; }

        public static ResourceManager ResourceManager { get; private set; }

        /// <summary>An empty or unknown name leaves the culture as it is.</summary>
        public static void SetCulture(string name)
        {
            if (string.IsNullOrEmpty(name)) return;
            CultureInfo culture;
            try
            {
                culture = CultureInfo.GetCultureInfo(name);
            }
            catch (CultureNotFoundException)
            {
                return;
            }
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }

        public static void Initialize(Assembly assembly, ResourceManager resourceManager)
        {
            Assembly = assembly;
            ResourceManager = resourceManager;
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
        }
    }
}
