using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using log4net;
using Pri.LongPath;
namespace WatchDog {
/// <summary>
/// Keeps the sync client at <see cref="ProcessPath"/> running: it is started again when it exits,
/// unless the client asked for a stop first. The other settings are what the client last handed
/// over the pipe.
/// </summary>
internal class WatchDogService {
static readonly ILog Log = LogManager.GetLogger(typeof(WatchDogService));
static readonly TimeSpan CheckInterval = TimeSpan.FromSeconds(1);
readonly object syncRoot = new object();
readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
Thread watchThread;
Process process;
volatile bool isStopRequested;
public string Version { get; set; }
public string ProcessPath { get; set; }
public string LogFilePath { get; set; }
public string ConfigPath { get; set; }
public string UserName { get; set; }
public bool IsStopRequested {
get { return isStopRequested; }
set { isStopRequested = value; }
}
public void Start() {
lock (syncRoot) {
if (watchThread != null) {
return;
}
stopEvent.Reset();
watchThread = new Thread(Watch) { IsBackground = true, Name = "WatchDogService" };
watchThread.Start();
}
}
/// <summary>Ends the watching; the sync client keeps running.</summary>
public void Stop() {
Thread thread;
lock (syncRoot) {
thread = watchThread;
watchThread = null;
stopEvent.Set();
}
thread?.Join();
}
/// <summary>Ends the sync client and starts it again.</summary>
public void Restart() {
lock (syncRoot) {
isStopRequested = false;
if (process != null) {
Kill(process);
process = null;
}
CheckProcess();
}
}
void Watch() {
do {
lock (syncRoot) {
CheckProcess();
}
} while (!stopEvent.WaitOne(CheckInterval));
}
void CheckProcess() {
string path = ProcessPath;
if (isStopRequested || string.IsNullOrEmpty(path)) {
return;
}
if (process != null) {
if (!process.HasExited) {
return;
}
Log.Info("Sync client exited with code " + process.ExitCode + ", starting it again");
process.Dispose();
process = null;
}
// A client that is already running (it hands its own path over the pipe) is watched, not started twice.
process = FindRunning(path) ?? StartProcess(path);
}
static Process FindRunning(string path) {
Process[] running = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(path));
foreach (Process other in running.Skip(1)) {
other.Dispose();
}
return running.FirstOrDefault();
}
Process StartProcess(string path) {
Log.Info("Starting sync client " + path + (Version == null ? string.Empty : " version " + Version));
try {
return Process.Start(new ProcessStartInfo(path) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(path) });
} catch (Exception e) when (e is Win32Exception || e is InvalidOperationException || e is System.IO.IOException) {
Log.Error("Could not start sync client " + path, e);
return null;
}
}
static void Kill(Process target) {
try {
if (!target.HasExited) {
target.Kill();
target.WaitForExit(5000);
}
} catch (Exception e) when (e is Win32Exception || e is InvalidOperationException) {
Log.Warn("Could not end sync client", e);
} finally {
target.Dispose();
}
}
}
}
