using System;
using log4net;
using SyvoNor.NamedPipe;
using SyvoNor.Utils;
namespace WatchDog {
internal class WatchDogPipeServer : AbstractNamedPipeServer
{
/// <summary>
/// Request codes run from 33 to 41. ProcessRequest switches on them, so each must stay distinct.
/// </summary>
private const byte RestartCode = 33;private const byte ConfigPathCode = 34;private const byte ExitCode = 35;private const byte UserNameCode = 36;private const byte LogFileCode = 37;private const byte ProcessPathCode = 38;private const byte ShutdownCode = 39;private const byte StopCode = 40;private const byte VersionCode = 41;private const string PipePath = "\\\\.\\pipe\\FendaDexPipe";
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
/// <summary>
/// Every known code gets an empty reply that echoes the request's magic number and carries
/// SuccessCode, even when no handler is subscribed. An invalid frame or an unknown code throws
/// instead, so no success reply is sent for it. Text bodies are decoded as UTF-8.
/// </summary>
protected override NamedPipeFrame ProcessRequest(NamedPipeFrame request){if(!request.IsValid()){throw new ArgumentException(TextResources.GetString(1));}switch(request.Code){case RestartCode: RestartRequested?.Invoke();break;case ConfigPathCode:ConfigPathReceived?.Invoke(StringUtils.UTF8BytesToString(request.Body));break;case ExitCode:ExitRequested?.Invoke();break;case LogFileCode:LogFileReceived?.Invoke(StringUtils.UTF8BytesToString(request.Body));break;case VersionCode:VersionReceived?.Invoke(StringUtils.UTF8BytesToString(request.Body));break;case StopCode:StopRequested?.Invoke();break;case UserNameCode:UserNameReceived?.Invoke(StringUtils.UTF8BytesToString(request.Body));break;case ProcessPathCode: ProcessPathReceived?.Invoke(StringUtils.UTF8BytesToString(request.Body));break;case ShutdownCode: ShutdownRequested?.Invoke(); break;default:throw new ArgumentException(TextResources.GetString(64)+request.Code.ToString());}return NamedPipeFrame.NewEmptyFrame(request.MagicNumber,AbstractNamedPipeClient.SuccessCode);}
}
}
