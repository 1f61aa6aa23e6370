namespace WatchDog {
/// <summary>A request without data from the sync client (restart, exit).</summary>
internal delegate void SignalHandler();
/// <summary>The sync client asks the watchdog to shut down.</summary>
internal delegate void ShutdownHandler();
internal delegate void ConfigPathHandler(string configPath);
internal delegate void UserNameHandler(string userName);
internal delegate void LogFileHandler(string logFilePath);
internal delegate void ProcessPathHandler(string processPath);
}
