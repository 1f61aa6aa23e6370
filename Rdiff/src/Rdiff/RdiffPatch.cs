/*
 * Rebuilds a new file from a basis file and a delta. Apply opens the delta as a big-endian reader
 * and creates the output. It then hands Patch a basis stream: memory-mapped when enabled and the
 * basis size falls inside a window, otherwise a plain file stream. Patch checks the magic and runs
 * opcodes until the end opcode. Copy opcodes pull a basis range through CopyFileSection, and
 * literal opcodes move bytes out of the delta itself through CopyStreamSection, both sharing one
 * 2048-byte buffer.
 */
using System;
using System.IO;
using Binary;
using MiscUtil.Conversion;
using MiscUtil.IO;
using Winterdom.IO.FileMap;
using File = Pri.LongPath.File;
using FileInfo = Pri.LongPath.FileInfo;
using Path = Pri.LongPath.Path;

namespace Rdiff
{
	/// <summary>
	/// Utility class to apply standard patch deltas.
	/// </summary>
	public sealed class RdiffPatch
	{
		#region [ Nonpublic data/logic members ]
		
		private void CopyFileSection(Stream basisStream,
			Stream outNewFileStream,
			byte[] buf,
			long pointer,
			long length)
		{
			// Copy positions are absolute offsets into the basis, so each copy seeks from the
			// start no matter where the previous copy stopped.
			basisStream.Seek(pointer, SeekOrigin.Begin);
			int cbRetAll = 0;

			while (cbRetAll < length)
			{
				// Reads at most the buffer length or the bytes still pending, whichever is
				// smaller; short reads simply loop again.
				int cbRet = basisStream.Read(buf, 0,
					(int)Math.Min(length - cbRetAll, buf.Length));
				if (cbRet <= 0)
				{
					throw new EndOfStreamException("Unexpected end of stream with N=" +
						(length - cbRetAll) + "B pending");
				}
				outNewFileStream.Write(buf, 0, cbRet);
				cbRetAll += cbRet;
			}
		}

		private void CopyStreamSection(EndianBinaryReader dpc,
			Stream outNewFileStream,
			byte[] buf,
			int length)
		{
			int cbRetAll = 0;

			while (cbRetAll < length)
			{
				// Literal bytes sit in the delta right after their length, so they come from the
				// same reader that parses commands, leaving it at the next opcode.
				int cbRet = dpc.Read(buf, 0, Math.Min(length - cbRetAll, buf.Length));
				if (cbRet <= 0)
				{
					throw new EndOfStreamException("Unexpected end of stream with n=" +
						(length - cbRetAll) + "B pending");
				}
				outNewFileStream.Write(buf, 0, cbRet);
				cbRetAll += cbRet;
			}
		}

		private void Patch(Stream basisStream,
			EndianBinaryReader dpc,
			Stream outNewFileStream)
		{
			/* read header */
			int magic = dpc.ReadInt32();
			if (magic != RdiffUtil.RDIFF_DELTA_MAGIC)
				throw new RdiffException("Bad delta magic: 0x" + magic.ToString());

			/* now do the commands */
			byte[] u64 = new byte[8];
			byte[] buf = new byte[2048];
			while (true)
			{
				byte cmd = dpc.ReadByte();
				if (cmd == RdiffUtil.RS_OP_END) break;
				else if (RdiffUtil.RS_OP_COPY_N1_N1 <= cmd && cmd <= RdiffUtil.RS_OP_COPY_N8_N8) /* copy */
				{
					// The opcode offset packs both operand widths: the upper bits pick the
					// position width and the low two bits pick the length width. For example,
					// offset 6 gives pos_n = 1 << 1 = 2 bytes and len_n = 1 << 2 = 4 bytes, and
					// offsets 0 to 15 span 1 to 8 bytes each.
					int pos_n = 1 << ((cmd - RdiffUtil.RS_OP_COPY_N1_N1) >> 2);
					int len_n = 1 << ((cmd - RdiffUtil.RS_OP_COPY_N1_N1) & 3);

					long pos = ReadVarValue(dpc, pos_n, u64);
					if (pos < 0) throw new RdiffException("pointer out of range: " + pos.ToString());
					long len = ReadVarValue(dpc, len_n, u64);
					if (len <= 0) throw new RdiffException("invalid length for copy: " + len.ToString());

					CopyFileSection(basisStream, outNewFileStream, buf, pos, len);
				}
				else if (RdiffUtil.RS_OP_LITERAL_N1 <= cmd && cmd <= RdiffUtil.RS_OP_LITERAL_N8) /* literal */
				{
					int len_n = 1 << (cmd - RdiffUtil.RS_OP_LITERAL_N1);
					// Literal lengths are decoded as 32-bit values, so the 8-byte width is
					// rejected; offsets 0, 1 and 2 give 1, 2 and 4 bytes.
					if (len_n > 4) throw new RdiffException("last literal length out of range");

					int len = ReadInt32Value(dpc, len_n, u64);
					if (len <= 0)
						throw new RdiffException("invalid literal length: " + len.ToString());

					CopyStreamSection(dpc, outNewFileStream, buf, len);
				}
				else
				{
					throw new RdiffException("invalid delta opcode: 0x" +
						cmd.ToString());
				}
			}
		}

		#endregion
		#region [ Nonpublic utility members ]

		private long ReadVarValue(EndianBinaryReader dpc, int length, byte[] bufToReuse)
		{
			Array.Clear(bufToReuse, 0, bufToReuse.Length);
			// Bytes land at the tail of the zeroed 8-byte buffer, so the big-endian read
			// zero-extends them. For length 2 with bytes 01 00, the buffer becomes 00 00 00 00 00
			// 00 01 00, which reads as 256.
			int cbRet = BinaryHelpers.ReadFully(dpc, bufToReuse, 8 - length, length);
			if (cbRet != length)
				throw new EndOfStreamException("expect " + length + "B, actual " + cbRet + "B");
			return BinaryHelpers.ReadBigEndianInt64(bufToReuse);
		}

		private int ReadInt32Value(EndianBinaryReader dpc, int length, byte[] bufToReuse)
		{
			Array.Clear(bufToReuse, 0, bufToReuse.Length);
			// Same scheme within the first four bytes: the operand is placed so that it ends at
			// index 3, with zeros ahead of it.
			int cbRet = BinaryHelpers.ReadFully(dpc, bufToReuse, 4 - length, length);
			if (cbRet != length)
				throw new EndOfStreamException("expect " + length + "B, actual " + cbRet + "B");

			return BinaryHelpers.ReadBigEndianInt32(bufToReuse);
		}

		#endregion

		#region [ Public instance member methods ]

		/// <summary>
		/// Apply the specified delta file to the basis file, then save the
		/// patched result file.
		/// </summary>
		/// <param name="inBasisFileAbsolutePath">
		/// The basis file, it typically corresponds to the basis file used to compute 
		/// the signature.
		/// </param>
		/// <param name="inDeltaFileAbsolutePath">The path of the delta file to be read</param>
		/// <param name="outNewFileAbsolutePath">
		/// The path of the (patched) result file to be saved
		/// </param>
		public void Apply(string inBasisFileAbsolutePath,
			string inDeltaFileAbsolutePath,
			string outNewFileAbsolutePath)
		{
			BinaryHelpers.CheckArgument(Path.IsPathRooted(inBasisFileAbsolutePath));
			BinaryHelpers.CheckArgument(Path.IsPathRooted(inDeltaFileAbsolutePath));
			BinaryHelpers.CheckArgument(Path.IsPathRooted(outNewFileAbsolutePath));
			using (EndianBinaryReader dpc = new EndianBinaryReader(
				EndianBitConverter.Big, File.OpenRead(inDeltaFileAbsolutePath)))
			{
				// CreateNew makes the patch fail rather than overwrite an existing output file.
				using (FileStream outNewFileStream = File.Open(outNewFileAbsolutePath,
					FileMode.CreateNew, FileAccess.Write, FileShare.None))
				{
					FileInfo fiBasis = new FileInfo(inBasisFileAbsolutePath);
					long fileLength = fiBasis.Length;
					if (fileLength < 0)
					{
						throw new ArgumentException("length of basis file is < 0: " + fiBasis.Length);
					}
					// Mapping is used only for basis files from 100 MB up to just under 1 GB; the
					// upper bound also keeps the int cast of the view size in range.
					if (_useMmap && MAP_MINLEN1STGEN <= fileLength &&
						fileLength < MAP_MAXLEN)
					{
						using (MemoryMappedFile sharedMmf = MemoryMappedFile.Create(inBasisFileAbsolutePath,
							MapProtection.PageReadOnly, fileLength))
						using (Stream basisView = sharedMmf.MapView(MapAccess.FileMapRead, 0, (int)fileLength))
						{
							Patch(basisView, dpc, outNewFileStream);
							return; //NOTE this return is to exit the outer-using scope
						}
					}

					using (Stream fin = File.OpenRead(inBasisFileAbsolutePath))
					{
						Patch(fin, dpc, outNewFileStream);
					}
				}
			}
		}
		#endregion

		#region [ Nonpublic constant ]

		/// <summary>
		/// 100MB≈104857600
		/// </summary>
		private const long MAP_MINLEN1STGEN = 104857600;

		/// <summary>
		/// 1GB=1048576KB=1073741824
		/// 0x40000000
		/// </summary>
		private const long MAP_MAXLEN = 1073741824;
		#endregion

		#region [ Nonpublic data members ]

		/// <summary>
		/// Indicate whether use memory map file as much as possible
		/// </summary>
		private readonly bool _useMmap;
		#endregion

		/// <summary>
		/// useMmap enables the memory-mapped basis path in Apply; with false, the basis is always
		/// read through a plain file stream.
		/// </summary>
		public RdiffPatch(bool useMmap)
		{
			this._useMmap = useMmap;
		}
	}
}
