/*
 * Two icon extraction options with distinct bit values, so they can be ORed: both together make 3.
 */
namespace LogicNP.EZNamespaceExtensions
{
	public enum IconExtractFlags
	{
		OpenIcon = 0x0001,
		ForShell = 0x0002,
	}
}
