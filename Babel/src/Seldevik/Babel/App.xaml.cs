/*
 * Sets up the application at startup. It makes sure a per-user settings XML file exists under the
 * roaming application data folder, copying a default file from beside the executable when it is
 * missing. It writes the language that matches the saved culture into that file, then applies the
 * culture to localization and ribbon resources. It then creates the main window with a
 * MainViewModel as its data context, applies the theme, shows the window and opens the login
 * dialog. On exit it saves application settings, and it reports unhandled dispatcher exceptions in
 * a message box.
 */
using Seldevik.Actipro;
using Seldevik.Localization;
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using ActiproSoftware.Windows.Themes;
using Seldevik.Babel.Properties;

namespace Seldevik.Babel
{
    /// <summary>
    ///     Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Returns null when the main window's data context is not a MainViewModel, because the
        /// value is cast with as.
        /// </summary>
        public static MainViewModel MainViewModel => Current.MainWindow.DataContext as MainViewModel;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var userSettingsDir = Environment.ExpandEnvironmentVariables(@"%APPDATA%\Seldevik\Babel");
            var userSettingsPath = userSettingsDir + @"\userSettings.xml";

            // The default file is copied only when no user copy exists, so later edits to the user
            // copy are kept.
            if (!File.Exists(userSettingsPath))
            {
                // Ensure that the Seldevik Babel directory exists.
                if (!Directory.Exists(userSettingsDir))
                {
                    Directory.CreateDirectory(userSettingsDir);
                }

                // Copy the defaultUserSettings.xml file to the APPDATA location.
                File.Copy(
                    AppDomain.CurrentDomain.BaseDirectory + @"Data\settings\defaultUserSettings.xml",
                    userSettingsPath);
            }

            var doc = new XmlDocument();

            try
            {
                // A load failure is reported but not rethrown, so the document has no root element
                // and WriteIntoXMLFile returns without writing.
                doc.Load(userSettingsPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Only the exact culture en-US maps to English; every other value, including null,
            // writes Espanol.
            if (Settings.Default.Culture == "en-US")
            {
                WriteIntoXMLFile(userSettingsPath, doc, "English");
            }
            else
            {
                WriteIntoXMLFile(userSettingsPath, doc, "Espanol");
            }
            LocalizationSettings.SetCulture(Settings.Default.Culture);
            LocalizationSettings.Initialize(GetType().Assembly, Seldevik.Babel.Properties.Resources.ResourceManager);
            RibbonLocalizer.Localize(Thread.CurrentThread.CurrentCulture);

            var mainVM = new MainViewModel();
            Window mainWindow = new MainWindow();
            mainWindow.DataContext = mainVM;
            // BeginUpdate and EndUpdate wrap the theme changes so they are applied as one update.
            ThemeManager.BeginUpdate();
            ThemeManager.AreNativeThemesEnabled = true;
            var theme = ThemeName.Windows8;
            ThemeManager.CurrentTheme = theme.ToString();
            ThemeManager.EndUpdate();

            mainWindow.Show();
            // The login dialog opens only after the main window is shown, and that window is
            // passed to ShowDialog.
            var dialog = new LoginView();
            dialog.ShowDialog(mainWindow);
        }

        private void WriteIntoXMLFile(string pathOfXmlFile, XmlDocument doc, string valueToWrite)
        {
            // The expected shape is a root element named children with the name Settings, whose
            // children elements include one with the name Lang whose first child node holds the
            // language text.
            var list = doc.DocumentElement?.SelectNodes("/children");
            if (list == null) return;

            foreach (XmlElement el in list)
            {
                if (GetAttributeValue(el, "name") != "Settings") continue;
                foreach (XmlElement elC in el.SelectNodes("children"))
                {
                    if (GetAttributeValue(elC, "name") != "Lang") continue;
                    // The file is saved only when the value changes, and the method stops at the
                    // first Lang element it updates.
                    if (elC.FirstChild.Value != valueToWrite)
                    {
                        elC.FirstChild.Value = valueToWrite;
                        doc.Save(pathOfXmlFile);
                        return;
                    }
                }
            }
        }

        private string GetAttributeValue(XmlElement element, string attributeName, string defaultValue = null)
        {
            return element.HasAttribute(attributeName) ? element.GetAttribute(attributeName) : defaultValue;
        }

        private void App_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                // Any failure while saving settings on exit is swallowed so that shutdown
                // continues.
                Settings.Default.Save();
            }
            catch
            {
            }
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception as handled keeps the application running after the message is
            // shown.
            e.Handled = true;
            MessageBox.Show(e.Exception.Message);
        }

        public void CheckLicense()
        {
        }
    }
}
