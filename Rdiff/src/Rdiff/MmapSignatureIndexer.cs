using System;
using System.Diagnostics;
using System.IO;
using Binary;
using MiscUtil.Conversion;
using MiscUtil.IO;
using Pri.LongPath;
using Winterdom.IO.FileMap;
using File = Pri.LongPath.File;
using Path = Pri.LongPath.Path;

namespace Rdiff
{
    /// <summary>
    /// Indexes a signature file into a temporary memory mapped file, which is allocated only once in full size.
    /// The temp file starts with a table of 2^16+1 big endian counters, one per weak sum tag.
    /// Once loaded, each counter holds the end of that tag's range of block entries.
    /// The block entries follow the table. Each entry holds the block number, the weak sum and the strong sum.
    /// </summary>
    public sealed class MmapSignatureIndexer : RdiffSignatureIndexer
    {
        private string _tempFileName;
        private Stream _tempStream;
        private MemoryMappedFile _tempMmap;
        private bool _disposed;

        public MmapSignatureIndexer(long crc32Value)
            : base(crc32Value)
        {
        }
        
        ~MmapSignatureIndexer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs from Dispose and from the finalizer. _disposed is set first, so a second call
        /// releases nothing twice.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                base.Dispose(bDisposing);

                // The view is closed first, then the mapping, and the temp file is deleted last so
                // it is no longer mapped when removed.
                if (_tempStream != null)
                {
                    _tempStream.Dispose();
                    _tempStream = null;
                }
                if (_tempMmap != null)
                {
                    _tempMmap.Dispose();
                    _tempMmap = null;
                }

                if (_tempFileName != null)
                {
                    File.Delete(_tempFileName);
                    _tempFileName = null;
                }
            }
            // This sits outside the _disposed check, so every explicit Dispose suppresses
            // finalization, even a repeated one.
            if (bDisposing)
            {
                GC.SuppressFinalize(this);
            }
        }

        private const int NumWeakSignatureBuckets = 1024*64+1;
        private const long TempStreamLength = 4*1024;

        /// <summary>
        /// Calculates the number of block signatures from the signature file size
        /// </summary>
        private long GetBlockTableSize(long blockSignatureFileSize)
        {
            // Each signature entry is a 4 byte weak sum plus the strong sum. The 12 bytes skipped
            // are the header: format tag, block size and strong sum length. E.g. 2012 bytes with
            // strongSumLen 16 give (2012-12)/20 = 100 blocks.
            long perBlockSignatureSize = 4 + _strongSumLen;
            var numberOfBlocks = (blockSignatureFileSize - RdiffSignatureBuilder.SIG_FILE_HEADER_LENGTH)/perBlockSignatureSize;
            return numberOfBlocks;
        }

        private int WeakSignatureBucketTableSize
        {
            // 65537 counters of 4 bytes make 262148 bytes. Block entries start at this offset.
            get { return NumWeakSignatureBuckets*4; }
        }

        // each individual block metainformation contains:
        // DWORD blockNumber, DWORD weakSum, BYTE[strongSumLen] strongSum
        private int BlockSignatureTableEntrySize
        {
            get { return 8 + _strongSumLen; }
        }

        /// <summary>
        /// Allocates space for the temp file to contain all the required metainformation
        /// and maps the given size of it into memory
        /// </summary>
        private void CreateTempMmapAccessor(long mapSize)
        {
            _tempFileName = Path.GetTempFileName();
            _tempMmap = MemoryMappedFile.Create(_tempFileName, MapProtection.PageReadWrite, mapSize);

            // looks like beyond Int32.MaxValue things are to be done incremental with indexed offsets
            // but for now, ignore this problem
            var rdiffMaxFileSize = int.MaxValue;
            // The view length is cast to int below, so larger sizes are refused here.
            if (mapSize >= rdiffMaxFileSize)
            {
                throw new RdiffException("File size for indexing is too large: " + mapSize);
            }

            _tempStream = _tempMmap.MapView(MapAccess.FileMapWrite, 0, (int) mapSize);
        }

        /// <summary>
        /// zeroes the weak sum bucket table at the start of the memory mapped file
        /// </summary>
        private void CreateDirectoryTableInTempFile()
        {
            // 262148 bytes are zeroed as 64 full chunks of 4096 bytes plus one chunk of 4 bytes.
            var wsbts = WeakSignatureBucketTableSize;
            var offset = _tempStream.Seek(0, SeekOrigin.Begin);
            var tableContent = new byte[TempStreamLength];
            int bytesWritten = 0;
            int chunkLength = tableContent.Length;
            while (bytesWritten < wsbts)
            {
                // the last chunk may be less than TempStreamLength, that's fine
                chunkLength = Math.Min(tableContent.Length, wsbts - bytesWritten);
                _tempStream.Write(tableContent, 0, chunkLength);
                bytesWritten += chunkLength;
            }
        }

        private void CreateSignatureTableInTempFile(FileStream f)
        {
            // reads the header, counts the block signatures of each weak sum bucket,
            // verifies the checksum and turns the counts into a cumulative table

            var endianReader = new EndianBinaryReader(MiscUtil.Conversion.EndianBitConverter.Big, f);
            var cs = new Crc32Checksum();

            int signature = endianReader.ReadInt32();
            // Only these two format tags are accepted, and each selects a strong sum algorithm.
            if (signature == RdiffSignatureBuilder.RDIFF_SIG_MAGIC_MD4)
            {
                _strongSumAlgorithm = StrongSumAlgorithm.STRONG_SUM_ALGORITHM_MD4;
            }
            else if (signature == RdiffSignatureBuilder.RDIFF_SIG_MAGIC_MD5)
            {
                _strongSumAlgorithm = StrongSumAlgorithm.STRONG_SUM_ALGORITHM_MD5;
            }
            else
            {
                throw new RdiffException("unrecognized signature format: " + signature);

            }
            _blockSize = endianReader.ReadInt32();
            _strongSumLen = endianReader.ReadInt32();
            // The CRC covers the header, then every weak and strong sum in file order. It is
            // compared with the value given to the constructor.
            cs.Update(signature);
            cs.Update(_blockSize);
            cs.Update(_strongSumLen);

            // The sizes of the temp file and of every entry depend on these values, so they are
            // checked before anything is allocated.
            if (_blockSize < RdiffSignatureBuilder.MIN_BLOCK_SIZE || _strongSumLen < RdiffSignatureBuilder.MIN_RDIFF_MD_LENGTH || _strongSumLen > RdiffSignatureBuilder.MAX_RDIFF_MD_LENGTH)
            {
                throw new RdiffException("bogus signature file: blockSize=" + _blockSize + ", strongSumLen=" + _strongSumLen);
            }

            // recalculate the size of the table with actual data
            //
            var numberOfBlocks = GetBlockTableSize(f.Length);
            var wsbts = WeakSignatureBucketTableSize;
            var bsts = BlockSignatureTableEntrySize;
            var maxNonEmptyBlockOffset = wsbts + numberOfBlocks*bsts;
            // Rounds up to a multiple of 4096. E.g. 262148 + 100*24 = 264548 becomes 266240.
            maxNonEmptyBlockOffset = (maxNonEmptyBlockOffset + TempStreamLength-1) & ~(TempStreamLength-1);

            CreateTempMmapAccessor(maxNonEmptyBlockOffset);

            // zero the weak sum bucket table
            CreateDirectoryTableInTempFile();

            // iterate through all strong sums
            var strongSum = new byte[4 + _strongSumLen];
            var weakSumAsBytes = new byte[8];

            int bytesRead;
            // A return of 0 ends the loop at end of file. A shorter read means a truncated entry.
            while ((bytesRead = BinaryHelpers.ReadFully(endianReader, strongSum)) > 0)
            {
                if (bytesRead != strongSum.Length)
                {
                    throw new EndOfStreamException("Couldn't read " + strongSum.Length + " bytes, returned " + bytesRead + StringTable.GetString(272));
                }

                // count the block in the bucket of its weak sum
                //
                var weakSum = BinaryHelpers.ReadBigEndianInt32(strongSum);
                // Counts go one counter above their tag, so that the cumulative pass turns counter
                // t into the first slot of tag t, and counter 0 stays 0.
                var weakSumBucket = BlockSignature.GetTagCode(weakSum) + 1;

                var seekBackPosition = _tempStream.Seek(weakSumBucket*4, SeekOrigin.Begin);
                Debug.Assert(seekBackPosition == weakSumBucket*4);
                // read value from direct table
                bytesRead = _tempStream.Read(weakSumAsBytes, 0, 4);
                if (bytesRead != 4)
                {
                    throw new EndOfStreamException("Couldn't read " + 4 + " bytes, returned " + bytesRead + StringTable.GetString(272));
                }
                // convert value to int32
                var currentSum = BinaryHelpers.ReadBigEndianInt32(weakSumAsBytes);

                // write an incremented value into table
                seekBackPosition = _tempStream.Seek(weakSumBucket*4, SeekOrigin.Begin);
                Debug.Assert(seekBackPosition == weakSumBucket*4);
                BinaryHelpers.CopyBigEndianBytes(currentSum + 1, weakSumAsBytes, 0);
                _tempStream.Write(weakSumAsBytes, 0, 4);

                cs.Update(weakSum);
                cs.Update(strongSum, 4, strongSum.Length - 4);
            }

            // Check and verify everything
            if (_crc32Value != cs.Value)
            {
                throw new RdiffException("corrupt signature file: bad CRC32");
            }

            // calculate the cumulative table
            for (int i = 1; i < NumWeakSignatureBuckets; i++)
            {
                var counterPosition = _tempStream.Seek((i-1)*4, SeekOrigin.Begin);

                // Reads counter i-1 (previousTotal, already cumulative) and counter i (count, not yet
                // cumulative), and stores their sum (total) in counter i.
                bytesRead = _tempStream.Read(weakSumAsBytes, 0, 8);
                if (bytesRead != 8)
                {
                    throw new EndOfStreamException("Couldn't read " + 8 + " bytes, returned " + bytesRead + StringTable.GetString(272));
                }
                var previousTotal = BinaryHelpers.ReadBigEndianInt32(weakSumAsBytes);
                var count = BinaryHelpers.ReadBigEndianInt32(weakSumAsBytes, 4);
                var total = previousTotal + count;

                // The sum only differs when counter i-1 is nonzero. Otherwise counter i already
                // holds the right value.
                if (total != count)
                {
                    var counterPosition2 = _tempStream.Seek(i * 4, SeekOrigin.Begin);
                    BinaryHelpers.CopyBigEndianBytes(total, weakSumAsBytes, 0);
                    _tempStream.Write(weakSumAsBytes, 0, 4);
                }
            }
        }
 
        private void LoadSignatureTableDataInTempFile(FileStream f)
        {
            // seek back to the first block signature
            //
            var counterPosition = f.Seek(RdiffSignatureBuilder.SIG_FILE_HEADER_LENGTH, SeekOrigin.Begin);
            var wsbts = WeakSignatureBucketTableSize;
            var bsts = BlockSignatureTableEntrySize;
            // Block numbers follow file order. Within a tag, slots are filled in that order too,
            // so each range is sorted by block number.
            var counter = 0;
            var strongSum = new byte[4 + _strongSumLen];
            var strongSumData = new byte[8];

            int bytesRead;
            while ((bytesRead = BinaryHelpers.ReadFully(f, strongSum)) > 0)
            {
                if (bytesRead != strongSum.Length)
                {
                    throw new EndOfStreamException("Couldn't read " + strongSum.Length + " bytes, returned " + bytesRead + StringTable.GetString(272));
                }

                // the bucket of the weak sum holds the next free slot of its range
                //
                var weakSumBucket = BlockSignature.GetTagCode(BinaryHelpers.ReadBigEndianInt32(strongSum));

                var tempPosition = _tempStream.Seek(weakSumBucket*4, SeekOrigin.Begin);
                Debug.Assert(weakSumBucket*4 == tempPosition);

                // read value from direct table
                bytesRead = _tempStream.Read(strongSumData, 0, 4);
                if (bytesRead != 4)
                {
                    throw new EndOfStreamException("Couldn't read " + 4 + " bytes, returned " + bytesRead + StringTable.GetString(272));
                }

                // convert value to int32
                var nextSlot = BinaryHelpers.ReadBigEndianInt32(strongSumData);

                // write an incremented value into table
                tempPosition = _tempStream.Seek(weakSumBucket*4, SeekOrigin.Begin);
                Debug.Assert(weakSumBucket*4 == tempPosition);
                BinaryHelpers.CopyBigEndianBytes(nextSlot + 1, strongSumData, 0);
                _tempStream.Write(strongSumData, 0, 4);

                // seek to the slot of the block entry
                // wsbts is a constant that denotes the table size in bytes
                tempPosition = _tempStream.Seek(wsbts + nextSlot*bsts, SeekOrigin.Begin);

                // write the original counter here, followed by the weak and strong sums
                BinaryHelpers.CopyBigEndianBytes(counter++, strongSumData, 0);
                _tempStream.Write(strongSumData, 0, 4);
                // The entry becomes block number, weak sum and strong sum, matching
                // BlockSignatureTableEntrySize.
                _tempStream.Write(strongSum, 0, strongSum.Length);
            }
        }

        public override void LoadFromFile(string inSigFileAbsolutePath)
        {
            BinaryHelpers.CheckState(!_disposed);
            BinaryHelpers.CheckArgument(Path.IsPathRooted(inSigFileAbsolutePath));

            // Both passes use the same stream. Counting must come before loading, because loading
            // uses the slot starts the counting pass builds.
            using (var f = File.OpenRead(inSigFileAbsolutePath))
            {
                CreateSignatureTableInTempFile(f);
                LoadSignatureTableDataInTempFile(f);
            }
        }

        public override long SearchForBlock(int weakSum, byte[] buf, int off, int len)
        {
            // len may be shorter than a block, as for the final block of a file.
            BinaryHelpers.CheckArgument(len <= _blockSize);
            BinaryHelpers.CheckState(!_disposed);

            var weakSumBucket = BlockSignature.GetTagCode(weakSum);
            var bucketData = new byte[8];
            int firstSlot, endSlot, bytesRead;
            if (weakSumBucket != 0)
            {
                // the previous bucket holds the start of the range, this bucket its end
                var bucketPosition = _tempStream.Seek((weakSumBucket - 1)*4, SeekOrigin.Begin);
                bytesRead = _tempStream.Read(bucketData, 0, 8);
                if (bytesRead != 8)
                {
                    throw new EndOfStreamException("Couldn't read " + 8 + " bytes, returned " + bytesRead + StringTable.GetString(272));
                }
                firstSlot = BinaryHelpers.ReadBigEndianInt32(bucketData);
                endSlot = BinaryHelpers.ReadBigEndianInt32(bucketData, 4);
            }
            else
            {
                // Tag 0 has no counter before it, so its range starts at slot 0.
                firstSlot = 0;
                var bucketPosition = _tempStream.Seek(0, SeekOrigin.Begin);
                bytesRead = _tempStream.Read(bucketData, 0, 4);
                if (bytesRead != 4)
                {
                    throw new EndOfStreamException("Couldn't read " + 4 + " bytes, returned " + bytesRead + StringTable.GetString(272));
                }
                endSlot = BinaryHelpers.ReadBigEndianInt32(bucketData);
            }

            byte[] fullStrongSum = null;
            long match = -1;
            var wsbts = WeakSignatureBucketTableSize;
            var bsts = BlockSignatureTableEntrySize;
            var storedStrongSum = new byte[_strongSumLen];
            for (int slot = firstSlot; slot < endSlot; slot++)
            {
                var entryPosition = _tempStream.Seek(wsbts + slot*bsts, SeekOrigin.Begin);
                bytesRead = _tempStream.Read(bucketData, 0, 8);
                if (bytesRead != 8)
                {
                    throw new EndOfStreamException(StringTable.GetString(839) + bytesRead);
                }

                // Declared long so the byte offset computed from it is multiplied in 64 bits.
                long blockNumber = BinaryHelpers.ReadBigEndianInt32(bucketData);
                if (BinaryHelpers.ReadBigEndianInt32(bucketData, 4) == weakSum)
                {
                    // the strong sum is only calculated once a weak sum matches
                    if (fullStrongSum == null)
                    {
                        // The strong sum is computed at most once per call and reused for later
                        // candidates with the same weak sum.
                        fullStrongSum = CalcStrongSum(buf, off, len);
                    }

                    // The 8 byte read left the stream at this entry's strong sum.
                    bytesRead = _tempStream.Read(storedStrongSum, 0, storedStrongSum.Length);
                    if (bytesRead != storedStrongSum.Length)
                    {
                        throw new EndOfStreamException(StringTable.GetString(839) + bytesRead + StringTable.GetString(850) + storedStrongSum.Length);
                    }

                    if (BinaryHelpers.BytesEqual(fullStrongSum, storedStrongSum))
                    {
                        // The first match has the lowest block number in the range. The result is
                        // a byte offset, and -1 means no block matched.
                        match = blockNumber*_blockSize;
                        break;
                    }
                }
            }

            return match;
        }
    }
}
