using System.Windows;
using Seldevik.Windows.Interactivity;

namespace Seldevik.Babel
{
    /// <summary>
    /// The tool MainViewModel offers for the pattern view: routes the view's mouse input to its
    /// actions.
    /// </summary>
    public class PatternTool : ActionTool<FrameworkElement>
    {
    }
}
