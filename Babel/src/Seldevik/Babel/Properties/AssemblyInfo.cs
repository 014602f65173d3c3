using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Babel")]
[assembly: InternalsVisibleTo("Babel.Tests")]
