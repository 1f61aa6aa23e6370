/*
 * Rectangle as four ints in left, top, right, bottom order.
 */
namespace LogicNP.EZNamespaceExtensions
{
	internal struct RECT
	{
		internal int left;
		internal int top;
		internal int right;
		internal int bottom;
	}
}
