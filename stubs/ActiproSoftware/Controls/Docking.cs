// Stand-in for ActiproSoftware's docking and property grid controls (not served by any
// registry): plain WPF containers with the names and properties Babel's main window uses.
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public class DockSite : ContentControl
    {
    }

    /// <summary>Lays its children out side by side; a Workspace takes the width the others leave.</summary>
    public class SplitContainer : Grid
    {
        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            for (int i = 0; i < Children.Count; i++)
            {
                var fill = Children[i] is Workspace;
                ColumnDefinitions.Add(new ColumnDefinition { Width = fill ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
                SetColumn(Children[i], i);
            }
        }
    }

    /// <summary>Shows its tool windows as tabs.</summary>
    public class ToolWindowContainer : TabControl
    {
    }

    public class ToolWindow : TabItem
    {
        public string Title
        {
            get { return Header as string; }
            set { Header = value; }
        }
    }

    /// <summary>The document area between the tool windows.</summary>
    public class Workspace : ContentControl
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Grids
{
    using ActiproSoftware.Products.Editors;

    /// <summary>Lists the public properties of SelectedObject.</summary>
    public class PropertyGrid : ContentControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
            "SelectedObject", typeof(object), typeof(PropertyGrid), new PropertyMetadata(null, OnSelectedObjectChanged));

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        private static void OnSelectedObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (PropertyGrid)d;
            if (e.NewValue == null)
            {
                grid.Content = null;
                return;
            }
            var list = new ListView();
            foreach (var property in e.NewValue.GetType().GetProperties())
            {
                if (property.GetIndexParameters().Length == 0)
                    list.Items.Add(property.Name + ": " + Display(property.GetValue(e.NewValue, null)));
            }
            grid.Content = list;
        }

        /// <summary>Booleans and null as the Editors texts (SR), anything else as its own text.</summary>
        private static object Display(object value)
        {
            if (value == null)
                return SR.GetString(SRName.NullValueText.ToString());
            if (value is bool)
                return SR.GetString(((bool)value ? SRName.TrueText : SRName.FalseText).ToString());
            return value;
        }
    }
}
