using System;

namespace Rdiff
{
	/// <summary>
	/// MD5 (RFC 1321) in managed code, for the MD5 signature format and for callers that need
	/// standard MD5.
	/// </summary>
	public sealed class MD5Managed : MDHashAlgorithm
	{
		private static readonly int[] Shift =
		{
			7, 12, 17, 22, 5, 9, 14, 20, 4, 11, 16, 23, 6, 10, 15, 21
		};

		private static readonly uint[] Sine = CreateSineTable();

		internal override void ProcessBlock(uint[] x, uint[] state)
		{
			uint a = state[0], b = state[1], c = state[2], d = state[3];

			for (int i = 0; i < 64; i++)
			{
				uint f;
				int g;
				switch (i / 16)
				{
					case 0:
						f = (b & c) | (~b & d);
						g = i;
						break;
					case 1:
						f = (b & d) | (c & ~d);
						// Round 2 word index, for example i = 16 gives 1 and i = 17 gives 6.
						g = (5 * i + 1) % 16;
						break;
					case 2:
						f = b ^ c ^ d;
						g = (3 * i + 5) % 16;
						break;
					default:
						f = c ^ (b | ~d);
						g = (7 * i) % 16;
						break;
				}
				// Rotates the registers so the new value always lands in b.
				uint temp = d;
				d = c;
				c = b;
				// Shift row per round and column per step, for example i = 17 gives Shift[5] = 9.
				b = b + RotateLeft(a + f + Sine[i] + x[g], Shift[(i / 16) * 4 + i % 4]);
				a = temp;
			}

			state[0] += a;
			state[1] += b;
			state[2] += c;
			state[3] += d;
		}

		private static uint[] CreateSineTable()
		{
			uint[] table = new uint[64];
			for (int i = 0; i < 64; i++)
			{
				// floor(|sin(i + 1)| * 2^32). The value is below 2^32 but can exceed int, so it
				// goes through long before uint.
				table[i] = (uint)(long)Math.Floor(Math.Abs(Math.Sin(i + 1)) * 4294967296.0);
			}
			return table;
		}
	}
}
