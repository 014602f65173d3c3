using System;
using System.Reflection;
using System.Windows;

/// <summary>A DependencyProperty module that contains functional extensions.</summary>
internal static class DependencyPropertyExtensions
{
  /// <summary>
  /// Returns a DependencyProperty instance which has been defined in the original source type according to
  /// dependency property naming convention.
  /// </summary>
  /// <param name="originType">Type of the DependencyProperty instance.</param>
  /// <param name="propertyName">Name of the original DependencyProperty instance.</param>
  public static DependencyProperty RetrieveDependencyProperty(Type originType, string propertyName)
  {
    DependencyProperty dependencyProperty = (DependencyProperty) null;
    if (originType != (Type) null)
    {
      // Looks for a public static field "<name>Property", e.g. "Width" gives WidthProperty.
      // FlattenHierarchy includes base class fields.
      FieldInfo field = originType.GetField(propertyName + "Property",
        BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
      if (field != (FieldInfo) null)
        dependencyProperty = field.GetValue((object) null) as DependencyProperty;
    }

    // Null when the type is null, the field is missing or the field is not a DependencyProperty.
    return dependencyProperty;
  }

  /// <summary>
  /// Returns a DependencyProperty instance which has been defined in the original source type according to
  /// dependency property naming convention.
  /// </summary>
  /// <param name="obj">A DependencyObject instance.</param>
  /// <param name="propertyName">Name of the original DependencyProperty instance.</param>
  public static DependencyProperty RetrieveDependencyProperty(this DependencyObject obj, string propertyName)
  {
    DependencyProperty dependencyProperty = (DependencyProperty) null;
    if (obj != null)
      dependencyProperty = DependencyPropertyExtensions.RetrieveDependencyProperty(obj.GetType(), propertyName);
    return dependencyProperty;
  }

  /// <summary>
  /// Sets a value for a <paramref name="source" /> type dependency object's <paramref name="property" /> without overwriting the original value.
  /// </summary>
  public static bool SetCleanValue<T>(this DependencyObject source, DependencyProperty property, T value)
  {
    // Used only in the exception message.
    string name = "type";
    // Checked against T at compile time, not against the runtime type of value.
    if (!property.PropertyType.IsAssignableFrom(typeof (T)))
      throw new ArgumentException("'value' is not an acceptable " + name + " for dependency property.");
    bool flag;
    // Writes only when the value comes from a default, from inheritance or from a default or
    // implicit style. Afterwards the value is Local, so a second call returns false.
    switch (DependencyPropertyHelper.GetValueSource(source, property).BaseValueSource)
    {
      case BaseValueSource.Default:
      case BaseValueSource.Inherited:
      case BaseValueSource.DefaultStyle:
      case BaseValueSource.DefaultStyleTrigger:
      case BaseValueSource.ImplicitStyleReference:
        source.SetValue(property, (object) value);
        flag = true;
        break;
      // Local values, explicit styles, triggers and templates are left unchanged.
      default:
        flag = false;
        break;
    }

    return flag;
  }
}
