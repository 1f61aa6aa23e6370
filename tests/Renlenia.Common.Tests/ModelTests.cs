using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renlenia.Common;
using Renlenia.Common.Commands;
using Xunit;

namespace Renlenia.Common.Tests
{
    public class ModelTests
    {
        private static readonly NSSandbox Sandbox = new NSSandbox(1, 2, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "box"));

        [Fact]
        public void RenleniaPathParsesAndKnowsItsAncestors()
        {
            var path = RenleniaPath.FromRenleniaPath(Sandbox, "/Docs/Sub/a.tar.gz");

            Assert.Equal("a.tar.gz", path.GetName());
            Assert.Equal(".gz", path.GetExtension());
            Assert.Equal("/Docs/Sub", path.GetParent().ToRenleniaPath());
            Assert.Equal(System.IO.Path.Combine(Sandbox.LocalAbsPath, "Docs", "Sub", "a.tar.gz"), path.ToAbsolutePath());
            Assert.Equal(path, RenleniaPath.FromAbsolutePath(Sandbox, path.ToAbsolutePath()));
            Assert.True(RenleniaPath.FromRenleniaPath(Sandbox, "/docs").IsAncestorOf(path));
            Assert.False(RenleniaPath.FromRenleniaPath(Sandbox, "/docs").IsAncestorOfByServerOrder(path));
            Assert.False(RenleniaPath.FromRenleniaPath(Sandbox, "/Doc").IsAncestorOf(path));
            Assert.True(RenleniaPath.GetRoot(Sandbox).IsAncestorOf(path));
        }

        [Theory]
        [InlineData("/a//b")]
        [InlineData("/a/../b")]
        [InlineData("/a/./b")]
        public void UnnormalizedPathIsRefused(string renleniaPath)
        {
            Assert.Throws<ArgumentException>(() => RenleniaPath.FromRenleniaPath(Sandbox, renleniaPath));
            Assert.Throws<ArgumentException>(() => new NSSandbox(1, 2, renleniaPath));
        }

        [Fact]
        public void CommandRecordRoundTripsThroughJson()
        {
            var bean = new ServerAppCommand.EntityBean
            {
                id = 7,
                path = RenleniaPath.FromRenleniaPath(Sandbox, "/d/f.txt").ToRenleniaPathUTF8Bytes(),
                objectType = "File",
                version = 3,
                size = 12,
                hash = "aGFzaA==",
                editorAccount = "ann",
                opType = FileVersionObjectInfo.GetOpRAW(OperationType.Rename),
                auxInfo = new AuxInfoBean(9)
            };
            var command = new ServerAppCommand(Sandbox,
                JsonConvert.DeserializeObject<ServerAppCommand.EntityBean>(JsonConvert.SerializeObject(bean)));

            var again = new ServerAppCommand(Sandbox, JsonConvert.DeserializeObject<ServerAppCommand.EntityBean>(
                JsonConvert.SerializeObject(command.ToEntityBean())));

            Assert.Equal("/d/f.txt", again.RenleniaPath.ToRenleniaPath());
            Assert.Equal(ObjectType.FILE, again.ObjectType);
            Assert.Equal(OperationType.Rename, again.OpType);
            Assert.Equal(7, again.EventID);
            Assert.Equal(9, again.AuxInfo.opOrderStamp);
            Assert.True(again.IsIdenticalFile("aGFzaA==", 12));
        }

        [Fact]
        public void EncryptedTokenRoundTripsAndRejectsTampering()
        {
            var cipher = EncryptedToken.Encrypt("secret-token");

            Assert.Equal("secret-token", EncryptedToken.Decrypt(cipher));
            Assert.True(EncryptedToken.IsValid(cipher));
            var tampered = cipher.Replace("\"checkSum\":\"", "\"checkSum\":\"x");
            Assert.False(EncryptedToken.IsValid(tampered));
            Assert.Throws<FatalException>(() => EncryptedToken.Decrypt(tampered));

            // Each token gets its own IV, so equal tokens share no first block, and a token stored
            // with the key as its IV still reads.
            const string longToken = "a token longer than one block";
            var first = JObject.Parse(EncryptedToken.Encrypt(longToken));
            var second = JObject.Parse(EncryptedToken.Encrypt(longToken));
            Assert.NotEqual(first["cipherText"].ToObject<byte[]>().Take(16), second["cipherText"].ToObject<byte[]>().Take(16));
            var key = (byte[])typeof(EncryptedToken).GetMethod("CalculateCipherKey", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            first.Remove("iv");
            first["cipherText"] = SyvoNor.Utils.CipherUtils.AES128Encrypt(Encoding.UTF8.GetBytes(longToken), key, key);
            Assert.Equal(longToken, EncryptedToken.Decrypt(first.ToString()));
        }
    }
}
