/*
 * Holds one stroke-font character: its code, text, path string, memo, font name, error string and
 * orientation, each as a get/set property over a private field.
 */
namespace Seldevik.Plotting.StrokeFonts;

public class StrokeChar
{
    private int _utf32;
    private string text;
    private string geometry;
    private string memo;
    private string fontName;
    private string _error;
    private bool isVertical;


    public int Utf32
    {
        get => _utf32;
        set => _utf32 = value;
    }

    public string Text
    {
        get => text;
        set => text = value;
    }

    /// <summary>
    /// StrokeCharGeo hides this with its own Geometry, so code typed as StrokeChar reads this
    /// field, which that subclass's setter leaves unset.
    /// </summary>
    public string Geometry
    {
        get => geometry;
        set => geometry = value;
    }

    public string Memo
    {
        get => memo;
        set => memo = value;
    }

    public string FontName
    {
        get => fontName;
        set => fontName = value;
    }

    public string error
    {
        get => _error;
        set => _error = value;
    }

    public bool IsVertical
    {
        get => isVertical;
        set => isVertical = value;
    }
}
