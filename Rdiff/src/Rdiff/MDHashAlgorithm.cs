using System.Security.Cryptography;

namespace Rdiff
{
	/// <summary>
	/// Common part of MD4 and MD5: 64-byte blocks of little-endian words, the same padding and
	/// length suffix, and the same initial state. Subclasses give the block function.
	/// </summary>
	public abstract class MDHashAlgorithm : HashAlgorithm
	{
		private readonly byte[] _block = new byte[64];
		private readonly uint[] _words = new uint[16];
		private readonly uint[] _state = new uint[4];
		private int _blockLength;
		private long _byteCount;

		internal MDHashAlgorithm()
		{
			HashSizeValue = 128;
			Initialize();
		}

		public override void Initialize()
		{
			_state[0] = 0x67452301;
			_state[1] = 0xefcdab89;
			_state[2] = 0x98badcfe;
			_state[3] = 0x10325476;
			_blockLength = 0;
			_byteCount = 0;
		}

		protected override void HashCore(byte[] array, int ibStart, int cbSize)
		{
			_byteCount += cbSize;
			for (int i = ibStart; i < ibStart + cbSize; i++)
			{
				_block[_blockLength++] = array[i];
				if (_blockLength == 64)
				{
					for (int w = 0; w < 16; w++)
					{
						_words[w] = (uint)(_block[w * 4] | (_block[w * 4 + 1] << 8) |
							(_block[w * 4 + 2] << 16) | (_block[w * 4 + 3] << 24));
					}
					ProcessBlock(_words, _state);
					_blockLength = 0;
				}
			}
		}

		protected override byte[] HashFinal()
		{
			long bitCount = _byteCount * 8;
			int padLength = _blockLength < 56 ? 56 - _blockLength : 120 - _blockLength;
			byte[] padding = new byte[padLength + 8];
			padding[0] = 0x80;
			for (int i = 0; i < 8; i++)
			{
				padding[padLength + i] = (byte)(bitCount >> (8 * i));
			}
			HashCore(padding, 0, padding.Length);

			byte[] hash = new byte[16];
			for (int i = 0; i < 16; i++)
			{
				hash[i] = (byte)(_state[i / 4] >> (8 * (i % 4)));
			}
			return hash;
		}

		internal static uint RotateLeft(uint x, int n)
		{
			return (x << n) | (x >> (32 - n));
		}

		/// <summary>
		/// Folds one block of sixteen words into the four-word state.
		/// </summary>
		internal abstract void ProcessBlock(uint[] x, uint[] state);
	}
}
