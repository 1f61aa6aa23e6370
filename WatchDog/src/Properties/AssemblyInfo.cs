using System.Runtime.CompilerServices;

// log4net reads its configuration from the program's .config file.
[assembly: log4net.Config.XmlConfigurator]
[assembly: InternalsVisibleTo("WatchDog.Tests")]
