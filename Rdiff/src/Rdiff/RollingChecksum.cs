namespace Rdiff
{
	/// <summary>
	/// The weak sum of librsync's signatures: two running 16-bit sums of the bytes, each byte
	/// offset by 31, packed as (s2 &lt;&lt; 16) | s1.
	/// </summary>
	internal sealed class RollingChecksum
	{
		private const uint CHAR_OFFSET = 31;

		private uint _s1;
		private uint _s2;

		public void Reset()
		{
			_s1 = 0;
			_s2 = 0;
		}

		public void Update(byte[] buf, int off, int len)
		{
			for (int i = off; i < off + len; i++)
			{
				_s1 += buf[i] + CHAR_OFFSET;
				_s2 += _s1;
			}
		}

		public int Value
		{
			get { return (int)((_s2 << 16) | (_s1 & 0xffff)); }
		}
	}
}
