/*
 * Declares PenType: values 0 to 7 in order, then YellowGreen as 30 and Lime as 25.
 */
namespace Seldevik.Plotting
{
    public enum PenType
    {
        DarkGray = 0,
        Purple = 1,
        Blue = 2,
        Red = 3,
        Green = 4,
        LightBlue = 5,
        Yellow = 6,
        Orange = 7,
        YellowGreen = 30,
        Lime = 25,
    }
}
