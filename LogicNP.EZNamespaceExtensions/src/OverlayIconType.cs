/*
 * Overlay kinds. Custom has two aliases, and Shortcut is one less than Shared.
 */
namespace LogicNP.EZNamespaceExtensions
{
	public enum OverlayIconType
	{
		None = 0,
		Custom = 1,
		Individual = Custom,
		File = Custom,
		Shared = 0x0FFFFFFF,
		Shortcut = 0x0FFFFFFE,
		SlowFile = -3,
	}
}
