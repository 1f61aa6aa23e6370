using System;
using System.IO;
using Binary;
using MiscUtil.Conversion;
using MiscUtil.IO;
using File = Pri.LongPath.File;
using Path = Pri.LongPath.Path;

namespace Rdiff
{
	/// <summary>
	/// Indexer of the specified file as a collection of block signatures.
	/// </summary>
	public sealed class RdiffSignatureBuilder
	{
		#region [ Public constant ]

		public const int SIG_FILE_HEADER_LENGTH = 12;
		public const int RDIFF_ADLER32_BYTES = 4;
		public const int RDIFF_SIG_MAGIC_MD4 = 0x72730136; // 1920139574
		public const int RDIFF_SIG_MAGIC_MD5 = 0x72730536; // 1920140598
		public const int MAX_RDIFF_MD_LENGTH = 16;
		public const int MIN_RDIFF_MD_LENGTH = 8;
		public const int DEFAULT_BLOCK_SIZE = 0x800;
		public const int MIN_BLOCK_SIZE = 0x200;
		public const int DEFAULT_STRONG_SUM_LEN = 8; //MIN_RDIFF_MD_LENGTH;
		public readonly static StrongSumAlgorithm DEFAULT_STRONG_SUM_ALGORITHM = StrongSumAlgorithm.STRONG_SUM_ALGORITHM_MD4;

		#endregion

		#region [ Nonpublic data members ]

		private readonly int _blockSize;
		private readonly int _strongSumLen;
		private readonly StrongSumAlgorithm _strongSumAlgorithm;

		private readonly RollingChecksum _iterativeChkSum;
		readonly System.Security.Cryptography.HashAlgorithm _digest;
		#endregion
		#region [ Nonpublic Constructors ]

		/// <summary></summary>
		/// <param name="blockSize">block size of the basis file</param>
		/// <param name="strongSumLen">length of strong sum</param>
		/// <param name="strongSumAlgorithm">strong sum algorithm to use</param>
		public RdiffSignatureBuilder(int blockSize, int strongSumLen, StrongSumAlgorithm strongSumAlgorithm)
		{
			// Strong sums are 8 to 16 bytes because CalcStrongSum truncates the digest and cannot
			// lengthen it; an MD4 or MD5 digest is 16 bytes.
			BinaryHelpers.CheckArgument(blockSize >= RdiffSignatureBuilder.MIN_BLOCK_SIZE &&
				strongSumLen <= RdiffSignatureBuilder.MAX_RDIFF_MD_LENGTH &&
				strongSumLen >= RdiffSignatureBuilder.MIN_RDIFF_MD_LENGTH);

			_blockSize = blockSize;
			_strongSumLen = strongSumLen;
			this._strongSumAlgorithm = strongSumAlgorithm;
			_iterativeChkSum = new RollingChecksum();

			switch (this._strongSumAlgorithm)
			{
				case StrongSumAlgorithm.STRONG_SUM_ALGORITHM_MD4:
					_digest = new MD4Managed();
					break;
				case StrongSumAlgorithm.STRONG_SUM_ALGORITHM_MD5:
					_digest = new MD5Managed();
					break;
				default:
					throw new ArgumentException("unknown strong sum algorithm: " + _strongSumAlgorithm);
			}
		}

		/// <summary>
		/// Using set-property to change default blocksize and strong sum length, only this 
		/// different <see cref="RdiffSignatureBuilder"/> constructor is provided.
		/// </summary>
		public RdiffSignatureBuilder() :
			this(RdiffSignatureBuilder.DEFAULT_BLOCK_SIZE,
			RdiffSignatureBuilder.DEFAULT_STRONG_SUM_LEN,
			RdiffSignatureBuilder.DEFAULT_STRONG_SUM_ALGORITHM)
		{
		}

		#endregion

		#region [ Nonpublic member methods ]

		private byte[] CalcStrongSum(byte[] buf, int off, int len)
		{
			byte[] outsum = _digest.ComputeHash(buf, off, len);
			// Keeps the first _strongSumLen bytes of the digest, so an 8-byte sum is the digest's
			// 8-byte prefix.
			if (_strongSumLen == outsum.Length) return outsum;

			//return fixed-length eitherway
			byte[] outsum2 = new byte[_strongSumLen];
			Buffer.BlockCopy(outsum, 0, outsum2, 0, _strongSumLen);
			return outsum2;
		}

		private int CalcWeakSum(byte[] buf, int off, int len)
		{
			// The reset is needed because the one checksum instance is reused for every block;
			// without it each weak sum would carry over earlier blocks.
			_iterativeChkSum.Reset();
			_iterativeChkSum.Update(buf, off, len);
			return _iterativeChkSum.Value;
		}

		#endregion

		#region [ Public instance member methods ]
		/// <summary>
		/// Analyze <paramref name="basisFileStream"/> (size assumced less than 2GB), build its 
		/// signature and save to <paramref name="outSigFileAbsolutePath"/> .
		/// </summary>
		/// <param name="basisFileStream">
		/// The basis file whose signature need be indexed to make delta, typically open via 
		/// <see cref="File.OpenRead"/>, or <see cref="File.Open"/>.
		/// </param>
		/// <param name="outSigFileAbsolutePath">the path of the signature file to be saved</param>
		/// <returns>the value tracked over the written signature data</returns>
		public long Build(FileStream basisFileStream, string outSigFileAbsolutePath)
		{
			BinaryHelpers.CheckArgument(Path.IsPathRooted(outSigFileAbsolutePath));
			// Rewinds so the signature always covers the whole stream, even if the caller has
			// already read from it.
			if (basisFileStream.Position != 0)
				basisFileStream.Seek(0, SeekOrigin.Begin);

			Crc32Checksum sigFileCrc32 = new Crc32Checksum();
			using (EndianBinaryWriter sigFileStream = new EndianBinaryWriter(
				EndianBitConverter.Big, File.Open(outSigFileAbsolutePath,
				FileMode.CreateNew, FileAccess.Write, FileShare.None)))
			{
				//write head first
				int magic;
				switch (_strongSumAlgorithm)
				{
					case StrongSumAlgorithm.STRONG_SUM_ALGORITHM_MD4:
						magic = RDIFF_SIG_MAGIC_MD4;
						break;
					case StrongSumAlgorithm.STRONG_SUM_ALGORITHM_MD5:
						magic = RDIFF_SIG_MAGIC_MD5;
						break;
					default:
						throw new InvalidOperationException("unknown StrongSumAlgorithm");
				}

				// Header is magic, block size and strong sum length as three big-endian ints,
				// making SIG_FILE_HEADER_LENGTH 12 bytes; the magic alone tells a reader which
				// hash was used.
				sigFileStream.Write(magic);
				sigFileStream.Write(this._blockSize);
				sigFileStream.Write(this._strongSumLen);

				// The tracker is fed the same values in the same order as the file writes, so its
				// result follows everything written to the signature.
				sigFileCrc32.Update(magic);
				sigFileCrc32.Update(this._blockSize);
				sigFileCrc32.Update(this._strongSumLen);

				byte[] buffer = new byte[_blockSize];
				int cbRet;
				// Each block is read whole except the last, which may be shorter; an empty basis
				// yields a header-only signature. Both sums cover only cbRet bytes, never stale
				// data from the previous block.
				while ((cbRet = BinaryHelpers.ReadFully(basisFileStream, buffer)) > 0)
				{
					int weak = CalcWeakSum(buffer, 0, cbRet);
					//write 4... tree is [weak=4]+[strong=N]
					sigFileStream.Write(weak);
					//write strongsum
					byte[] strongSum = CalcStrongSum(buffer, 0, cbRet);
					sigFileStream.Write(strongSum);

					sigFileCrc32.Update(weak);
					sigFileCrc32.Update(strongSum);
				}
			}
			return sigFileCrc32.Value;
		}

		/// <summary>
		/// Analyze <paramref name="inBasisFileAbsolutePath" /> (internally its size assumed less than 2GB), 
		/// build its signature, and save to <paramref name="outSigFileAbsolutePath" />.
		/// </summary>
		/// <param name="inBasisFileAbsolutePath">
		/// The basis file whose signature (indexed via block size) is to be created.
		/// </param>
		/// <param name="outSigFileAbsolutePath">
		/// The generated signature file's absolute path.
		/// </param>
		public long Build(string inBasisFileAbsolutePath, string outSigFileAbsolutePath)
		{
			BinaryHelpers.CheckArgument(Path.IsPathRooted(inBasisFileAbsolutePath));
			using (FileStream basisFileStream = File.OpenRead(inBasisFileAbsolutePath))
			{
				return this.Build(basisFileStream, outSigFileAbsolutePath);
			}
		}
		#endregion
	}

	/// <summary>
	/// Base for a signature loaded back from disk; the hash is created lazily on first use so the
	/// algorithm can be set after construction.
	/// </summary>
	public abstract class RdiffSignatureIndexer : IDisposable
	{
		#region [ Public member methods ]

		public abstract void LoadFromFile(string inSigFileAbsolutePath);

		public abstract long SearchForBlock(int weakSum, byte[] buf, int off, int len);
		#endregion

		#region [ Protected member methods ]

		protected RdiffSignatureIndexer(long crc32Value)
		{
			_crc32Value = crc32Value;
		}

		/// <summary>
		/// Sign the byte array segment via the pre-specified 
		/// <see cref="_strongSumAlgorithm" /> and <see cref="_strongSumLen" />.
		/// </summary>
		/// <param name="buf">the data (<see cref="Byte"/> array) to be signed</param>
		/// <param name="off">byte position along <paramref name="buf"/> indicating from where to sign</param>
		/// <param name="len">
		/// byte length of data in <paramref name="buf"/> to sign originated from <paramref name="off"/>
		/// </param>
		/// <returns>signature</returns> 
		protected byte[] CalcStrongSum(byte[] buf, int off, int len)
		{
			// The digest is built on the first call, so _strongSumAlgorithm must be set before any
			// strong sum is computed and cannot change afterwards.
			if (_digest == null)
			{
				switch (_strongSumAlgorithm)
				{
					case StrongSumAlgorithm.STRONG_SUM_ALGORITHM_MD4:
						_digest = new MD4Managed();
						break;
					case StrongSumAlgorithm.STRONG_SUM_ALGORITHM_MD5:
						_digest = new MD5Managed();
						break;
					default:
						throw new ArgumentException("unknown strong sum algorithm: " + _strongSumAlgorithm.ToString());
				}
			}

			byte[] outsum = _digest.ComputeHash(buf, off, len);
			// Truncates to _strongSumLen so sums compare byte for byte with those written by
			// RdiffSignatureBuilder using the same length.
			if (_strongSumLen == outsum.Length) return outsum;

			//return fixed-length eitherway
			byte[] outsum2 = new byte[_strongSumLen];
			Buffer.BlockCopy(outsum, 0, outsum2, 0, _strongSumLen);
			return outsum2;
		}
		#endregion

		#region [ Public property ]

		public int BlockSize
		{
			get { return _blockSize; }
		}

		#endregion

		#region [ IDisposable member methods ]

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool bDisposing)
		{
		}

		#endregion

		#region [ Protected data members ]

		protected int _blockSize;
		protected int _strongSumLen;
		protected StrongSumAlgorithm _strongSumAlgorithm;

		protected System.Security.Cryptography.HashAlgorithm _digest;

		protected readonly long _crc32Value;
		#endregion
	}
}
