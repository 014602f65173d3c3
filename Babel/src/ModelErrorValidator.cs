/*
 * Keeps the latest validation result of a model as one message per property and exposes it through
 * INotifyDataErrorInfo. Validate takes a snapshot of the current errors, reruns the
 * FluentValidation rules into the same dictionary, then compares the old and new errors in both
 * directions. That comparison raises ErrorsChanged for each property whose message appeared,
 * changed or vanished. GetErrors and HasErrors read the same dictionary, so they reflect whichever
 * Validate call ran last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

using FluentValidation;

internal class ModelErrorValidator<U> : AbstractValidator<U>, Seldevik.Babel.Validation.IValidator<U>, INotifyDataErrorInfo
{
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    public bool HasErrors => this.errors.Count > 0;

    /// <summary>
    /// Maps a property name to its first failure message. It is cleared and refilled by each
    /// validation.
    /// </summary>
    private readonly Dictionary<string, string> errors = new Dictionary<string, string>();

    public IList<string> GetAllErrors()
    {
        return this.errors.Select(x => x.Value).ToList();
    }

    public IEnumerable GetErrors(string propertyName)
    {
        if (string.IsNullOrEmpty(propertyName))
        {
            return this.GetAllErrors();
        }

        // An unknown property name on U throws an ArgumentException instead of returning an empty
        // list.
        ModelErrorValidator<U>.EnsurePropertyExists(propertyName); // Throws exception if property doesn't exist

        return this.GetPropertyErrors(propertyName);
    }

    /// <summary>
    /// Returns a list with zero or one message, because only one message is stored per property.
    /// </summary>
    private IEnumerable GetPropertyErrors(string propertyName)
    {
        var result = new List<string>();

        if (this.errors.ContainsKey(propertyName))
        {
            result.Add(this.errors[propertyName]);
        }

        return result;
    }

    private static void EnsurePropertyExists(string propertyName)
    {
        if (typeof(U).GetRuntimeProperty(propertyName) == null)
        {
            throw new ArgumentException(string.Format(StringResolver.GetString(16366), (object)propertyName, (object)typeof(U)), propertyName);
        }
    }

    IDictionary<string, string> Seldevik.Babel.Validation.IValidator<U>.Validate(U model)
    {
        // The copy is needed because ValidateModel clears and refills this same dictionary
        // instance.
        var previousErrors = new Dictionary<string, string>(this.errors);
        this.ValidateModel(model);
        // The first pass catches properties that are new or changed, and the second catches
        // properties that were removed or changed. A changed message, such as "Name" going from
        // one text to another, is therefore raised twice.
        this.NotifyChangedErrors(previousErrors, this.errors);
        this.NotifyChangedErrors(this.errors, previousErrors);

        // This is the live dictionary, not a copy, so the next validation changes what the caller
        // holds.
        return this.errors;
    }

    private void NotifyChangedErrors(Dictionary<string, string> source, Dictionary<string, string> target)
    {
        foreach (var kvp in source)
        {
            var propertyName = kvp.Key;
            var message = kvp.Value;

            if (!target.ContainsKey(propertyName) || !target[propertyName].Equals(message))
            {
                this.RaiseErrorsChanged(propertyName);
            }
        }
    }

    private void RaiseErrorsChanged(string propertyName)
    {
        this.OnErrorsChanged(new DataErrorsChangedEventArgs(propertyName));
    }

    private void OnErrorsChanged(DataErrorsChangedEventArgs args)
    {
        if (this.ErrorsChanged != null)
        {
            this.ErrorsChanged(this, args);
        }
    }

    private void ValidateModel(U model)
    {
        var currentErrors = this.errors;
        currentErrors.Clear();
        var result = this.Validate(model);
        if (!result.IsValid)
        {
            foreach (var failure in result.Errors)
            {
                // FluentValidation can report several failures for one property. Only the first
                // one is kept.
                if (!this.errors.ContainsKey(failure.PropertyName))
                {
                    this.errors.Add(failure.PropertyName, failure.ErrorMessage);
                }
            }
        }
    }
}
