using System;
using System.IO;
using System.Linq;
using Renlenia.Client.Wpf.Infrastructure;
using RenleniaClient.Upgrade;
using Xunit;

namespace Renlenia.Client.Wpf.Tests
{
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// xunit builds a new instance per test, so each test gets its own root.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "wpf-tests-" + Guid.NewGuid().ToString("N"));

        public UpdateTests()
        {
            Directory.CreateDirectory(_root);
        }

        private string Dir(params string[] parts)
        {
            // Creates the whole chain under the root and returns it; existing folders are left as
            // they are.
            var path = Path.Combine(new[] { _root }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return path;
        }

        [Fact]
        public void TempDirectoryStartsEmptyAndIsErasedOnDispose()
        {
            var path = Path.Combine(_root, "temp");
            // Pre-filled so the test shows TempDirectory clears old content on creation.
            File.WriteAllText(Path.Combine(Dir("temp"), "old.txt"), "old");

            using (var temp = new TempDirectory(path))
            {
                Assert.Empty(Directory.GetFileSystemEntries(temp.Path));
            }

            Assert.False(Directory.Exists(path));
        }

        [Fact]
        public void TempDirectoryMoveReplacesTargetAndMakesItsParent()
        {
            var target = Path.Combine(_root, "apps", "new", "bin.v1.0.0");
            // A stale file in the target shows Move replaces the folder instead of merging into
            // it.
            File.WriteAllText(Path.Combine(Dir("apps", "new", "bin.v1.0.0"), "stale.txt"), "stale");
            using (var temp = new TempDirectory(Path.Combine(_root, "unzip")))
            {
                File.WriteAllText(Path.Combine(Dir("unzip", "pkg"), "app.exe"), "exe");

                // A missing source gives false and creates nothing at the destination.
                Assert.False(temp.Move("missing", Path.Combine(_root, "elsewhere", "x")));
                Assert.True(temp.Move("pkg", target));
            }

            Assert.Equal(new[] { "app.exe" }, Directory.GetFiles(target).Select(Path.GetFileName));
        }

        [Fact]
        public void VersionFoldersFollowThePrefixRule()
        {
            Dir("apps", "Viewer", "bin.v1.2.10");
            Dir("apps", "Viewer", "bin.v1.10.0");
            Dir("apps", "Viewer", "bin.v2.0");
            Dir("apps", "Viewer", "other.v9.9.9");
            var task = new SimpleUpdateTask(Path.Combine(_root, "apps"), "Viewer");

            // Versions compare numerically, so 1.10.0 beats 1.2.10; bin.v2.0 is not picked, and
            // other.v9.9.9 lacks the bin. prefix.
            Assert.Equal(new Version(1, 10, 0), task.GetMaxVersion());
            Assert.Equal(Path.Combine(_root, "apps", "Viewer", "bin.v1.10.0"), task.GetMaxVersionDirectory());

            // Only bin.v1.2.10, the lower matching version, is removed; the other two folders
            // stay.
            task.DeleteOldVersions();
            Assert.Equal(new[] { "bin.v1.10.0", "bin.v2.0", "other.v9.9.9" },
                Directory.GetDirectories(Path.Combine(_root, "apps", "Viewer")).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void WithoutBinPrefixTheNameIsThePrefix()
        {
            Dir("plugins", "bin.v3.0.0");
            // With false the prefix is "Plugin.v" rather than "bin.v", so bin.v3.0.0 is not found.
            var task = new SimpleUpdateTask(Path.Combine(_root, "plugins"), "Plugin", false);
            Assert.Null(task.GetMaxVersionDirectory());

            Dir("plugins", "Plugin.v1.0.1");
            Assert.Equal(Path.Combine(_root, "plugins", "Plugin.v1.0.1"), task.GetMaxVersionDirectory());
        }

        [Fact]
        public void UpdateDownloadsANewerVersionAndStopsAtTheUnpacker()
        {
            Dir("apps", "Viewer", "bin.v1.0.0");
            var package = Path.Combine(_root, "package.zip");
            File.WriteAllText(package, "zip");
            var task = new SimpleUpdateTask(Path.Combine(_root, "apps"), "Viewer");

            // The package downloads; unpacking needs the archiver path, a hidden string, so it fails.
            Assert.False(task.Update(new UpdateInfo { Version = new Version(1, 1, 0), Url = new Uri(package).AbsoluteUri }));
            // After the failed update the old folder is still the highest version.
            Assert.Equal(new Version(1, 0, 0), task.GetMaxVersion());
            // The temporary unpack folder is gone even though unpacking failed.
            Assert.Empty(Directory.GetFileSystemEntries(Path.GetTempPath(), "ViewerTempFolder*"));
        }

        public void Dispose()
        {
            if (Directory.Exists(_root))
            {
                Directory.Delete(_root, true);
            }
        }
    }
}
