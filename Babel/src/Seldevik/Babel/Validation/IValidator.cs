using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Seldevik.Babel.Validation
{
    /// <summary>
    /// A validator that keeps the errors of its last run, one message per property, and tells
    /// when they change.
    /// </summary>
    public interface IValidator<T>
    {
        event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        bool HasErrors { get; }

        IEnumerable GetErrors(string propertyName);

        IList<string> GetAllErrors();

        IDictionary<string, string> Validate(T model);
    }
}
