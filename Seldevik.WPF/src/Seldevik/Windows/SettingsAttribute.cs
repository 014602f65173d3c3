using System;

namespace Seldevik.Windows
{
/// <summary>
/// An attribute to add additional metadata to a dependency property.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class SettingsAttribute : Attribute
{
    /// <summary>
    /// Defaults to false when the attribute does not set Restart.
    /// </summary>
    private bool restart;

    public bool Restart
    {
        get
        {
            return this.restart;
        }
        set
        {
            this.restart = value;
        }
    }
}
}
