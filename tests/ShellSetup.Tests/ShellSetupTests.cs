using System;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Config;
using SyvoNor.Utils;
using Xunit;

namespace ShellSetup.Tests
{
    public class ShellSetupTests : IDisposable
    {
        /// <summary>
        /// The lock lives in the machine-wide application data folder, so it is shared with every
        /// test and any real install.
        /// </summary>
        private static readonly string LockDir = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Renlenia");
        private static readonly string LockFile = Path.Combine(LockDir, "UpdateMutex");

        private readonly MemoryAppender _log = new MemoryAppender();
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ShellSetupTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is recorded at construction, so Dispose removes LockDir only when this test created
        /// it.
        /// </summary>
        private readonly bool _madeLockDir = !Directory.Exists(LockDir);

        public ShellSetupTests()
        {
            // Log events go to an in-memory appender, so tests can assert on the messages Main
            // writes.
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(ShellExtensionInstaller).Assembly), _log);
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
            // File.Delete does not throw when the file is absent, which covers tests that never
            // create the lock.
            File.Delete(LockFile);
            if (_madeLockDir && Directory.Exists(LockDir)) {
                Directory.Delete(LockDir, true);
            }
        }

        private static void RunMain(params string[] args)
        {
            // Main is private and static, so it is reached by reflection. An exception it lets
            // escape arrives wrapped in TargetInvocationException.
            typeof(ShellExtensionInstaller).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                                           .Invoke(null, new object[] { args });
        }

        private bool Logged(string text)
        {
            return _log.GetEvents().Any(e => e.RenderedMessage.Contains(text));
        }

        private string Package()
        {
            var package = Path.Combine(_dir, "update.pkg");
            File.WriteAllText(package, "package");
            return package;
        }

        [Fact]
        public void MainWithoutAPackageCreatesAndLocksNothing()
        {
            RunMain();
            Assert.True(Logged("Zero args"));

            var missing = Path.Combine(_dir, "missing.pkg");
            // The path is passed wrapped in quotes, while the log line expects it bare, so Main
            // strips the quotes.
            RunMain("\"" + missing + "\"");
            Assert.True(Logged("File not exists: " + missing));
            Assert.False(File.Exists(LockFile));
            // A missing package must leave the temp folder empty and create no lock file.
            Assert.Empty(Directory.GetFileSystemEntries(_dir));
        }

        [Fact]
        public void MainStopsWhileTheUpdateLockIsHeld()
        {
            Directory.CreateDirectory(LockDir);
            // An existing UpdateMutex file, even an empty one, counts as a held lock.
            File.WriteAllText(LockFile, "");
            var package = Package();

            RunMain(package);

            Assert.True(Logged("Mutex file still exists."));
            Assert.False(Logged("Internal error"));
            // A lock this run did not take is left in place, and so is the package.
            Assert.True(File.Exists(LockFile));
            Assert.True(File.Exists(package));
        }

        [Fact]
        public void MainWithAPackageStopsAtTheHiddenBackupFolderNameAndReleasesTheLock()
        {
            Directory.CreateDirectory(LockDir);
            var package = Package();

            RunMain(package);

            // Single requires exactly one "Internal error" event.
            var error = _log.GetEvents().Single(e => e.RenderedMessage == "Internal error");
            Assert.IsType<InvalidOperationException>(error.ExceptionObject);
            Assert.Equal("The encoded string table is not shipped.", error.ExceptionObject.Message);
            // The lock is released even though the run failed partway.
            Assert.False(File.Exists(LockFile));
            Assert.Equal(new[] { package }, Directory.GetFileSystemEntries(_dir));
        }

        [Fact]
        public void DirectoryIsCopiedAndMovedWithItsContent()
        {
            var source = Path.Combine(_dir, "x64", "app");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "a.txt"), "a");
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");

            var copy = Path.Combine(_dir, "copy");
            Assert.True(SetupHelpers.CopyAppDirectory(source, copy));
            Assert.Equal("b", File.ReadAllText(Path.Combine(copy, "sub", "b.txt")));
            // Copying leaves the source in place. Moving, below, removes it.
            Assert.True(File.Exists(Path.Combine(source, "a.txt")));

            var moved = Path.Combine(_dir, "moved");
            Assert.True(SetupHelpers.MoveEntry(copy, moved));
            Assert.Equal("a", File.ReadAllText(Path.Combine(moved, "a.txt")));
            Assert.False(Directory.Exists(copy));

            // A platform folder's content moves up into the folder that holds it.
            Assert.True(SetupHelpers.MoveEntry(Path.Combine(_dir, "x64"), _dir));
            // Moving x64 onto its parent merges its content into the existing folder.
            Assert.Equal("b", File.ReadAllText(Path.Combine(_dir, "app", "sub", "b.txt")));
            Assert.False(Directory.Exists(Path.Combine(_dir, "x64")));
        }

        [Fact]
        public void FailedMoveIsReportedAsFalse()
        {
            // A missing source gives false rather than an exception, and nothing is created at the
            // destination.
            Assert.False(SetupHelpers.MoveEntry(Path.Combine(_dir, "missing"), Path.Combine(_dir, "dest")));
            Assert.False(Directory.Exists(Path.Combine(_dir, "dest")));
        }

        [Fact]
        public void VerifyFileRefusesAnUnsignedFile()
        {
            Assert.False(SetupHelpers.VerifyFile(Package()));
            // The test assembly itself is refused too, so the check is more than the file's
            // existence.
            Assert.False(SetupHelpers.VerifyFile(typeof(SetupHelpers).Assembly.Location));
        }
    }
}
