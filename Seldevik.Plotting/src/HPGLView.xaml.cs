/*
 * Code-behind for the HPGLView user control; its constructor only loads the layout defined in
 * XAML.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Seldevik.WPF;
using System.Reflection.Emit;
using System.Windows.Ink;

namespace Seldevik.Plotting
{
    /// <summary>
    /// Interaction logic for HPGLView.xaml
    /// </summary>
    public partial class HPGLView : UserControl
    {
        public HPGLView()
        {
            InitializeComponent();
        }
    }
}
