/*
 * Item size record for owner-drawn items. The receiver writes itemWidth and itemHeight back.
 */
namespace LogicNP.EZNamespaceExtensions
{
	internal struct MEASUREITEMSTRUCT
	{
		internal int CtlType;
		internal int CtlID;
		internal int itemID;
		internal int itemWidth;
		internal int itemHeight;
		internal int itemData;
	}
}
