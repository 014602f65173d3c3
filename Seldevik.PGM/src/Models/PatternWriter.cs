/*
 * Saves a pattern design to a file as XAML: XamlWriter serializes the object graph into an
 * XmlWriter that GetSettings sets up for unindented UTF-8 with no XML declaration.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace Seldevik.PGM.Models
{
    public static class PatternWriter
    {
        public static void Save(PatternDesign design, string fileName)
        {
            XmlWriterSettings settings = PatternWriter.GetSettings();
            XmlWriter instance = XmlWriter.Create(fileName, settings);
            System.Windows.Markup.XamlWriter.Save(design, instance);
            // Closing flushes buffered output and releases the file.
            instance.Close();
        }

        private static XmlWriterSettings GetSettings()
        {
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.NewLineHandling = NewLineHandling.None;
            xmlWriterSettings.OmitXmlDeclaration = true;
            xmlWriterSettings.NewLineChars = "\r\n";
            xmlWriterSettings.Indent = false;
            xmlWriterSettings.IndentChars = "";
            XmlWriterSettings settings = xmlWriterSettings;
            // Encoding.UTF8 writes a byte order mark at the start of the file.
            settings.Encoding = Encoding.UTF8;
            return settings;
        }
    }
}
