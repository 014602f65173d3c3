using System;

namespace Seldevik.Windows.Markup
{
    /// <summary>
    /// Lets a converter be written inline in XAML ({local:SomeConverter}); the extension provides
    /// itself, with the properties set in markup.
    /// </summary>
    public abstract class MarkupExtension<T> : System.Windows.Markup.MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
