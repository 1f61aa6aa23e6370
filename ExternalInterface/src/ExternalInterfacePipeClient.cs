/*
 * Singleton named-pipe client that asks a service, through the base class, to handle request code
 * 37 carrying the shell extension name as UTF-8, and turns the outcome into a bool instead of an
 * exception.
 */
using SyvoNor.Utils;
using log4net;
using SyvoNor.NamedPipe;
namespace ExternalInterface
{
  class ExternalInterfacePipeClient : AbstractNamedPipeClient
  {
    private static readonly ILog Log;
    private const string ExternalInterfacePipeName = "\\\\.\\pipe\\NSExternalInterfacePipe";
    private const byte AddExplorerExtRequest = 37;
    private static readonly ExternalInterfacePipeClient instance = new ExternalInterfacePipeClient(); 
    static ExternalInterfacePipeClient()
    {
      Log = LogManager.GetLogger(typeof(ExternalInterfacePipeClient));
    }
    /// <summary>
    /// Private, so callers go through Instance; the base class is given the pipe to connect on.
    /// </summary>
    private ExternalInterfacePipeClient() : base(NSPostPipes.EXTERNAL_INTERFACE_UPDATER_PIPE)
    {
    }

    public static ExternalInterfacePipeClient Instance
    {
      get
      {
        return instance;
      }
    }

    public bool TrySendCheckRequest()
    {
      try
      {
        // Any exception, not only a missing agent, yields false.
        SendRequestCheckResponse(AddExplorerExtRequest, StringUtils.StringToUTF8Bytes(NSShellRegHelper.SHELL_EXT));
        // Reached only when the base call returns without throwing.
        return true;
      }
      catch (System.Exception ex)
      {
        Log.Info("AddExplorerExtPipe error: agent service is not running", ex);
        return false;
      }
    }
  }
}
