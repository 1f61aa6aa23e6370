using System;
using System.IO;
using System.Text;
using SyvoNor.DataStructure;
using SyvoNor.Utils;
using Xunit;

namespace SyvoNor.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void Aes128RoundTrip()
        {
            var key = new byte[CipherUtils.AES128_KEY_LEN];
            new Random(1).NextBytes(key);
            var iv = CipherUtils.GenerateAES128IV();
            // This text is exactly 16 bytes, one AES block. Padding then adds a whole extra block,
            // so 16 bytes become 32.
            var plain = Encoding.UTF8.GetBytes("sixteen bytes!!!");

            var cipher = CipherUtils.AES128Encrypt(plain, key, iv);

            Assert.Equal(32, cipher.Length);
            Assert.Equal(plain, CipherUtils.AES128Decrypt(cipher, key, iv));
        }

        [Fact]
        public void LruMapEvictsLeastRecentlyUsed()
        {
            var map = new LRUMap<string, int>(2);
            map.Put("a", 1);
            map.Put("b", 2);
            // This Get marks "a" as recently used, so putting "c" evicts "b".
            Assert.Equal(1, map.Get("a"));
            map.Put("c", 3);

            Assert.False(map.ContainsKey("b"));
            Assert.True(map.ContainsKey("a"));
            Assert.Equal(2, map.Count);
        }

        [Fact]
        public void PathTrieLookups()
        {
            var sep = Path.DirectorySeparatorChar;
            var trie = new PathTrie<string>();
            trie.Put("root" + sep + "Sync", "sync");

            // Lookups ignore case and a trailing separator.
            Assert.Equal("sync", trie.Get("ROOT" + sep + "sync" + sep));
            // An inner node without a value returns null, yet PrefixMatch still finds it.
            Assert.Null(trie.Get("root"));
            Assert.True(trie.PrefixMatch("root"));
            // Any path below a stored one counts as fully associated.
            Assert.True(trie.FullyAssociateMatch("root" + sep + "Sync" + sep + "a" + sep + "b"));
            Assert.False(trie.FullyAssociateMatch("other" + sep + "Sync"));

            Assert.True(trie.Remove("root" + sep + "Sync"));
            // Removing the only entry also prunes its now-empty parent.
            Assert.False(trie.PrefixMatch("root"));
        }

        [Fact]
        public void AtomicWriteKeepsBackupAndReadFallsBackToIt()
        {
            var dir = Path.Combine(Path.GetTempPath(), "SyvoNorTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var path = Path.Combine(dir, "state.bin");
                var atomic = new Atomic();
                atomic.Write(path, s => s.WriteByte(1));
                atomic.Write(path, s => s.WriteByte(2));
                // The second write moves the previous content into the .bak file.
                Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(path + ".bak"));

                int read = -1;
                atomic.Read(path, s => read = s.ReadByte());
                Assert.Equal(2, read);

                atomic.Read(path, s =>
                {
                    read = s.ReadByte();
                    if (read == 2)
                    {
                        // When the callback throws, Read retries from the .bak file, so the value
                        // seen becomes 1.
                        throw new InvalidDataException("corrupt");
                    }
                });
                Assert.Equal(1, read);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void StringConversions()
        {
            Assert.Equal("同步 sync", StringUtils.UTF8BytesToString(StringUtils.StringToUTF8Bytes("同步 sync")));
            // Empty input yields null in both directions.
            Assert.Null(StringUtils.StringToUTF8Bytes(""));
            Assert.Null(StringUtils.UTF8BytesToString(new byte[0]));
            // In standard Base64 these two bytes are "+/8=". The URL-safe form swaps + and / for -
            // and _ and keeps the padding.
            Assert.Equal("-_8=", StringUtils.BytesToURLSafeBase64String(new byte[] { 0xFB, 0xFF }));
        }

        [Fact]
        public void DateTimeConversions()
        {
            var utc = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            Assert.Equal(1577934245L, DateTimeUtils.UtcTimeToUnixEpochSeconds(utc));
            Assert.Equal(utc.ToLocalTime(), DateTimeUtils.UnixEpochSecondsToLocalTime(1577934245L));
            var now = DateTimeUtils.GetCurrentUnixTimeStamp();
            // The timestamp is in milliseconds, so it is compared with seconds × 1000 within a
            // two-second tolerance.
            Assert.InRange(now - DateTimeUtils.UtcTimeToUnixEpochSeconds(DateTime.UtcNow) * 1000L, -2000L, 2000L);
        }
    }
}
