/*
 * Installs an update package whose path is the first argument. Main takes a file lock in the
 * all-users data folder, checks the package with SetupHelpers.VerifyFile and the external
 * SignVerify tool, and points the other version folders at the running one through NTFS junctions.
 * It then loads the package as an assembly, extracts its embedded manifest into a temp folder and
 * copies each listed item to its destination. Finally it runs the new version's installer and
 * moves leftovers aside. ExtractPackage must run before LaunchInstallation, because it sets
 * SvnVersion, which LaunchInstallation reads to name the new version folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using log4net;
using SyvoNor.Utils;
using Pri.LongPath;
using Directory = Pri.LongPath.Directory;
using File = Pri.LongPath.File;
using Path = Pri.LongPath.Path;

namespace ShellSetup
{
    internal class ShellExtensionInstaller
    {
        private static string SvnVersion;

        private const string RenleniaProgramDataDirName = "Renlenia";
        private const string AppDirName = "app";
        private const string ServiceDirName = "service";
        private const string ShellextDirName = "shellext";
        private const string DeleteWaitingDirName = "del";
        private const string IconsDirName = "icons";
        private const string VisuallizationDirName = "visualization";
        private const string UpdateDirName = "update";
        private const string TempDirName = "tmp";
        private const string BinDirName = "bin";
        private const string MaintenanceService = "MaintenanceService.exe";
        private const string SignVerify = "SignVerify.exe";
        private const string NTFSWatcher = "NTFSWatcher.exe";
        private const string UpdateResource = "UpdateResource.update.zip";
        private const string RenleniaShell = "RenleniaShell.dll";
        private const string ExplorerConfig = "explorer.exe.config";

        private static readonly ILog Logger = LogManager.GetLogger("Updater");

        /// <summary>
        /// Folder of the running executable. ExecuteVerification looks for SignVerify here, and
        /// LinkOtherVersionDirs skips it and makes junctions that point to it.
        /// </summary>
        private static readonly string RenleniaRoot =
            Path.GetDirectoryName(Application.ExecutablePath);

        /// <summary>
        /// Version folders are siblings of RenleniaRoot under this directory.
        /// </summary>
        private static readonly string RenleniaAppDir = Directory.GetParent(RenleniaRoot).FullName;

        /// <summary>
        /// Per-user roaming data folder; two LaunchInstallation entries are placed here.
        /// </summary>
        private static readonly string RenleniaUserWatcherDir =
            Path.Combine(
                         Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                         RenleniaProgramDataDirName);

        /// <summary>
        /// Machine-wide data folder. It holds the lock file, receives several LaunchInstallation
        /// entries, and is the source and target of the leftover moves in MigrateResource.
        /// </summary>
        private static readonly string AllUserWatcherDir =
            Path.Combine(
                         Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                         RenleniaProgramDataDirName);

        /// <summary>
        /// A plain file path used as a lock, not an operating-system mutex. While the file exists,
        /// Main refuses to start another installation.
        /// </summary>
        private static readonly String UpdateMutexName =
            Path.Combine(AllUserWatcherDir, "UpdateMutex");

        private static void Main(string[] args)
        {
            // Only args[0] is used; any further arguments are written to the log and nothing else.
            if (args == null || args.Length < 1) {
                Logger.Error("Zero args");
                return;
            }

            var sb = new StringBuilder("args:");
            foreach (var arg in args) {
                sb.Append("[");
                sb.Append(arg);
            }

            Logger.Info(sb.ToString());

            // Strips surrounding quotes and a trailing separator, so "\"C:\pkg\Update.dll\""
            // becomes C:\pkg\Update.dll. The result must name an existing file, not a folder.
            var sourcePath = args[0]?.Trim('"').TrimEnd(Path.DirectorySeparatorChar);
            if (string.IsNullOrEmpty(sourcePath) || !File.Exists(sourcePath)) {
                Logger.Error($"File not exists: {sourcePath}");
                return;
            }

            Logger.Info($"Installation begins for '{sourcePath}'");

            try {
                if (File.Exists(UpdateMutexName)) {
                    Logger.Info("Mutex file still exists.");
                    return;
                }

                // DeleteOnClose keeps the lock file alive only while this handle is open. It
                // therefore disappears when the using block exits, whether by an early return, a
                // normal finish or an exception caught below.
                using (File.Create(UpdateMutexName, 1, FileOptions.DeleteOnClose)) {
                    // The temp tree is a "tmp" folder beside the version folders under
                    // RenleniaAppDir.
                    var tmpRenleniaRootDir =
                        Path.Combine(RenleniaAppDir, TempDirName);
                    var tmpUserWatcherDir =
                        Path.Combine(tmpRenleniaRootDir, RenleniaProgramDataDirName);
                    var tmpPackageDir =
                        Path.Combine(tmpRenleniaRootDir, StringTable.Get(813));
                    var tmpAllUserWatcherDir =
                        Path.Combine(AllUserWatcherDir, RenleniaProgramDataDirName);

                    // Clears what earlier runs left behind, before these folders are reused as
                    // backup targets.
                    SetupHelpers.DeleteDirectory(tmpUserWatcherDir);
                    SetupHelpers.DeleteDirectory(tmpAllUserWatcherDir);

                    // Verification comes before any junction or extraction, so nothing on disk
                    // changes for a rejected package.
                    if (!VerifyPackage(sourcePath)) {
                        Logger.Warn("Invalid installation package.");
                        return;
                    }

                    Logger.Info("Preparing renlenia updating.");
                    // The user temp folder receives each real version folder that gets replaced by
                    // a junction.
                    LinkOtherVersionDirs(tmpUserWatcherDir);

                    if (!ExtractPackage(sourcePath, tmpPackageDir)) {
                        Logger.Error("Verification failure. Giving up installation.");
                        return;
                    }

                    // The finally removes the extracted files even when a copy throws. That
                    // exception then reaches the outer catch, so MigrateResource is skipped.
                    try {
                        LaunchInstallation(tmpPackageDir, RenleniaAppDir);
                    } finally {
                        SetupHelpers.DeleteDirectory(tmpPackageDir);
                    }
                    MigrateResource(sourcePath, tmpUserWatcherDir, tmpAllUserWatcherDir);

                    Logger.Info("Goodbye guys.");
                }
            } catch (Exception e) {
                Logger.Error("Internal error", e);
            }
        }

        /// <summary>
        /// Renames the package to ".bak" first. Main requires the given path to exist, so a second
        /// run with the same path stops there. All moves share one try, so the first failure skips
        /// the moves after it.
        /// </summary>
        private static void MigrateResource(string renleniaPackagePath,
                                            string tmpRenleniaUserWatcherDir,
                                            string tmpRenleniaAllUserWatcherDir)
        {
            try {
                File.Move(renleniaPackagePath, renleniaPackagePath + ".bak");

                // MoveToPath moves only top-level ".bak" files and folders whose path ends in a
                // backslash. Everything else stays where it is.
                MoveToPath(AllUserWatcherDir, tmpRenleniaAllUserWatcherDir);

                MoveToPath(RenleniaAppDir, tmpRenleniaUserWatcherDir);

                MoveToPath(
                           Path.Combine(AllUserWatcherDir, DeleteWaitingDirName),
                           tmpRenleniaAllUserWatcherDir);

                MoveToPath(
                           Path.Combine(AllUserWatcherDir, StringTable.Get(1152)),
                           tmpRenleniaAllUserWatcherDir);
            } catch (Exception e) {
                Logger.Error("Unable to migrate files", e);
            }
        }

        private static bool ExtractPackage(string packagePath, string targetDir)
        {
            // The package is a .NET assembly. It is loaded only to read its version and the
            // embedded manifest resource.
            var assemblyNow = Assembly.LoadFile(packagePath);
            SvnVersion = assemblyNow.GetName().Version.ToString(3);
            bool extracted;
            using (var manifestStream =
                        assemblyNow.GetManifestResourceStream(
                                                              "Updater.Resource.manifest.xml")) {
                // The stream is disposed once extraction finishes. The return value decides
                // whether Main goes on to LaunchInstallation.
                extracted = SetupHelpers.ExtractResource(manifestStream, targetDir);
            }
            if (extracted) {
                Logger.Debug(StringTable.Get(1295) + targetDir);
            }
            return extracted;
        }

        /// <summary>
        /// Both checks must pass: SetupHelpers.VerifyFile, then the SignVerify process. The
        /// existence check repeats Main's so that this method also works on its own.
        /// </summary>
        private static bool VerifyPackage(string packagePath)
        {
            if (!File.Exists(packagePath)) {
                Logger.Warn("Boot script doesn't exist.");
                return false;
            }

            if (Logger.IsDebugEnabled) {
                Logger.Debug("Boot script: " + packagePath);
            }
            if (!SetupHelpers.VerifyFile(packagePath)) {
                Logger.Warn(
                            $"Failed to verify '{packagePath}'. Giving up installation.");
                return false;
            }
            return ExecuteVerification(packagePath);
        }

        private static void LaunchInstallation(string packageDir, string appDir)
        {
            // Runs before the entry table is processed, so every entry is looked up in the package
            // root after the platform folder has been moved there.
            CopyTmpWatcherResources(packageDir);

            // Each entry names an item in the package, a destination folder, a name at that
            // destination and the copier used. Entries run in list order; a missing item is only
            // logged, while a copier that returns false throws. Entries already processed stay in
            // place.
            var entries = new List<CopyEntry>();
            // For example, with SvnVersion "3.2.1" the folder name is the table prefix followed by
            // "3.2.1", created under appDir by the first entry.
            var versionDirName = StringTable.Get(1534) + SvnVersion;
            entries.Add(new CopyEntry(StringTable.Get(1543), appDir, versionDirName,
                                      SetupHelpers.CopyAppDirectory));
            entries.Add(new CopyEntry(StringTable.Get(1152), AllUserWatcherDir, StringTable.Get(1152),
                                      SetupHelpers.MoveEntry));
            entries.Add(new CopyEntry(StringTable.Get(1550), appDir, string.Empty,
                                      SetupHelpers.MoveEntry));
            entries.Add(new CopyEntry(DeleteWaitingDirName, AllUserWatcherDir, DeleteWaitingDirName,
                                      SetupHelpers.MoveEntry));
            entries.Add(new CopyEntry(StringTable.Get(1557), RenleniaUserWatcherDir, StringTable.Get(1557),
                                      SetupHelpers.MoveEntry));
            entries.Add(new CopyEntry(StringTable.Get(1568), RenleniaUserWatcherDir, StringTable.Get(1568),
                                      SetupHelpers.MoveEntry));
            entries.Add(new CopyEntry(StringTable.Get(1595),
                                      Path.GetDirectoryName(Environment.SystemDirectory),
                                      StringTable.Get(1595),
                                      SetupHelpers.ReplaceSystemEntry));

            foreach (var entry in entries) {
                var source = Path.Combine(packageDir, entry.PackageName);
                // PackageName names the item inside the package and DestName names it at the
                // destination. An empty DestName puts the item directly into TargetDir.
                var dest = Path.Combine(entry.TargetDir, entry.DestName);
                if (!Directory.Exists(source) && !File.Exists(source)) {
                    Logger.Debug(entry.PackageName + StringTable.Get(1683));
                    continue;
                }
                if (!entry.Copier(source, dest)) {
                    throw new IOException(StringTable.Get(1634) + dest);
                }
            }

            var versionDir = Path.Combine(appDir, versionDirName);
            // The installer is expected inside the new version folder. If it is missing, or
            // SignVerify rejects it, the method returns before running it and before renaming the
            // config.
            var installer = Path.Combine(versionDir, StringTable.Get(1722));
            if (!File.Exists(installer)) {
                Logger.Warn(StringTable.Get(1753) + versionDir);
                return;
            }

            if (!ExecuteVerification(installer)) {
                Logger.Warn(StringTable.Get(1822));
                return;
            }

            // Runs hidden and waits for it to finish. A non-zero exit code is only logged and does
            // not stop the rename that follows. A null process means none was started, and the
            // rename is then skipped.
            using (var p =
                Process.Start(new ProcessStartInfo(installer) {
                                                                  WindowStyle =
                                                                      ProcessWindowStyle
                                                                          .Hidden
                                                              })) {
                if (p == null) {
                    return;
                }
                p.WaitForExit();
                if (p.ExitCode != 0) {
                    Logger.Warn(StringTable.Get(1927) + p.ExitCode);
                }
            }

            RenameCurrentExplorerConfig();
        }

        private static void CopyTmpWatcherResources(
            string renleniaPackageDir)
        {
            // The platform enum's name in lower case gives the folder name looked up in the
            // package.
            var platformDirName =
                SetupHelpers.GetPlatform().ToString().ToLower();

            Logger.Info($"Comming new version: {platformDirName}");

            SetupHelpers.MoveEntry(Path.Combine(renleniaPackageDir, platformDirName), renleniaPackageDir);
        }

        /// <summary>
        /// Does nothing if the source is missing and does not recurse. Each moved entry gets a
        /// random name, so repeated moves into the same destination cannot collide.
        /// </summary>
        private static void MoveToPath(string sourceDir, string destDir)
        {
            if (!Directory.Exists(sourceDir)) {
                return;
            }
            Directory.CreateDirectory(destDir);

            foreach (
                var path in Directory.GetFileSystemEntries(sourceDir, "*")) {
                if (Directory.Exists(path) && path.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) {
                    Directory.Move(path, Path.Combine(destDir, Path.GetRandomFileName()));
                }

                if (File.Exists(path) && path.EndsWith(".bak", StringComparison.OrdinalIgnoreCase)) {
                    File.Move(path, Path.Combine(destDir, Path.GetRandomFileName()));
                }
            }
        }

        private static bool ExecuteVerification(string scriptPath)
        {
            // A missing verifier counts as a failed check.
            var verifierPath = Path.Combine(RenleniaRoot, SignVerify);
            if (!File.Exists(verifierPath)) {
                return false;
            }

            var p =
                Process.Start(new ProcessStartInfo(
                                                   verifierPath,
                                                   $"\"{scriptPath}\"") {
                                                                            WindowStyle =
                                                                                ProcessWindowStyle
                                                                                    .Hidden
                                                                        });
            if (p == null) {
                return false;
            }
            p.WaitForExit();
            var ret = p.ExitCode == 0;
            p.Close();
            return ret;
        }

        /// <summary>
        /// Any exception counts as "not NTFS", which makes LinkOtherVersionDirs skip all linking.
        /// </summary>
        private static bool IsOnNtfs(string path)
        {
            try {
                return DirectoryUtils.IsOnNTFSPartition(path, true);
            } catch (Exception e) {
                Logger.Error(StringTable.Get(2122), e);
            }
            return false;
        }

        /// <summary>
        /// Junctions need NTFS. For each matching sibling of RenleniaRoot, a real folder is first
        /// moved into backupDir under a random name, and a junction pointing at RenleniaRoot is
        /// then created at its old path. Existing reparse points are not moved. A failure on one
        /// folder is logged and the loop goes on to the next.
        /// </summary>
        private static void LinkOtherVersionDirs(string backupDir)
        {
            Logger.Info(StringTable.Get(2201));
            if (!IsOnNtfs(RenleniaAppDir)) {
                return;
            }

            Directory.CreateDirectory(backupDir);
            foreach (var dir in Directory.GetDirectories(RenleniaAppDir, StringTable.Get(2272))) {
                // GetDirectories returns full paths, so this ordinal, case-insensitive match is
                // what keeps the running folder from being moved and linked to itself.
                if (string.Equals(dir, RenleniaRoot, StringComparison.OrdinalIgnoreCase)) {
                    continue;
                }
                try {
                    if (!NTFSUtils.IsReparsePoint(File.GetAttributes(dir))) {
                        Logger.Info(StringTable.Get(2281) + dir + StringTable.Get(2296) + backupDir);
                        Directory.Move(dir, Path.Combine(backupDir, Path.GetRandomFileName()));
                    }
                    Logger.Info(StringTable.Get(2315) + dir + StringTable.Get(2364) + RenleniaRoot);
                    JunctionPointUtils.Create(dir, RenleniaRoot, true);
                } catch (Exception e) {
                    Logger.Info(StringTable.Get(2383) + dir, e);
                }
            }
        }

        private static void RenameCurrentExplorerConfig()
        {
            var configPath = Path.Combine(RenleniaRoot, StringTable.Get(2448));
            try {
                // Appends ".bak". File.Move throws if the source is missing or the target already
                // exists; either case is only logged.
                File.Move(configPath, configPath + ".bak");
            } catch (Exception e) {
                Logger.Warn(StringTable.Get(2485) + configPath + StringTable.Get(2520), e);
            }
        }

        /// <summary>
        /// One row of the copy table in LaunchInstallation.
        /// </summary>
        private struct CopyEntry
        {
            public readonly string PackageName;
            public readonly string TargetDir;
            public readonly string DestName;
            public readonly FileCopier Copier;

            public CopyEntry(string packageName, string targetDir, string destName, FileCopier copier)
            {
                PackageName = packageName;
                TargetDir = targetDir;
                DestName = destName;
                Copier = copier;
            }
        }

        /// <summary>
        /// Returns false on failure, which makes LaunchInstallation throw an IOException for that
        /// destination.
        /// </summary>
        private delegate bool FileCopier(string src, string dest);
    }
}
