using System;

namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// The form of display name the shell asks for (the SHGDN_* values). The SHGDN_ names stand
	/// for the same bits.
	/// </summary>
	[Flags]
	public enum DisplayNameFlags
	{
		Normal = 0x0000,
		InFolder = 0x0001,
		ForEditing = 0x1000,
		ForAddressBar = 0x4000,
		ForParsing = 0x8000,
		SHGDN_INFOLDER = InFolder,
		SHGDN_FORADDRESSBAR = ForAddressBar,
		SHGDN_FORPARSING = ForParsing,
	}
}
