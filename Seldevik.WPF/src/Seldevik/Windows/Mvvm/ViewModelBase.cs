using Seldevik.ComponentModel;

namespace Seldevik.Windows.Mvvm
{
    /// <summary>
    /// Base of the view models: change notification comes from ObservableObject.
    /// </summary>
    public abstract class ViewModelBase : ObservableObject
    {
    }
}
