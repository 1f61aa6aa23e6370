using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Renlenia.Common;
using Renlenia.Common.DAO;
using SyvoNor.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UninstallCleaner.Tests
{
    /// <summary>
    /// Runs the cleaner's Main on a main database that lives under a temporary application data
    /// folder and is filled through the DAO calls of Renlenia.Common.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "uninstall-cleaner-tests-" + Guid.NewGuid().ToString("N"));
        private static long _nextId = 1;

        static ProgramTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "appdata"));
        }

        public ProgramTests()
        {
            if (!File.Exists(DirectoryUtils.RENLENIA_DB_FILE))
            {
                RenleniaDb.Instance.OverwriteDatabase();
            }
        }

        public void Dispose()
        {
            RenleniaDb.Instance.Close();
            Directory.Delete(Root, true);
        }

        private static void RunMain()
        {
            Assembly.Load("UninstallCleaner").EntryPoint.Invoke(null, new object[] { new string[0] });
        }

        private static NSSandbox AddFolder(string wipeKey)
        {
            var id = _nextId++;
            var dir = Path.Combine(Root, "folder" + id);
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.txt"), "plain text a");
            File.WriteAllText(Path.Combine(dir, "sub", "b.txt"), "plain text b");
            var sandbox = new NSSandbox(id, 1, dir);
            NSSandboxDAO.InitSandbox(sandbox, new List<CapsOnPathBean>
            {
                new CapsOnPathBean(RenleniaPath.GetRoot(sandbox), SandboxACL.Caps.Read)
            });
            if (wipeKey != null)
            {
                PropertyDAO.Save(RenleniaDb.Instance, NSSandboxDAO.GetConfigTableName(sandbox),
                    Property.PROPERTY_KEY_REMOTE_WIPE_KEY, wipeKey);
            }
            return sandbox;
        }

        private static void AssertUntouched(NSSandbox sandbox)
        {
            Assert.Contains(sandbox, NSSandboxDAO.ReadAllSandboxes());
            Assert.Equal("plain text a", File.ReadAllText(Path.Combine(sandbox.LocalAbsPath, "a.txt")));
            Assert.Equal("plain text b", File.ReadAllText(Path.Combine(sandbox.LocalAbsPath, "sub", "b.txt")));
        }

        private static void AssertWiped(NSSandbox sandbox)
        {
            Assert.DoesNotContain(sandbox, NSSandboxDAO.ReadAllSandboxes());
            Assert.False(RenleniaObjectDAO.IsTableExist(NSSandboxDAO.GetConfigTableName(sandbox)));
            foreach (var name in new[] { "a.txt", Path.Combine("sub", "b.txt") })
            {
                var content = File.ReadAllBytes(Path.Combine(sandbox.LocalAbsPath, name));
                Assert.True(content.Length > "plain text a".Length);
                Assert.DoesNotContain("plain text", System.Text.Encoding.UTF8.GetString(content));
            }
        }

        [Fact]
        public void KeyedFolderIsDeregisteredAndEncryptedTheOtherIsLeft()
        {
            var keyed = AddFolder(Convert.ToBase64String(CipherUtils.GenerateAES128IV()));
            var plain = AddFolder(null);

            RunMain();

            AssertWiped(keyed);
            AssertUntouched(plain);
        }

        [Fact]
        public void MalformedKeyLeavesItsFolderAndTheNextFolderIsStillWiped()
        {
            var malformed = AddFolder("not*base64");
            var shortKey = AddFolder(Convert.ToBase64String(new byte[5]));
            var keyed = AddFolder(Convert.ToBase64String(CipherUtils.GenerateAES128IV()));

            RunMain();

            AssertUntouched(malformed);
            AssertUntouched(shortKey);
            AssertWiped(keyed);
        }

        [Fact]
        public void RunWithoutDatabaseEndsQuietly()
        {
            var plain = AddFolder(null);
            RenleniaDb.Instance.DeleteDatabase();
            Directory.Delete(Path.GetDirectoryName(DirectoryUtils.RENLENIA_DB_FILE), true);

            RunMain();

            Assert.False(File.Exists(DirectoryUtils.RENLENIA_DB_FILE));
            Assert.Equal("plain text a", File.ReadAllText(Path.Combine(plain.LocalAbsPath, "a.txt")));
        }
    }
}
