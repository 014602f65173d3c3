/// <summary>
/// Declares an empty internal class that holds no members or state.
/// </summary>
internal class Module1
{
}
