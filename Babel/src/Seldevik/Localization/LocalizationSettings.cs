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
    /// The program's language: SetCulture picks the culture of the thread (the program's
    /// resources follow it), Initialize then makes WPF format with that culture.
    /// </summary>
    public static class LocalizationSettings
    {
        public static void SetCulture(string name)
        {
            var culture = CultureInfo.GetCultureInfo(name);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }

        public static void Initialize(Assembly assembly, ResourceManager resourceManager)
        {
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
        }
    }
}
