using Binary;

namespace Rdiff
{
	/// <summary>
	/// CRC-32 (IEEE 802.3) over the data written to a signature file; an int is taken as its four
	/// big-endian bytes, as the file holds it.
	/// </summary>
	internal sealed class Crc32Checksum
	{
		private static readonly uint[] Table = CreateTable();

		private uint _crc = 0xffffffff;

		public void Update(int value)
		{
			Update(BinaryHelpers.ToBigEndianBytes(value));
		}

		public void Update(byte[] buf)
		{
			Update(buf, 0, buf.Length);
		}

		public void Update(byte[] buf, int off, int len)
		{
			for (int i = off; i < off + len; i++)
			{
				_crc = Table[(_crc ^ buf[i]) & 0xff] ^ (_crc >> 8);
			}
		}

		public long Value
		{
			get { return _crc ^ 0xffffffff; }
		}

		private static uint[] CreateTable()
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
				}
				table[n] = c;
			}
			return table;
		}
	}
}
