/// <summary>
/// Defines an empty static Main entry point that does no work.
/// </summary>
internal class Module1
{
    private static void Main()
    {
    }
}
