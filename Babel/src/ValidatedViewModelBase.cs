/*
 * Base for view models that rerun validation whenever a property really changes value, and that
 * let subclasses raise ErrorsChanged.
 */
using System;
using System.ComponentModel;

internal abstract class ValidatedViewModelBase : Seldevik.Windows.Mvvm.ViewModelBase
{
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    /// <summary>
    /// Subclasses recheck their rules here. SetField calls this after every real value change.
    /// </summary>
    public abstract void RefreshValidation();

    protected virtual bool SetField<T>(ref T field, T value, [global::System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
    {
        // Uses default equality, so setting an unchanged value returns false and skips both
        // notification and validation.
        var changed = !global::System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value);
        if (changed)
        {
            field = value;
            // Property change is announced before validation runs.
            RaisePropertyChanged(propertyName);
            this.RefreshValidation();
        }

        return changed;
    }

    protected virtual void OnErrorsChanged(DataErrorsChangedEventArgs args)
    {
        if (this.ErrorsChanged != null)
        {
            this.ErrorsChanged(this, args);
        }
    }
}
