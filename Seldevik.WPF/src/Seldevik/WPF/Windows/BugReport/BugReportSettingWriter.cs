/*
 * Writes a BugReportSetting to the dedicated bug report XML file as a single element carrying up
 * to four attributes, and that is the file the reader checks first. Save creates the XmlWriter and
 * stores it in a field that the private helpers write through, so they work only while Save's
 * using block is open.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Seldevik.Windows;
using Seldevik.WPF.Windows.BugReport;

namespace Seldevik.WPF.Windows.BugReport
{
    public class BugReportSettingWriter: XmlReaderBase
    {
        private XmlWriter m_Writer;
        private string path = string.Empty;
        public bool Save(BugReportSetting bugReportSetting)
        {
            path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, MyPath.BugReportSettings);

            var Settings = new XmlWriterSettings();
            Settings.Indent = true;
            Settings.Encoding = Encoding.UTF8;
            // Entitize turns line breaks inside attribute values into character references, so
            // multi-line values are not normalized to spaces when the file is read back.
            Settings.NewLineHandling = NewLineHandling.Entitize;

            using (XmlWriter writer = XmlWriter.Create(path, Settings))
            {
                this.m_Writer = writer;

                this.m_Writer.WriteStartDocument();

                WriteBugReport(bugReportSetting);

                this.m_Writer.WriteEndDocument();
                this.m_Writer.Close();
            }

            return true;
        }
        private void WriteBugReport(BugReportSetting bugReportSetting)
        {
            this.m_Writer.WriteStartElement(KnownIDs.MailBugReportSetting);

            this.WriteAttribute(bugReportSetting.MailSender2, KnownIDs.SubscribeMailAddress);
            this.WriteAttribute(bugReportSetting.CompanyName, KnownIDs.CompanyName);
            this.WriteAttribute(bugReportSetting.Contact, KnownIDs.Contact);
            this.WriteAttribute(bugReportSetting.Name, KnownIDs.Name);

            this.m_Writer.WriteEndElement();
        }
        private void WriteAttribute(object value, string attributeName)
        {
            // Null values are skipped, so that attribute is absent from the file rather than
            // written empty.
            if (value != null)
            {
                this.m_Writer.WriteAttributeString(attributeName, value.ToString());
            }
        }
    }
}
