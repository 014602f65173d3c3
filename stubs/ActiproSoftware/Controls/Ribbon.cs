// Stand-in for ActiproSoftware's ribbon (not served by any registry): a ribbon window, the ribbon
// as a tab control with its application button text (Ribbon SR) and extra items beside its tabs, and the tab, group and button Babel's
// main window uses.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ActiproSoftware.Windows.Controls.Ribbon.Controls")]

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    public class RibbonWindow : Window
    {
    }

    /// <summary>Tabs are its items; TabPanelItems are shown on the tab row, right of the tabs.</summary>
    public class Ribbon : TabControl
    {
        public Ribbon()
        {
            var items = new FrameworkElementFactory(typeof(ItemsControl));
            items.SetValue(DockPanel.DockProperty, Dock.Right);
            items.SetValue(ItemsControl.ItemsSourceProperty, TabPanelItems);
            var application = new FrameworkElementFactory(typeof(TextBlock));
            application.SetValue(DockPanel.DockProperty, Dock.Left);
            application.SetValue(TextBlock.TextProperty, ActiproSoftware.Products.Ribbon.SR.GetString(ActiproSoftware.Products.Ribbon.SRName.ApplicationButtonText.ToString()));
            var tabs = new FrameworkElementFactory(typeof(TabPanel));
            tabs.SetValue(Panel.IsItemsHostProperty, true);
            var row = new FrameworkElementFactory(typeof(DockPanel));
            row.SetValue(DockPanel.DockProperty, Dock.Top);
            row.AppendChild(application);
            row.AppendChild(items);
            row.AppendChild(tabs);
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetBinding(ContentPresenter.ContentProperty, new Binding("SelectedContent") { RelativeSource = RelativeSource.TemplatedParent });
            var root = new FrameworkElementFactory(typeof(DockPanel));
            root.AppendChild(row);
            root.AppendChild(content);
            Template = new ControlTemplate(typeof(Ribbon)) { VisualTree = root };
        }

        public ObservableCollection<object> TabPanelItems { get; } = new ObservableCollection<object>();
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class Tab : TabItem
    {
        public string Label
        {
            get { return Header as string; }
            set { Header = value; }
        }
    }

    /// <summary>A labelled group of ribbon controls, laid out in a row.</summary>
    public class Group : HeaderedItemsControl
    {
        public Group()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
        }

        public string Label
        {
            get { return Header as string; }
            set { Header = value; }
        }
    }

    public class Button : System.Windows.Controls.Button
    {
        public string Label
        {
            get { return Content as string; }
            set { Content = value; }
        }
    }
}
