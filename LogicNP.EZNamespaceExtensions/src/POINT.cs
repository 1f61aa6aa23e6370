/*
 * Point with two ints in x-then-y order.
 */
namespace LogicNP.EZNamespaceExtensions
{
	internal struct POINT
	{
		internal int x;
		internal int y;
	}
}
