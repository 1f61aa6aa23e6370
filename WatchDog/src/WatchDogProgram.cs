using System;using System.Threading;using Pri.LongPath;using SyvoNor.Utils;using System.Reflection;using System.Diagnostics;using log4net;
namespace WatchDog {
internal class WatchDogProgram
{
static WatchDogService service;
static volatile EventWaitHandle keepAliveEvent;
static readonly ILog Log = LogManager.GetLogger(typeof(WatchDogProgram));
private const string KeepAliveEventName = "Global\\WatchDogKeepAlivedEvent";
private const string ClientExecutableName = "SyncClient.exe";public static readonly bool DebugEnabled=false;
public WatchDogProgram(){}
/// <summary>
/// The crash handler is hooked before anything else runs. The service is started before the pipe
/// server exists, because every handler except the shutdown one uses service without a null check.
/// </summary>
static void Main(string[]args){AppDomain.CurrentDomain.UnhandledException+=new UnhandledExceptionEventHandler(OnUnhandledException);if(!IsAnotherInstanceRunning()){service=new WatchDogService();service.Start();WatchDogPipeServer server=new WatchDogPipeServer();server.RestartRequested+=new SignalHandler(OnRestartRequested);server.ConfigPathReceived+=new ConfigPathHandler(OnConfigPathReceived);server.ExitRequested+=new SignalHandler(OnExitRequested);server.UserNameReceived+=new UserNameHandler(OnUserNameReceived);server.LogFileReceived+=new LogFileHandler(OnLogFileReceived);server.ProcessPathReceived+=new ProcessPathHandler(OnProcessPathReceived);server.VersionReceived+=new Action<string>(OnVersionReceived);server.StopRequested+=new Action(OnStopRequested);server.ShutdownRequested+=new ShutdownHandler(OnShutdownRequested);server.SyncStart();}}
static void OnVersionReceived(string value) {
if (Log.IsDebugEnabled) {
Log.Debug(TextResources.GetString(168));
}
service.Version=value;
}
static void OnStopRequested() {
if (Log.IsDebugEnabled) {
Log.Debug(TextResources.GetString(225));
}
service.IsStopRequested=true;
}
static void OnShutdownRequested() {
Log.Info(TextResources.GetString(294));
service?.Stop();
Thread.Sleep(3000);
// Once no handle to the named event is left open, a new instance that creates it gets createdNew
// true.
keepAliveEvent?.Close();
bool started=ProcessUtils.StartProcessAndHandleException(new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)),TextResources.GetString(448))), false);
Log.Info(TextResources.GetString(473));
Environment.Exit(0);
}
static void OnProcessPathReceived(string value) {
if (Log.IsDebugEnabled) {
Log.Debug(TextResources.GetString(512));
}
service.ProcessPath=value;
}
static void OnLogFileReceived(string value) {
if (Log.IsDebugEnabled) {
Log.Debug(TextResources.GetString(567));
}
service.LogFilePath=value;
}
static void OnRestartRequested() {
if (Log.IsDebugEnabled) {
Log.Debug(TextResources.GetString(624));
}
service.Restart();
}
static void OnConfigPathReceived(string value) {
if (Log.IsDebugEnabled) {
Log.Debug(TextResources.GetString(701)+value);
}
service.ConfigPath=value;
}
static void OnUserNameReceived(string value) {
if (Log.IsDebugEnabled) {
Log.Debug(TextResources.GetString(748)+value);
}
service.UserName=value;
}
static void OnExitRequested() {
if (Log.IsDebugEnabled) {
Log.Debug(TextResources.GetString(809));
}
Environment.Exit(0);
}
/// <summary>
/// The named event marks a running instance, and its handle stays open for the life of the process.
/// Access denied counts as another instance. Any other failure is logged and lets this instance
/// start. An event that already existed has its handle closed before true is returned.
/// </summary>
static bool IsAnotherInstanceRunning(){bool createdNew=false;try{keepAliveEvent=new EventWaitHandle(false,EventResetMode.ManualReset,TextResources.GetString(880),out createdNew);}catch(UnauthorizedAccessException){return true;}catch(Exception ex){Log.Fatal(TextResources.GetString(941),ex);return false;}if(!createdNew){Log.Warn(TextResources.GetString(1042));keepAliveEvent.Close();return true;}return false;}
/// <summary>
/// Logs the exception and exits with code -1, whatever thread it was thrown on.
/// </summary>
static void OnUnhandledException(object sender,UnhandledExceptionEventArgs args){Exception exception=(Exception)args.ExceptionObject;Log.Fatal(TextResources.GetString(1192)+exception?.ToString());Environment.Exit(-1);}
}
}
