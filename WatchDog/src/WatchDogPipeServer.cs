using System;
using log4net;
using SyvoNor.NamedPipe;
using SyvoNor.Utils;
namespace WatchDog {
internal class WatchDogPipeServer : AbstractNamedPipeServer
{
private const byte RestartCode = (byte)33;private const byte ConfigPathCode = (byte)34;private const byte ExitCode = (byte)35;private const byte UserNameCode = (byte)36;private const byte LogFileCode = (byte)37;private const byte ProcessPathCode = (byte)38;private const byte ShutdownCode = (byte)39;private const byte StopCode = (byte)40;private const byte VersionCode = (byte)41;private const string PipePath = "\\\\.\\pipe\\FendaDexPipe";
private static readonly ILog Log = LogManager.GetLogger(typeof(WatchDogPipeServer));
public WatchDogPipeServer(
) : base(TextResources.GetString(109) ) {
}
internal event SignalHandler RestartRequested;
internal event ConfigPathHandler ConfigPathReceived;
internal event UserNameHandler UserNameReceived;
internal event SignalHandler ExitRequested;
internal event LogFileHandler LogFileReceived;
internal event ProcessPathHandler ProcessPathReceived;
internal event Action<string> VersionReceived;
internal event Action StopRequested;
internal event ShutdownHandler ShutdownRequested;
protected override NamedPipeFrame ProcessRequest(NamedPipeFrame request){if(!request.IsValid()){throw new ArgumentException(TextResources.GetString(1));}byte code=request.Code;switch(code){case(byte)33: RestartRequested?.Invoke();break;case(byte)34:ConfigPathReceived?.Invoke(StringUtils.UTF8BytesToString(request.Body));break;case(byte)35:ExitRequested?.Invoke();break;case(byte)37:LogFileReceived?.Invoke(StringUtils.UTF8BytesToString(request.Body));break;case(byte)41:VersionReceived?.Invoke(StringUtils.UTF8BytesToString(request.Body));break;case(byte)40:StopRequested?.Invoke();break;case(byte)36:UserNameReceived?.Invoke(StringUtils.UTF8BytesToString(request.Body));break;case(byte)38: ProcessPathReceived?.Invoke(StringUtils.UTF8BytesToString(request.Body));break;case(byte)39: ShutdownRequested?.Invoke(); break;default:throw new ArgumentException(TextResources.GetString(64)+request.Code.ToString());}return NamedPipeFrame.NewEmptyFrame(request.MagicNumber,(byte)225);}
}
}
