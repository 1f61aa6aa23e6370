/*
 * Column data that GetDetailsOf fills: format, width in characters, then text.
 */
namespace LogicNP.EZNamespaceExtensions
{
	internal struct SHELLDETAILS
	{
		internal ShellColumnFormat fmt;
		internal int cxChar;
		internal STRRET str;
	}
}
