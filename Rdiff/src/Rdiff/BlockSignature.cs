namespace Rdiff
{
	/// <summary>
	/// Hashing of a block's weak sum into one of 65536 buckets.
	/// </summary>
	internal static class BlockSignature
	{
		/// <summary>
		/// The 16-bit tag of a weak sum: the sum of its low and high halves, as librsync's
		/// search table uses.
		/// </summary>
		public static int GetTagCode(int weakSum)
		{
			return ((weakSum & 0xffff) + ((weakSum >> 16) & 0xffff)) & 0xffff;
		}
	}
}
