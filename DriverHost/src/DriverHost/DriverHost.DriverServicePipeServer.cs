/*
 * Answers requests for the service on a named pipe. Each request must pass IsValid, and every
 * accepted request gets an empty success frame that carries the request's magic number.
 */
using log4net;
using System.Reflection;
namespace DriverHost {
using GarleRia;
using SyvoNor.NamedPipe;
using System;
internal class DriverServicePipeServer : AbstractNamedPipeServer {
	const string PipeName="\\\\.\\pipe\\DriverSvcPipe";
	const byte CheckCode=0x21;
	const byte ProbeCode=0x22;
	const byte PathCapsUpdatedCode=0x23;
	public DriverServicePipeServer() : base(EmbeddedStrings.GetString(1060)) {}
private static readonly log4net.ILog Log=log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
	protected override NamedPipeFrame ProcessRequest(NamedPipeFrame request) {
		if(!request.IsValid()) {
			throw new ArgumentException(EmbeddedStrings.GetString(984));
		}
		// Code 0x23 passes the UTF-8 body, a JSON path list, to the filter driver client before
		// replying; 0x21 and 0x22 only acknowledge, and any other code throws.
		switch(request.Code) {
		case PathCapsUpdatedCode:
			FilterDriverClient.Instance.NotifyPathCapsUpdated(SyvoNor.Utils.StringUtils.UTF8BytesToString(request.Body));
			return NamedPipeFrame.NewEmptyFrame(request.MagicNumber,AbstractNamedPipeClient.SuccessCode);
		case CheckCode:
		case ProbeCode:
			return NamedPipeFrame.NewEmptyFrame(request.MagicNumber,AbstractNamedPipeClient.SuccessCode);
		default:
			throw new ArgumentException(EmbeddedStrings.GetString(1015)+request.Code.ToString());
		}
	}
}
}
