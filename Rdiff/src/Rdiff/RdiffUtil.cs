namespace Rdiff
{
	/// <summary>
	/// Magic number and command codes of librsync's delta format.
	/// </summary>
	public static class RdiffUtil
	{
		public const int RDIFF_DELTA_MAGIC = 0x72730236;

		public const byte RS_OP_END = 0x00;
		public const byte RS_OP_LITERAL_N1 = 0x41;
		public const byte RS_OP_LITERAL_N8 = 0x44;
		public const byte RS_OP_COPY_N1_N1 = 0x45;
		public const byte RS_OP_COPY_N8_N8 = 0x54;
	}
}
