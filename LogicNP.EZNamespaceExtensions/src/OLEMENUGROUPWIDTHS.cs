/*
 * Six consecutive ints laid out sequentially, so native code reads them as one array of widths.
 */
namespace LogicNP.EZNamespaceExtensions
{
	internal struct OLEMENUGROUPWIDTHS
	{
		internal int m1;
		internal int m2;
		internal int m3;
		internal int m4;
		internal int m5;
		internal int m6;
	}
}
