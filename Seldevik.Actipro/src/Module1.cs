/*
 * Generates the ResX string templates once at startup, then exits.
 */
using Seldevik.Actipro;
using System.Resources;

internal class Module1
{
    static void Main()
    {
        CustomStringResXGenerator.CreateResXFiles();
    }
}
