/*
 * Loads the export unit setting from OptionsSetting.xml in the application directory, or from a
 * copy under the Txt subfolder if that file is absent. It then wraps the root element's Unit value
 * in a new ExportSetting.
 */
namespace Seldevik.Babel.OptionViewModels
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Configuration;

    public class SettingFileReader : XmlReaderBase
    {
        private ExportSetting _Setting;

        public ExportSetting Load()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OptionsSetting.xml");

            if (File.Exists(path) == false)
            {
                // The fallback path is loaded without an existence check, so if neither file
                // exists, Load throws.
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Txt/OptionsSetting.xml");
            }

            XmlDocument document = new XmlDocument();
            // A null resolver stops the document from fetching external DTDs or entities.
            document.XmlResolver = null;
            document.Load(path);

            return this.RootElement(document);
        }

        private ExportSetting RootElement(XmlDocument document)
        {
            XmlElement xmlElement = document.DocumentElement;
            return this.SettingElement(xmlElement);
        }

        private ExportSetting SettingElement(XmlElement element)
        {
            this._Setting = new ExportSetting
            {
                Unit = this.ReadString(element, "Unit", null),
            };

            return this._Setting;
        }
    }
}
