using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tea.Tests")]
