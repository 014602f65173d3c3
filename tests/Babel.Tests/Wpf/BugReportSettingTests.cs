/*
 * Checks that a saved bug-report setting restores the sender's mail, company, name and contact,
 * with a newline in the name kept intact, and does not bring the mail body back.
 */
using System;
using System.IO;
using Seldevik.Windows;
using Seldevik.WPF.Windows.BugReport;
using Xunit;

namespace Babel.Tests.Wpf
{
    public class BugReportSettingTests
    {
        [Fact]
        public void Save_ThenLoad_BringsBackTheSenderDetailsOnly()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MyPath.BugReportSettings);
            try
            {
                new BugReportSetting
                {
                    MailSender2 = "user@mail.example",
                    CompanyName = "ACME",
                    Name = "Jane\nDoe",
                    Contact = null,
                    MailBody = "body",
                }.Save();

                // Contact starts as "kept" yet ends null, so Load overwrites it with the saved
                // null instead of leaving the old value.
                var loaded = new BugReportSetting { Contact = "kept" };
                loaded.Load();

                Assert.Equal("user@mail.example", loaded.MailSender2);
                Assert.Equal("ACME", loaded.CompanyName);
                Assert.Equal("Jane\nDoe", loaded.Name);
                Assert.Null(loaded.Contact);
                // The body was saved with text but comes back null, so only the sender details
                // survive a save and reload.
                Assert.Null(loaded.MailBody);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
