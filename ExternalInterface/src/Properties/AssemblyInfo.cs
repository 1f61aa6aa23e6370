using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ExternalInterface.Tests")]
