/*
 * Adds a WPF Geometry parsed from the path string whenever that string changes.
 */
using System.Windows.Media;

namespace Seldevik.Plotting.StrokeFonts;

public class StrokeCharGeo : StrokeChar
{
    private Geometry geo;
    private string geometry;

    public new string Geometry
    {
        get => geometry;
        set
        {
            // An unchanged string, including null at first, skips parsing.
            if (geometry != value)
            {
                geometry = value;
                Geo = System.Windows.Media.Geometry.Parse(value);
            }
        }
    }

    public Geometry Geo
    {
        get => geo;
        set => geo = value;
    }
}
