using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("LogicNP.EZNamespaceExtensions.Tests")]
