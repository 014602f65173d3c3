/*
 * Maps an integer pen number to a WPF brush for one-way bindings. The class doubles as a XAML
 * markup extension that hands out one shared converter instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Markup;

namespace Seldevik.Plotting
{
				internal class PenColorConverter : MarkupExtension, System.Windows.Data.IValueConverter
				{
								public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
								{
												// Unboxing requires a boxed int: any other type
												// throws InvalidCastException, and null throws
												// NullReferenceException.
												int num = (int)value;

												// Pens 4 through 9 get distinct colours. Pens 10 and
												// 11 and every other number, including values below
												// 4, fall back to Black.
												switch (num)
												{
																case 4:
																				return Brushes.Blue;
																case 5:
																				return Brushes.Red;
																case 6:
																				return Brushes.Purple;
																case 7:
																				return Brushes.Green;
																case 8:
																				return Brushes.SkyBlue;
																case 9:
																				return Brushes.Yellow;
																case 10:
																				return Brushes.Black;
																case 11:
																				return Brushes.Black;
																default:
																				return Brushes.Black;
												}
								}
								/// <summary>
								/// Only source-to-target conversion is supported, so two-way
								/// bindings through this converter fail on write-back.
								/// </summary>
								public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
								{
												throw new System.NotSupportedException();
								}
								/// <summary>
								/// Reuses the static instance after the first call, so every XAML
								/// use shares one converter object.
								/// </summary>
								public override object ProvideValue(System.IServiceProvider serviceProvider)
								{
												PenColorConverter converter = m_Converter;
												if (((converter != null) ? 1 : 0) == 0)
												{
																converter = new PenColorConverter();
																m_Converter = converter;
												}
												return converter;
								}
								private static PenColorConverter m_Converter;
				}
}
