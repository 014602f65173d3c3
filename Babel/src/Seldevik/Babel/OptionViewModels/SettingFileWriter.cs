/*
 * Writes an ExportSetting as a single Setting element with a Unit attribute, overwriting any
 * earlier file. It always targets the base-directory path, never the Txt fallback the reader can
 * use. Save opens the writer into a field that WriteXmlSource then uses, so that field must be set
 * first.
 */
namespace Seldevik.Babel.OptionViewModels
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Configuration;

    public class SettingFileWriter : XmlReaderBase
    {
        private XmlWriter writer;

        public bool Save(ExportSetting exportSetting)
        {
            string filepath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OptionsSetting.xml");

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = System.Text.Encoding.UTF8;
            settings.NewLineHandling = NewLineHandling.Entitize;
            settings.Indent = true;

            writer = XmlWriter.Create(filepath, settings);
            // The local writer is the same object as the field, and the using block disposes it
            // after the document is ended.
            using (XmlWriter writer = this.writer)
            {
                writer.WriteStartDocument();

                this.WriteXmlSource(exportSetting);

                writer.WriteEndDocument();
                writer.Close();
            }
            return true;
        }

        private void WriteXmlSource(ExportSetting setting)
        {
            this.writer.WriteStartElement("Setting");
            this.WriteAttributeString(setting.Unit, "Unit");
            this.writer.WriteEndElement();
        }

        private void WriteAttributeString(object value, string name)
        {
            // A null value writes no attribute at all, so a null Unit leaves the Setting element
            // with no Unit attribute.
            if (value != null) this.writer.WriteAttributeString(name, value.ToString());
        }
    }
}
