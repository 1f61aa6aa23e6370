/*
 * Width and height pair as two ints in cx-then-cy order.
 */
namespace LogicNP.EZNamespaceExtensions
{
	internal struct SIZE
	{
		internal int cx;
		internal int cy;
	}
}
