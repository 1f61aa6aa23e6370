/*
 * Lists where an extension can appear. The implicit values run from MyComputer = 0 to
 * ProtocolHandler = 7.
 */
namespace LogicNP.EZNamespaceExtensions
{
	public enum NSETarget
	{
		MyComputer,
		Desktop,
		ControlPanel,
		NetworkNeighborhood,
		NetworkNeighborhoodEntireNetwork,
		RemoteComputer,
		FileSystemFolder,
		ProtocolHandler
	}
}
