/*
 * Dialog shown on expiry or a failed check, offering a web page or the default mail program to
 * contact the vendor. Each button runs its action, then closes the window. A failure to start the
 * process is shown in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace Seldevik.LicensingService.SoftLock
{
    /// <summary>
    /// Logique d'interaction pour ExpireWindow.xaml
    /// </summary>
    public partial class ExpireWindow : Window
    {
        public ExpireWindow()
        {
            InitializeComponent();
        }

		private void btnGoWeb_Click(object sender, RoutedEventArgs e)
		{
			OpenWebPage();
			Close();
		}

		private void btnSendMail_Click(object sender, RoutedEventArgs e)
		{
			SendMail();
			Close();
		}

		private void OpenWebPage()
		{
            try
			{
				Process.Start("http://www.vendor.example/customer/AddReqInfo");
			}
			catch (Exception ex)
			{
                MessageBox.Show(ex.Message);
			}
		}

		private void SendMail()
		{
			string defaultMail = GetDefaultMail();

			try
			{
				Process.Start(defaultMail, "license@vendor.example");
			}
			catch (Exception ex)
			{
                MessageBox.Show(ex.Message);
			}
		}

        private string GetDefaultMail()
        {
			string subKey = "Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\mailto\\UserChoice";
			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(subKey, writable: false);
			// Takes the text after the first dot of the mailto handler's ProgId, e.g. "A.B.1"
			// gives "B". A missing key or value throws before SendMail's try, so it is not caught
			// there.
			return ((string)registryKey.GetValue(null)).Split('.')[1];
		}
    }
}
