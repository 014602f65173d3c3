/*
 * Picks the main window's data template from whether App.MainViewModel reports a logged-on state,
 * and lets XAML build that selector as a markup extension. For each state a directly set template
 * is returned first, falling back to that state's nested selector.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Seldevik.Babel;

class MainWindowTemplateSelector : DataTemplateSelector
{
	internal DataTemplate LogOnTemplate { get; set; }
	internal DataTemplateSelector LogOnSelector { get; set; }
	internal DataTemplate LogOutTemplate { get; set; }
	internal DataTemplateSelector LogOutSelector { get; set; }
	public override DataTemplate SelectTemplate(object item, DependencyObject container)
	{
		if (App.MainViewModel.IsLogOn)
		{
			// A set LogOnTemplate takes precedence over LogOnSelector; when both are null the
			// result is null.
			return (LogOnTemplate == null) ? (LogOnSelector?.SelectTemplate(item, container)) : LogOnTemplate;
		}
		else
		{
			return (LogOutTemplate == null) ? (LogOutSelector?.SelectTemplate(item, container)) : LogOutTemplate;
		}
	}
}

class MainWindowTemplateSelectorExtention : MarkupExtension
{
	internal DataTemplate LogOnTemplate { get; set; }
	internal DataTemplateSelector LogOnSelector { get; set; }
	internal DataTemplate LogOutTemplate { get; set; }
	internal DataTemplateSelector LogOutSelector { get; set; }
	public override object ProvideValue(IServiceProvider serviceProvider)
	{
		// Each ProvideValue call returns a new selector holding the four values set on the
		// extension.
		return new MainWindowTemplateSelector()
		{
			LogOnTemplate = this.LogOnTemplate,
			LogOnSelector = this.LogOnSelector,
			LogOutTemplate = this.LogOutTemplate,
			LogOutSelector = this.LogOutSelector
		};
	}
}
