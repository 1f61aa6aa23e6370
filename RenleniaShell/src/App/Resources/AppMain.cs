/*
 * Holds a background namespace refresher, shell-extension name constants and a pipe-backed
 * download checker. NamespaceRefresher is a lazily built singleton that opens or creates a named
 * auto-reset event. Once EnsureStarted runs, it loops on a background thread, and each signal
 * reloads signed-in users and refreshes the namespace extension target, plus the desktop root when
 * that is the target. FileDownloader copies a file's bytes from the pipe client into a temporary
 * file while a cancellable progress dialog shows the percentage, then reports whether the byte
 * count matched the expected size. The constant classes supply verb, item type, overlay icon and
 * copy-hook names.
 */
using Renlenia.Common.Helpers;
using LogicNP.EZNamespaceExtensions;
using Renlenia.Common;
using Renlenia.NamespaceExt.NamedPipe;
using SyvoNor.Utils;
using Pri.LongPath;
using App.Resources;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace App.Resources
{
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(String str)
        {

        }
    }

    /// <summary>
    /// Owns the refresh thread. Because the event is named, any process that opens the same name
    /// can wake the loop by signaling it.
    /// </summary>
    sealed class NamespaceRefresher
    {
        private readonly global::System.Threading.Thread _refreshThread;
        /// <summary>
        /// Static, but assigned from the instance constructor. It stays null when opening or
        /// creating the event throws UnauthorizedAccessException, and that keeps EnsureStarted from
        /// starting the loop.
        /// </summary>
        private static global::System.Threading.EventWaitHandle _refreshEvent;
        private static readonly global::log4net.ILog Log = global::log4net.LogManager.GetLogger(typeof(NamespaceRefresher));
        /// <summary>
        /// Private so the only instance comes from the lazy singleton below; the event is opened
        /// before the thread exists, so the loop never starts without it.
        /// </summary>
        NamespaceRefresher()
        {
            InitializeRefreshEvent();
            // A background thread, so a loop still blocked in WaitOne does not keep the process
            // alive at exit.
            _refreshThread = new global::System.Threading.Thread(RefreshLoop) { Name = StringPool.ReadString(279), IsBackground = true };
        }

        /// <summary>
        /// Lazy in its default thread-safe mode builds the instance once, even when several threads
        /// ask for it at the same time.
        /// </summary>
        private static readonly global::System.Lazy<NamespaceRefresher> LazyInstance = new global::System.Lazy<NamespaceRefresher>(() => new NamespaceRefresher());
        public static NamespaceRefresher Instance { get { return LazyInstance.Value; } }
        public void EnsureStarted()
        {
            // Starts the loop only when the event exists and the thread is not yet running. The
            // loop never returns, so calls after the first start do nothing.
            if (_refreshEvent != null && !_refreshThread.IsAlive)
            {
                _refreshThread.Start();
            }
        }

        private void InitializeRefreshEvent()
        {
            try
            {
                // Opening first lets this process share an event that another process already
                // created under the same name.
                _refreshEvent = global::System.Threading.EventWaitHandle.OpenExisting(StringPool.ReadString(1));
            }
            catch (global::System.Threading.WaitHandleCannotBeOpenedException)
            {
                // Created unsignaled and auto-reset, so each signal releases one WaitOne and
                // resets. Several signals that arrive during a refresh collapse into a single
                // further pass.
                _refreshEvent = new global::System.Threading.EventWaitHandle(false, global::System.Threading.EventResetMode.AutoReset, StringPool.ReadString(1));
            }
            catch (global::System.UnauthorizedAccessException e)
            {
                // Only logged; the event field stays null and the refresh thread is never started.
                Log.Error(StringPool.ReadString(48), e);
            }
        }

        private void RefreshLoop()
        {
            while (true)
            {
                try
                {
                    // With no timeout, WaitOne blocks until the event is signaled and then returns
                    // true.
                    if (_refreshEvent.WaitOne())
                    {
                        global::SyvoNor.Utils.SignedInUsers.Reload();
                        // Runs before the comparison below, which reads
                        // ShellHelper.NamespaceExtTarget.
                        ShellHelper.RefreshNamespaceExtTarget(false);
                        if (NamespaceExtTarget.Desktop == ShellHelper.NamespaceExtTarget)
                        {
                            ShellHelper.RefreshDesktopNamespaceRoot();
                        }
                    }
                }
                catch (global::System.Exception e)
                {
                    // Every failure is logged and swallowed, so the loop goes back to waiting for
                    // the next signal instead of ending the thread.
                    Log.Fatal(StringPool.ReadString(186), e);
                }
            }
        }
    }
}
namespace Renlenia.NamespaceExt
{
    /// <summary>
    /// Verb strings that name context-menu commands. The new-file verbs are the file extensions
    /// themselves, for example docx for a Word file.
    /// </summary>
    public class MenuItemVerbConstants
    {
        public const string MenuItemVerbGetSharelink = "getShareLink";
        public const string MenuItemVerbViewFileHistory = "viewFileHistory";
        public const string MenuItemVerbSetPermission = "setPermission";
        public const string MenuItemVerbNewFolder = "newfolder";
        public const string MenuItemVerbViewBasicInfo = "viewBasicInfo";
        public const string MenuItemVerbOpenInWebBrowser = "openInWebBrowser";
        public const string MenuItemVerbOpenWith = "openWith";
        public const string MenuItemVerbAddBookmark = "addBookmark";
        public const string MenuItemVerbViewFolderUpdates = "viewFolderRecentUpdates";
        public const string MenuItemVerbViewRecentUpdates = "viewRecentUpdates";
        public const string MenuItemVerbDownloadFolder = "downloadFolder";
        public const string MenuItemVerbFreeUpFileSpace = "freeUpFileSpace";
        public const string MenuItemVerbFreeupFolderSpace = "freeUpFolderSpace";
        public const string MenuItemVerbSyncToLocal = "syncToLocal";
        public const string MenuItemVerbCancelJoin = "cancelJoin";
        public const string MenuItemVerbStopSync = "cancelSync";
        public const string MenuItemVerbNewWordFile = "docx";
        public const string MenuItemVerbNewPowerPointFile = "pptx";
        public const string MenuItemVerbNewExcelFile = "xlsx";
        public const string MenuItemVerbNewNgmFile = "ngm";
        public const string MenuItemVerbNewNolFile = "nol";
        public const string MenuItemVerbNewNbmxFile = "nbmx";
        public const string MenuItemVerbNewMdFile = "md";
        public const string MenuItemVerbNewTextFile = "txt";
        public const string MenuItemVerbDownloadFile = "downloadFile";
        public const string MenuItemVerbUploadFileImmediately = "uploadFileImmediately";
        public const string MenuItemVerbSendLinkToDesktop = "sendLinkToDesktop";
        public const string MenuItemVerbCompress = "compressFiles";
        public const string MenuItemVerbCreateNewFolder = "createNewFolder";
        public const string MenuItemVerbCompressFilesManualName = "compressFiles";
    }

    public class ItemTypeConstants
    {
        public const string File = "File";
        public const string Folder = "Folder";
        public const string Sandbox = "Sandbox";
    }

    /// <summary>
    /// File names of the icons used as shell overlays.
    /// </summary>
    public class OverlayIconNameConstants
    {
        public const string IconUpToDate = "RenleniaUpToDate.ico";
        public const string IconSyncing = "RenleniaSyncing.ico";
        public const string IconReadOnly = "RenleniaReadonly.ico";
        public const string IconLock = "RenleniaPending.ico";
        public const string IconOnline = "RenleniaOnline.ico";
    }

    public class CopyHookConstants
    {
        public const string CopyHookName = "RenleniaCopyHook";
        public const string CopyHookDescription = "Renlenia Folder Copy Hook Handler";
    }


    /// <summary>
    /// Downloads into a temporary file only to confirm that the full byte count arrives. Run
    /// removes the temp file when it finishes, whatever the outcome.
    /// </summary>
    public class FileDownloader
    {
        private readonly string _fullPath;
        private readonly long _fileSize;
        private readonly string _tempFilePath;
        private readonly Ookii.Dialogs.Wpf.ProgressDialog _progressDialog;

        public FileDownloader(string fullPath, long fileSize)
        {
            _fullPath = fullPath;
            _fileSize = fileSize;
            // The temp path is chosen up front from the expected size, so Run writes to it and
            // deletes it in one place.
            _tempFilePath = DirectoryUtils.GetNewTempFileName(fileSize);
            _progressDialog = new Ookii.Dialogs.Wpf.ProgressDialog();
        }

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(FileDownloader));
        public bool Start()
        {
            // A zero or negative size returns true with no download and no dialog. This also keeps
            // the percentage calculation in Run from dividing by zero.
            if (_fileSize <= 0)
            {
                return true;
            }
            _progressDialog.MinimizeBox = false;
            _progressDialog.WindowTitle = UiStrings.DIALOG_TITLE_DOWNLOADING;
            _progressDialog.Show();
            _progressDialog.ShowCancelButton = true;
            _progressDialog.ShowTimeRemaining = true;
            _progressDialog.Text = string.Format(UiStrings.DIALOG_LINE_OPERATION, Pri.LongPath.Path.GetFileName(_fullPath));
            // The description shows the destination as the directory part of the path that
            // MirrorHelper makes relative.
            _progressDialog.Description = string.Format(UiStrings.DIALOG_LINE_DESTINATION, Pri.LongPath.Path.GetDirectoryName(MirrorHelper.ToRelativePath(_fullPath)));
            _progressDialog.UseCompactPathsForText = true;
            _progressDialog.UseCompactPathsForDescription = true;
            _progressDialog.ProgressBarStyle = Ookii.Dialogs.Wpf.ProgressBarStyle.ProgressBar;
            // Run executes on the calling thread, so this call blocks until the copy ends or is
            // cancelled.
            return Run();
        }

        private bool Run()
        {
            try
            {
                // The using blocks close both streams before the length check below, so every
                // written byte has reached the file when it is measured.
                using (var stream = NsExtPipeClient.Instance.DownloadFileAsStream(_fullPath))
                using (var tempFileStream = Pri.LongPath.File.Open(_tempFilePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                {
                    long receivedBytes = 0;
                    // Reads in chunks of up to 4096 bytes. Read may return fewer, and only
                    // bytesRead bytes are written.
                    var buffer = new byte[4096];
                    int bytesRead;
                    while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // Checked before each chunk is written. Returning false still runs the
                        // finally block, which closes the dialog and deletes the temp file.
                        if (_progressDialog.CancellationPending)
                        {
                            return false;
                        }
                        tempFileStream.Write(buffer, 0, bytesRead);
                        receivedBytes += bytesRead;

                        // Integer percentage of the expected size. For example, 3000 of 12000
                        // bytes gives 300000 / 12000 = 25.
                        var progress = receivedBytes * 100 / _fileSize;
                        _progressDialog.ReportProgress((int)progress);
                    }
                }
                // True only when the bytes received equal the expected size, so a stream that ends
                // early yields false.
                return new Pri.LongPath.FileInfo(_tempFilePath).Length == _fileSize;
            }
            finally
            {
                // Runs on success, cancellation and exceptions alike. An exception from the pipe
                // or the file still propagates after this cleanup.
                _progressDialog?.Dispose();
                IOUtils.DeleteFileQuietly(_tempFilePath);
            }
        }
    }
}
