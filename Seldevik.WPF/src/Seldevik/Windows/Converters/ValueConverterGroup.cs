using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace Seldevik.Windows.Converters
{
    /// <inheritdoc />
    /// <summary>
    ///     Represents a converter that converts a value by running it through a daisy-chain of child converters,
    ///     starting with first converter from <see cref="P:Seldevik.Windows.Converters.ValueConverterGroup.Converters" />.
    /// </summary>
    /// <remarks>Practical for formatting money strings: wrap a CurrencyConverter and a UpperCaseConverter together.</remarks>
    [ContentProperty(nameof(Converters))]
    public class ValueConverterGroup : IValueConverter
    {
        private readonly ObservableCollection<IValueConverter> _converters = new();
        /// <summary>
        /// Keyed by converter instance and filled only by the collection-change handler. Every
        /// converter in the chain needs exactly one ValueConversionAttribute.
        /// </summary>
        private readonly Dictionary<IValueConverter, ValueConversionAttribute> _valueConversionAttributes = new();

        /// <inheritdoc />
        public ValueConverterGroup()
        {
            // Subscribing before any items arrive makes converters added as XAML content get
            // validated and registered too.
            _converters.CollectionChanged += OnConvertersCollectionChanged;
        }

        /// <inheritdoc />
        public ObservableCollection<IValueConverter> Converters => _converters;

        /// <inheritdoc />
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = value;
            // Each converter gets the next converter's declared SourceType as its target type, and
            // the last one gets the binding's own type.
            for (var i = 0; i < Converters.Count; i++)
            {
                var converter = Converters[i];
                var localTargetType = GetTargetType(i, targetType, true);
                var tmpVal = converter.Convert(result, localTargetType, parameter, culture);
                result = tmpVal;

                // Only DoNothing stops the chain. UnsetValue or null is passed on to the next
                // converter.
                if (result == Binding.DoNothing)
                    break;
            }

            return result;
        }

        /// <inheritdoc />
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = value;
            // Runs last to first. Each step gets the TargetType declared by the converter before
            // it, and the first gets the binding's type.
            for (var i = Converters.Count - 1; i > -1; i--)
            {
                var converter = Converters[i];
                var localTargetType = GetTargetType(i, targetType, false);
                var tmpVal = converter.ConvertBack(result, localTargetType, parameter, culture);
                result = tmpVal;

                if (result == Binding.DoNothing)
                    break;
            }

            return result;
        }

        /// <summary>
        ///     Helper to compute the target type of a given converter.
        /// </summary>
        /// <param name="converterIndex">Index of this <see cref="T:System.Windows.Data.IValueConverter" /> in the chain.</param>
        /// <param name="finalTargetType">Destination type upon conversion completion.</param>
        /// <param name="convert">A boolean indicating this conversion is a <see cref="M:IValueConverter.Convert" /> (as opposed to a <see cref="M:IValueConverter.ConvertBack" />).</param>
        /// <returns>
        ///     This method returns the <see cref="T:System.Type" /> a given <see cref="T:System.Windows.Data.IValueConverter" />
        ///     should expect.
        /// </returns>
        protected virtual Type GetTargetType(int converterIndex, Type finalTargetType, bool convert)
        {
            // For chain A, B, C: Convert at A asks for B's SourceType and at C uses
            // finalTargetType. ConvertBack at C asks for B's TargetType and at A uses
            // finalTargetType.
            IValueConverter converter = null;
            switch (convert)
            {
                case true when converterIndex + 1 < _converters.Count:
                    converter = _converters[converterIndex + 1];
                    if (converter is null)
                        throw new InvalidOperationException(
                            $"IValueConverter cannot be null @ index {converterIndex + 1}");
                    break;
                case false when converterIndex > 0:
                    converter = _converters[converterIndex - 1];
                    if (converter is null)
                        throw new InvalidOperationException(
                            $"IValueConverter cannot be null @ index {converterIndex - 1}");
                    break;
            }

            if (converter != null)
            {
                var attribute = _valueConversionAttributes[converter];
                return convert ? attribute.SourceType : attribute.TargetType;
            }

            return finalTargetType;
        }

        /// <summary>
        ///     Handler when the collection has changed, to make sure all the converters are valid and update their types.
        /// </summary> 
        [SuppressMessage("Globalization", "CA1307:Specify StringComparison for clarity")]
        private void OnConvertersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            System.Collections.IList added = null;
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    added = e.NewItems;
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (IValueConverter removed in e.OldItems)
                        _valueConversionAttributes.Remove(removed);
                    break;
                // A Clear leaves the collection empty, so every entry is dropped and nothing is
                // registered again.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    _valueConversionAttributes.Clear();
                    added = _converters;
                    break;
            }

            if (added is null || added.Count < 1) return;
            foreach (IValueConverter converter in added)
            {
                // Inherited attributes are ignored, so each converter class must declare the
                // attribute itself.
                var attributes = converter.GetType().GetCustomAttributes(typeof(ValueConversionAttribute), false);

                // The item is already in the collection when this runs, so the exception surfaces
                // from the Add that inserted it.
                if (attributes.Length != 1)
                    throw new InvalidOperationException(
                        $"{converter.GetType().FullName} must specify one (and only one) ValueConversionAttribute");

                // Dictionary.Add throws on a duplicate key, so one converter instance cannot
                // appear twice in the chain.
                _valueConversionAttributes.Add(converter,
                    attributes[0] as ValueConversionAttribute);
            }
        }
    }
}
