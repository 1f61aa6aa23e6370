using System;
using System.IO;
using System.Collections.Generic;
using Renlenia.Common;
using Renlenia.Common.DAO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Renlenia.Common.Tests
{
    /// <summary>
    /// Removes the temporary folder once every test class of the collection has run.
    /// </summary>
    public sealed class TestDbCleanup : IDisposable
    {
        public void Dispose()
        {
            TestDb.DeleteRoot();
        }
    }

    [CollectionDefinition("db")]
    public class DbCollection : ICollectionFixture<TestDbCleanup>
    {
    }

    /// <summary>
    /// Points the application data folder (where RenleniaDb keeps its file) at a temporary folder
    /// before the first use of the database, and creates the shared tables there.
    /// </summary>
    internal static class TestDb
    {
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "renlenia-common-tests-" + Guid.NewGuid().ToString("N"));

        static TestDb()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "appdata"));
            RenleniaDb.Instance.OverwriteDatabase();
        }

        internal static void Init()
        {
        }

        internal static void DeleteRoot()
        {
            RenleniaDb.Instance.Close();
            Directory.Delete(Root, true);
        }

        private static long _nextId = 1000;

        /// <summary>
        /// A new sync folder on disk, registered through NSSandboxDAO.InitSandbox.
        /// </summary>
        internal static NSSandbox NewSandbox()
        {
            var id = System.Threading.Interlocked.Increment(ref _nextId);
            var dir = Path.Combine(Root, "box" + id);
            Directory.CreateDirectory(dir);
            var sandbox = new NSSandbox(id, id * 7, dir);
            NSSandboxDAO.InitSandbox(sandbox, new List<CapsOnPathBean>
            {
                new CapsOnPathBean(RenleniaPath.GetRoot(sandbox), SandboxACL.Caps.Read | SandboxACL.Caps.Write)
            });
            return sandbox;
        }
    }
}
