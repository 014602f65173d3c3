/*
 * Code-behind for a dialog window that hands hyperlink clicks to the operating system and closes
 * itself when a label is double-clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Navigation;

namespace Seldevik.Babel.Dialog
{
    /// <summary>
    /// Interaction logic for InformationBox.xaml
    /// </summary>
    public partial class InformationDialog : Window
    {
        public InformationDialog()
        {
            InitializeComponent();
        }
        private void label_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Passes the link's absolute URI to Process.Start instead of navigating inside the
            // window.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops WPF from also trying to navigate to the URI.
            e.Handled = true;
        }
        private void Label_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
