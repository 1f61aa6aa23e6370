using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Renlenia.Online.Installer")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("Renlenia.Online.Installer.Tests")]
