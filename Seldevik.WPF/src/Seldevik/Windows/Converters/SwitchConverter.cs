using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Seldevik.Windows.Converters
{
    /// <inheritdoc cref="Switch"/>
    [ContentProperty(nameof(Cases))]
    public class SwitchConverter : IValueConverter
    {
        /// <inheritdoc />
        /// <summary>
        ///     Initializes a new instance of the <see cref="T:Seldevik.Windows.Converters.SwitchConverter" /> object.
        /// </summary>
        public SwitchConverter() : this(new SwitchCaseCollection()) { }

        /// <summary>
        ///     Initializes a new instance of the<see cref="T:Seldevik.Windows.Converters.SwitchConverter" /> object.
        /// </summary>
        /// <param name="cases">List of <see cref="T:Seldevik.Windows.Converters.SwitchCase" /> objects.</param>
        internal SwitchConverter(SwitchCaseCollection cases)
        {
            Cases = cases;
            // The comparison applies only when both the bound value and a case's When are strings.
            StringComparison = StringComparison.OrdinalIgnoreCase;
        }

        /// <summary>
        ///     Specifies the list of <see cref="T:Seldevik.Windows.Converters.SwitchCase" /> objects for the converter.
        /// </summary>
        public SwitchCaseCollection Cases { get; private set; }

        /// <summary>
        ///     Gets or sets a value that indicates the type of string comparison to use when
        ///     result of the binding compares <c>when</c> <see cref="P:Seldevik.Windows.Converters.SwitchCase.When" />
        ///     properties of <see cref="F:Seldevik.Windows.Converters.SwitchConverter.Cases" />.
        /// </summary>
        /// <value>String comparison. Default value is <see cref="F:System.StringComparison.OrdinalIgnoreCase" />.</value>
        public StringComparison StringComparison { get; set; }

        /// <summary>
        ///     Specifies the result value if none of <see cref="P:Seldevik.Windows.Converters.SwitchCase.When" />
        ///     properties value of <see cref="F:Seldevik.Windows.Converters.SwitchConverter.Cases" /> matches with binding
        ///     value.
        /// </summary>
        /// <value>Object for the converter default case.</value>
        public object Else { get; set; }

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value matches only a case whose When is null, and the first such case wins.
            // With none, Else is returned.
            if (value is null)
            {
                var nullCase = Cases.FirstOrDefault(c => c.When is null);
                return nullCase is null ? Else : nullCase.Then;
            }

            // Cases are tried in order and the first match wins. Cases with a null When can never
            // match a non-null value.
            foreach (var switchCase in Cases.Where(c => c.When is { }))
            {
                // A string pair that fails the configured comparison still falls through to the
                // typed match below, which for two strings is an ordinal, case-sensitive Equals.
                if (value is string strVal)
                    if (switchCase.When is string strWhen)
                        if (string.Equals(strVal, strWhen, StringComparison))
                            return switchCase.Then;

                // A copy is taken because TryMatch may replace it with a converted value, and the
                // case's own When must stay unchanged.
                var when = switchCase.When;
                if (TryMatch(culture, value, ref when) == false)
                    continue;

                // For example, an int 5 matches a When of "5" written in XAML, because "5" was
                // first changed to an int.
                if (value.Equals(when))
                    return switchCase.Then;
            }

            return Else;
        }

        /// <inheritdoc />
        /// <exception cref="T:System.NotSupportedException">This method is not supported.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();

        /// <summary>
        ///     Tries to match parameter with source value.
        /// </summary>
        /// <param name="culture">UI culture.</param>
        /// <param name="sourceValue">Source value of the match operation.</param>
        /// <param name="parameter">The value that will be converted to source type.</param>
        /// <returns>
        ///     <c>true</c> if parameter value can be converted to source value; otherwise <c>false</c>.
        /// </returns>
        private static bool TryMatch(CultureInfo culture, object sourceValue, ref object parameter)
        {
            var sourceType = sourceValue.GetType();
            var parameterType = parameter.GetType();

            if (sourceType == parameterType)
                return true;

            if (sourceType.IsEnum)
            {
                // Names are parsed ignoring case, so "red" matches a member Red. A name that is
                // not a member throws out of Convert and is not skipped.
                parameter = Enum.Parse(sourceType, parameter.ToString(), true);
                return true;
            }

            var sourceConvertible = sourceValue as IConvertible;
            var parameterConvertible = parameter as IConvertible;

            // Both sides must be IConvertible. ChangeType then uses the binding culture, and text
            // that cannot be parsed, such as "abc" for an int, throws out of Convert.
            if (sourceConvertible is null || parameterConvertible is null)
                return false;

            // sometimes, the types do not match, but a parameter is still convertible
            parameter = System.Convert.ChangeType(parameter, sourceType, culture);
            return true;
        }
    }

    /// <summary>
    ///     Represents the collection of <see cref="T:Seldevik.Windows.Converters.SwitchCase" /> used
    ///     by <see cref="T:Seldevik.Windows.Converters.SwitchConverter" />.
    /// </summary>
    public sealed class SwitchCaseCollection : Collection<SwitchCase>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="T:Seldevik.Windows.Converters.SwitchCaseCollection" /> object.
        /// </summary>
        internal SwitchCaseCollection() { }

        /// <summary>
        ///     Adds a new instance of the <see cref="T:Seldevik.Windows.Converters.SwitchCase" /> object to
        ///     <see cref="T:Seldevik.Windows.Converters.SwitchCaseCollection" />.
        /// </summary>
        /// <param name="when">Source value that SwitchConverter use for comparison in its own case statement.</param>
        /// <param name="then">Returns this value when any of <c>when</c> is equal to the source value.</param>
        public void Add(object when, object then) => Add(new SwitchCase { When = when, Then = then });
    }

    /// <summary>
    ///     Represents a single "case" (or clause) of a <see cref="P:Seldevik.Windows.Converters.SwitchConverter.Cases" />.
    /// </summary>
    [ContentProperty(nameof(Then))]
    public sealed class SwitchCase : DependencyObject
    {
        /// <summary>
        ///     The identifier for the <see cref="P:Seldevik.Windows.Converters.SwitchCase.When" /> property.
        /// </summary>
        public static readonly DependencyProperty WhenProperty = DependencyProperty
            .Register(nameof(When), typeof(object), typeof(SwitchCase), new PropertyMetadata(null));

        /// <summary>
        ///     The identifier for the <see cref="P:Seldevik.Windows.Converters.SwitchCase.Then" /> property.
        /// </summary>
        public static readonly DependencyProperty ThenProperty = DependencyProperty.Register(nameof(Then),
            typeof(object), typeof(SwitchCase), new PropertyMetadata(null));

        /// <inheritdoc />
        public SwitchCase() { }

        /// <summary>
        ///     Gets or sets the value related to this particular case.
        /// </summary>
        /// <value>Source value that SwitchConverter use for comparison in its own case statement.</value>
        public object When
        {
            get => GetValue(WhenProperty);
            set => SetValue(WhenProperty, value);
        }

        /// <summary>
        ///     Gets or sets the value that should be returned when then condition is matched.
        /// </summary>
        /// <value>Object value to returns.</value>
        public object Then
        {
            get => GetValue(ThenProperty);
            set => SetValue(ThenProperty, value);
        }
    }
}
