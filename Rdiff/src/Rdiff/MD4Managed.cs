namespace Rdiff
{
	/// <summary>
	/// MD4 (RFC 1320), the strong sum of librsync's signatures; the framework has none.
	/// </summary>
	public sealed class MD4Managed : MDHashAlgorithm
	{
		/// <summary>
		/// Message word order for rounds 2 and 3 as RFC 1320 gives it. Round 1 reads x in order
		/// 0..15.
		/// </summary>
		private static readonly int[] Round2Order = { 0, 4, 8, 12, 1, 5, 9, 13, 2, 6, 10, 14, 3, 7, 11, 15 };
		private static readonly int[] Round3Order = { 0, 8, 4, 12, 2, 10, 6, 14, 1, 9, 5, 13, 3, 11, 7, 15 };
		private static readonly int[] Round1Shift = { 3, 7, 11, 19 };
		private static readonly int[] Round2Shift = { 3, 5, 9, 13 };
		private static readonly int[] Round3Shift = { 3, 9, 11, 15 };

		internal override void ProcessBlock(uint[] x, uint[] state)
		{
			// Works on a copy so that state changes only through the final additions.
			uint[] r = { state[0], state[1], state[2], state[3] };

			// Each step updates a, d, c, b in turn: register (4 - i % 4) % 4.
			for (int i = 0; i < 16; i++)
			{
				int a = (4 - i % 4) % 4;
				uint b = r[(a + 1) % 4], c = r[(a + 2) % 4], d = r[(a + 3) % 4];
				r[a] = RotateLeft(r[a] + ((b & c) | (~b & d)) + x[i], Round1Shift[i % 4]);
			}
			for (int i = 0; i < 16; i++)
			{
				int a = (4 - i % 4) % 4;
				uint b = r[(a + 1) % 4], c = r[(a + 2) % 4], d = r[(a + 3) % 4];
				// Round 2 uses the majority function of b, c and d.
				r[a] = RotateLeft(r[a] + ((b & c) | (b & d) | (c & d)) + x[Round2Order[i]] + 0x5a827999,
					Round2Shift[i % 4]);
			}
			for (int i = 0; i < 16; i++)
			{
				int a = (4 - i % 4) % 4;
				uint b = r[(a + 1) % 4], c = r[(a + 2) % 4], d = r[(a + 3) % 4];
				r[a] = RotateLeft(r[a] + (b ^ c ^ d) + x[Round3Order[i]] + 0x6ed9eba1, Round3Shift[i % 4]);
			}

			// Adds the block result into the running state. This relies on uint addition wrapping
			// modulo 2^32.
			for (int i = 0; i < 4; i++)
			{
				state[i] += r[i];
			}
		}
	}
}
