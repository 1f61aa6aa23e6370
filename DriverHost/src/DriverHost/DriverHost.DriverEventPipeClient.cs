/*
 * Sends file events from the driver to a named-pipe listener and starts a companion executable,
 * all through one shared instance created in the static constructor. The two notify methods encode
 * the path as UTF-8 and send it as a frame body, tagged with command byte 0x20 or 0x21, without
 * waiting for a reply. Any send error is logged at Info and swallowed, so the driver-notification
 * handlers that call them never see an exception.
 */
using log4net;
namespace DriverHost {
using SyvoNor.NamedPipe;
using SyvoNor.Utils;
using System;
using System.IO;
using System.Reflection;
internal sealed class DriverEventPipeClient : AbstractNamedPipeClient {
	static readonly log4net.ILog Log;
	const string ClientExecutableName="RenleniaClient.exe";
	const string PipeName="\\\\.\\pipe\\DriverEventPipe";
	public const byte readonlyCommand=0x20;
	public const byte cannotDeleteCommand=0x21;
	static readonly DriverEventPipeClient instance;
	static DriverEventPipeClient() {
		Log=log4net.LogManager.GetLogger(typeof(DriverEventPipeClient));
		instance = new DriverEventPipeClient();
	}
	DriverEventPipeClient() : base(EmbeddedStrings.GetString(633)) {}
	public static DriverEventPipeClient Instance {
		get {
			return instance;
		}
	}
	public void NotifyFileReadonly(string path) {
		Log.Debug(EmbeddedStrings.GetString(1)+path+EmbeddedStrings.GetString(66));
		try {
			SendRequestNoResponse(readonlyCommand,StringUtils.StringToUTF8Bytes(path));
		} catch(Exception e) {
			Log.Info(EmbeddedStrings.GetString(91)+path,e);
		}
	}
	public void NotifyFileCannotBeDeleted(string path) {
		Log.Debug(EmbeddedStrings.GetString(1)+path+EmbeddedStrings.GetString(247));
		try {
			SendRequestNoResponse(cannotDeleteCommand,StringUtils.StringToUTF8Bytes(path));
		} catch(Exception e) {
			Log.Info(EmbeddedStrings.GetString(284)+path,e);
		}
	}
	public void LaunchClientExecutable(string path) {
		Log.Debug(EmbeddedStrings.GetString(407)+path+EmbeddedStrings.GetString(468));
		// The executable is looked up next to the entry assembly; if that directory cannot be
		// determined, the method returns without logging or starting anything.
		string directory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
		if(string.IsNullOrEmpty(directory)) {
			return;
		}
		string executablePath = Path.Combine(directory,EmbeddedStrings.GetString(535));
		try {
			ProcessUtils.StartProcessAsCurrentUserAndWait(executablePath,null,null,true);
		} catch(Exception e) {
			// Launch failures are logged as warnings and not rethrown.
			Log.Warn(EmbeddedStrings.GetString(572),e);
		}
	}
}
}
