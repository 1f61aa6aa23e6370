using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Rdiff.Tests
{
    public class PatchTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own fresh folder and
        /// CreateNew in WriteBasis cannot clash.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "rdiff-patch-" + Guid.NewGuid().ToString("N"));

        public PatchTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        // RdiffPatch maps only basis files of 100 MB up to 1 GB, so the basis is a sparse
        // 100 MB file with known bytes near its end.
        private const long BasisLength = 104857600;
        /// <summary>
        /// 104857600 − 5000 = 104852600, so the 3000 marked bytes end 2000 bytes before the end of
        /// the basis.
        /// </summary>
        private const long MarkedAt = BasisLength - 5000;

        private string WriteBasis(byte[] marked)
        {
            var path = Path.Combine(_dir, "basis");
            using (var f = new FileStream(path, FileMode.CreateNew))
            {
                f.SetLength(BasisLength);
                f.Seek(MarkedAt, SeekOrigin.Begin);
                f.Write(marked, 0, marked.Length);
            }
            return path;
        }

        private string WriteDelta(params byte[][] parts)
        {
            var path = Path.Combine(_dir, "delta");
            File.WriteAllBytes(path, parts.SelectMany(p => p).ToArray());
            return path;
        }

        /// <summary>
        /// librsync's delta magic, 0x72730236 read big-endian.
        /// </summary>
        private static readonly byte[] Magic = { 0x72, 0x73, 0x02, 0x36 };

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DeltaWithLiteralAndCopyIsApplied(bool useMmap)
        {
            var marked = new byte[3000];
            new Random(3).NextBytes(marked);
            var basis = WriteBasis(marked);
            var literal = new byte[] { 1, 2, 3, 4, 5 };
            // Positions and lengths are big-endian. On a little-endian machine, Reverse turns the
            // bytes of MarkedAt (104852600, which fits in an int) around, and 0x0bb8 is 3000.
            var delta = WriteDelta(Magic,
                new byte[] { RdiffUtil.RS_OP_LITERAL_N1, (byte)literal.Length }, literal,
                // copy of 3000 bytes from MarkedAt: 4-byte position (2 << 2) and 2-byte length (1)
                new byte[] { RdiffUtil.RS_OP_COPY_N1_N1 + (2 << 2) + 1 }, BitConverter.GetBytes((int)MarkedAt).Reverse().ToArray(), new byte[] { 0x0b, 0xb8 },
                // copy of 3 bytes from the start of the basis (zeros), 1-byte fields
                new byte[] { RdiffUtil.RS_OP_COPY_N1_N1, 0, 3 },
                new byte[] { RdiffUtil.RS_OP_END });
            var output = Path.Combine(_dir, "new");

            new RdiffPatch(useMmap).Apply(basis, delta, output);

            // The expected output is 3008 bytes: the 5 literal bytes, the 3000 marked ones, then 3
            // zeros from the unwritten start of the basis.
            Assert.Equal(literal.Concat(marked).Concat(new byte[3]).ToArray(), File.ReadAllBytes(output));
        }

        [Fact]
        public void DeltaWithBadMagicIsRefused()
        {
            var basis = Path.Combine(_dir, "small");
            File.WriteAllBytes(basis, new byte[10]);
            // This differs from Magic only in its third byte, 0x01 instead of 0x02.
            var delta = WriteDelta(new byte[] { 0x72, 0x73, 0x01, 0x36, RdiffUtil.RS_OP_END });

            Assert.Throws<RdiffException>(() => new RdiffPatch(false).Apply(basis, delta, Path.Combine(_dir, "new")));
        }
    }
}
