using System;
using System.IO;
using Xunit;

namespace Rdiff.Tests
{
    public class SignatureTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "rdiff-sig-" + Guid.NewGuid().ToString("N"));

        public SignatureTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private byte[] WriteBasis(int length, out string path)
        {
            var data = new byte[length];
            new Random(7).NextBytes(data);
            path = Path.Combine(_dir, "basis");
            File.WriteAllBytes(path, data);
            return data;
        }

        [Fact]
        public void SignatureIsLoadedBackAndItsBlocksAreFound()
        {
            const int blockSize = RdiffSignatureBuilder.DEFAULT_BLOCK_SIZE;
            // Three full blocks plus a 1000-byte tail give four blocks, which the loop bound and
            // the length check both rely on.
            var basis = WriteBasis(blockSize * 3 + 1000, out var basisPath);
            var sigPath = Path.Combine(_dir, "basis.sig");

            long crc = new RdiffSignatureBuilder().Build(basisPath, sigPath);

            var sig = File.ReadAllBytes(sigPath);
            // A 12-byte header is followed, per block, by a 4-byte weak sum and an 8-byte strong
            // sum: 12 + 4 × 12 = 60 bytes.
            Assert.Equal(12 + 4 * (4 + 8), sig.Length);
            using (var indexer = new MmapSignatureIndexer(crc))
            {
                indexer.LoadFromFile(sigPath);
                Assert.Equal(blockSize, indexer.BlockSize);
                for (int block = 0; block < 4; block++)
                {
                    int off = block * blockSize;
                    int len = Math.Min(blockSize, basis.Length - off);
                    // A match gives back the offset passed in, here block × blockSize.
                    Assert.Equal(off, indexer.SearchForBlock(WeakSum(sig, block), basis, off, len));
                }

                // Same weak sum, other bytes: the strong sum tells them apart.
                var changed = (byte[])basis.Clone();
                changed[blockSize + 5] ^= 0xff;
                changed[blockSize + 6] ^= 0xff;
                // WeakSum(sig, 1) is the stored sum of block 1, so a candidate is found and only
                // the strong-sum comparison can reject the changed bytes. -1 means no match.
                Assert.Equal(-1, indexer.SearchForBlock(WeakSum(sig, 1), changed, blockSize, blockSize));
            }
        }

        [Fact]
        public void SignatureMatchesLibrsyncFormat()
        {
            // librsync's "rdiff -H md4 -R rollsum -b 2048 -S 8 signature" of the three bytes "abc":
            // header, rollsum 0x03040183 and the first 8 bytes of MD4("abc").
            var path = Path.Combine(_dir, "abc");
            File.WriteAllBytes(path, new byte[] { 0x61, 0x62, 0x63 });
            var sigPath = Path.Combine(_dir, "abc.sig");

            new RdiffSignatureBuilder().Build(path, sigPath);

            // The header holds the magic 72730136, a block length of 0x800 = 2048 and a strong sum
            // length of 8. The rollsum adds 31 to each byte: s1 = 128 + 129 + 130 = 387 = 0x183,
            // and s2 = 3·128 + 2·129 + 130 = 772 = 0x304, giving 0x03040183.
            Assert.Equal("727301360000080000000008030401" + "83a448017aaf21d852",
                BitConverter.ToString(File.ReadAllBytes(sigPath)).Replace("-", "").ToLowerInvariant());
        }

        [Fact]
        public void SignatureWithWrongChecksumIsRefused()
        {
            WriteBasis(5000, out var basisPath);
            var sigPath = Path.Combine(_dir, "basis.sig");
            long crc = new RdiffSignatureBuilder().Build(basisPath, sigPath);

            // Build's return value is what LoadFromFile checks the file against, and any other
            // value must be refused with a CRC32 message.
            using (var indexer = new MmapSignatureIndexer(crc + 1))
            {
                var e = Assert.Throws<RdiffException>(() => indexer.LoadFromFile(sigPath));
                Assert.Contains("CRC32", e.Message);
            }
        }

        private static int WeakSum(byte[] sig, int block)
        {
            // Block entries follow the 12-byte header at 12 bytes each, weak sum first and
            // big-endian, so block 2 starts at byte 36.
            int at = 12 + block * (4 + 8);
            return (sig[at] << 24) | (sig[at + 1] << 16) | (sig[at + 2] << 8) | sig[at + 3];
        }
    }
}
