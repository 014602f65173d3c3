/*
 * Reads the bug report settings from XML beside the application and returns them as a new
 * BugReportSetting. It prefers the dedicated bug report file and otherwise falls back to the
 * general settings file.
 */
using System.IO;
using System.Xml;
using Seldevik.Windows;
using Seldevik.WPF.Windows.BugReport;

namespace Seldevik.WPF.Windows.BugReport
{
    public class BugReportSettingReader: XmlReaderBase
    {
        private BugReportSetting _bugReportSetting;
        public BugReportSetting Load()
        {
            string XmlPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, MyPath.BugReportSettings);
            // Only the dedicated file is checked for existence; the fallback path is loaded
            // without a check, so if neither file exists XmlDocument.Load throws.
            if (File.Exists(XmlPath) is false)
            {
                XmlPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, MyPath.Settings);
            }

            var xdoc = new XmlDocument();
            xdoc.Load(XmlPath);

            var data = LoadBugReportSettingDataFromXml(xdoc);

            return data;
        }

        private BugReportSetting LoadBugReportSettingDataFromXml(XmlDocument doc)
        {
            System.Xml.XmlElement RootElement = doc.DocumentElement;

            return GetBugReportSetting(RootElement);
        }
        private BugReportSetting GetBugReportSetting(XmlElement child)
        {
            // The document's root element is passed straight in, and null is the default for every
            // value read.
            this._bugReportSetting = new BugReportSetting
            {
                MailSender2 = ReadString(child, KnownIDs.SubscribeMailAddress, null),
                CompanyName = ReadString(child, KnownIDs.CompanyName, null),
                Name = ReadString(child, KnownIDs.Name, null),
                Contact = ReadString(child, KnownIDs.Contact, null)
            };
            return _bugReportSetting;
        }
    }
}
