/*
 * Downloads an installer package, checks its signature, runs it hidden and then offers to launch
 * the installed client. Load picks a URL and starts an async download; the completion handler
 * either retries over HTTP on a trust failure, shows a retry button, or hands the file to a
 * BackgroundWorker for verification, whose completion queues Install on the thread pool. One
 * button serves retry, launch and log packing, with its Tag holding the ActionType that
 * action_btn_Click dispatches on. The _isDownloading flag is shared by the download handlers and
 * FormClosing to decide whether a close must first cancel the transfer and whether the temp file
 * may be deleted.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Renlenia.Online.Installer
{
    using ICSharpCode.SharpZipLib.Zip;

    public partial class InstallerForm : Form
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(InstallerForm));
        /// <summary>
        /// Fixed for the form's lifetime, so every retry writes to the same path, and FormClosing
        /// knows which file to delete.
        /// </summary>
        private readonly string _targetFile;
        private readonly BackgroundWorker _bgSigVerifier;
        private readonly InstallerWebClient _webClient = new InstallerWebClient();

        private string _downloadUrl;
        private bool _isDownloading;
        /// <summary>
        /// The default value means no progress event has arrived yet; the first one stamps the
        /// start time used for the speed figure.
        /// </summary>
        private DateTime _startedAt;

        public InstallerForm()
        {
            InitializeComponent();

            Text = Localization.DialogTitleText;

            DisplayNormalStatus(Localization.PreparingToDownload);

            // Stays hidden until an outcome needs a user action.
            btnAction.Visible = false;

            _isDownloading = false;
            // The suffix gives the downloaded file an .exe extension, so Install can start it
            // directly.
            _targetFile = Path.GetTempFileName() + "_NsInstaller.exe";
            _bgSigVerifier = new BackgroundWorker
            {
                WorkerReportsProgress = false,
                WorkerSupportsCancellation = false
            };
            // The download is started from the UI thread and so is the worker, so these completion
            // and progress handlers run on the UI thread and touch controls directly.
            _bgSigVerifier.DoWork += OnVerifySignature;
            _bgSigVerifier.RunWorkerCompleted += OnVerifySignatureCompleted;
            _webClient.DownloadProgressChanged += DownloadProgressChanged;
            _webClient.DownloadFileCompleted += DownloadFileCompleted;

            Log.Info($"Current version is {Assembly.GetExecutingAssembly().GetName().Version}");
            Log.Info("Online installer started");
        }

        private void InstallerForm_Load(object sender, EventArgs e)
        {
            // Chosen once; retries and the HTTP fallback reuse this value.
            _downloadUrl = GetDownloadUrl();
            StartDownload();
        }

        private string GetDownloadUrl()
        {
            try
            {
                // The WPF link is used only when both checks pass; any exception from them falls
                // back to the WinForms link.
                return IsWpfVersionApplicable()
                    ? Config.WpfClientDownloadLink
                    : Config.WinFormsClientDownloadLink;
            }
            catch (Exception e)
            {
                Log.Error("Unable to check if WPF version applicable", e);
                return Config.WinFormsClientDownloadLink;
            }
        }

        private bool IsWpfVersionApplicable()
        {
            return OSInfoUtils.IsWin7OrLater && NetfxUtils.IsNet462OrLaterInstalled();
        }

        private void StartDownload(bool useHttps = true)
        {
            btnAction.Visible = false;

            progressBar.Style = ProgressBarStyle.Continuous;
            // A previous failed attempt may have left the bar full and red, so it is reset before
            // each attempt.
            progressBar.Value = progressBar.Minimum;
            ControlUtils.SetProgressBarColor(progressBar, ProgressBarColor.Green);

            var downloadUrl = useHttps ? _downloadUrl : _downloadUrl.Replace("https", "http");
            Log.Info("Download url is : " + downloadUrl);
            DownloadDesktopClient(new Uri(downloadUrl), _targetFile);
        }

        private void DownloadDesktopClient(Uri url, string targetFilePath)
        {
            _webClient.DownloadFileAsync(url, targetFilePath);
            Log.Info("Download started");
            // Set after the call returns; FormClosing reads it to veto a close while the transfer
            // runs.
            _isDownloading = true;
        }

        private void CancelDownload()
        {
            // Cancelling makes DownloadFileCompleted fire with Cancelled set, and that handler
            // performs the actual Close.
            _webClient?.CancelAsync();
        }

        private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Cleared first so the Close below passes through FormClosing instead of being vetoed
            // again.
            _isDownloading = false;
            if (e.Cancelled)
            {
                Log.Info("User canceled the download.");
                Close();
                return;
            }

            if (e.Error != null)
            {
                Log.Warn("Downloading installer package failed", e.Error);
                // Only a TrustFailure triggers the HTTP fallback; any other error, including one
                // on the HTTP attempt, ends in the retry state.
                if ((e.Error as WebException)?.Status == WebExceptionStatus.TrustFailure)
                {
                    Log.Warn("SSL error detected, switching the download url to HTTP...");
                    StartDownload(false);
                }
                else
                {
                    // DisplayErrorStatus may put a pack-logs action on the button; the lines after
                    // it overwrite that with retry, so this order decides which action the user
                    // gets.
                    DisplayErrorStatus(string.Format(Localization.DownloadFailed, Localization.NetworkDisconnected));
                    btnAction.Visible = true;
                    btnAction.Text = Localization.RetryButtonText;
                    btnAction.Tag = ActionType.RetryDownload;
                }
                return;
            }

            DisplayNormalStatus(Localization.VerifyingDownloadedFileText);
            // RunWorkerAsync throws if the worker is still busy, so a second completion during
            // verification is ignored instead.
            if (!_bgSigVerifier.IsBusy)
            {
                _bgSigVerifier.RunWorkerAsync(_targetFile);
            }
        }

        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;

            TimeSpan timeDiff;
            double speed = 0d;
            // Average speed since the first progress event: 5,000,000 bytes received 10 s after it
            // gives 500,000 bytes per second; the first event shows 0.
            if (_startedAt == default(DateTime))
            {
                _startedAt = DateTime.Now;
            }
            else
            {
                timeDiff = DateTime.Now - _startedAt;
                if (timeDiff.TotalSeconds > 0)
                    speed = e.BytesReceived / timeDiff.TotalSeconds;
            }

            var shortFormatSize = speed.ToShortFormatSize();
            DisplayNormalStatus(string.Format(Localization.ProgressDownloadingText,
                e.ProgressPercentage, shortFormatSize));
        }

        private void OnVerifySignatureCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork exceptions land here, for example when reading a certificate from a file that
            // has none; only the pack-logs action can follow, not retry.
            if (e.Error != null)
            {
                DisplayErrorStatus(string.Format(Localization.UnableVerifySignature));
                Log.Warn("Unable to verify signature", e.Error);
                return;
            }

            // Result is the bool set at the end of OnVerifySignature.
            if ((bool) e.Result)
            {
                Log.Info("Signature check passed.");
                DisplayNormalStatus(Localization.InstallingText);
                progressBar.Style = ProgressBarStyle.Marquee;
                // Install blocks until the installer process exits, so it runs off the UI thread
                // to keep the marquee bar animating.
                ThreadPool.QueueUserWorkItem((object _) =>
                {
                    Install(_targetFile);
                });
            }
            else
            {
                DisplayErrorStatus(string.Format(Localization.SignatureNotValid));
                Log.Warn("The downloaded file does not have a valid signature.");
                btnAction.Visible = true;
                btnAction.Text = Localization.RetryButtonText;
                btnAction.Tag = ActionType.RetryDownload;
            }
        }

        private void OnVerifySignature(object sender, DoWorkEventArgs e)
        {
            CertUtils.CheckAndInstallCodeSigningCA();

            // The path passed to RunWorkerAsync; this method runs on a worker thread and touches
            // no controls.
            var execFile = (string) e.Argument;
            bool verified = WinTrust.VerifyEmbeddedSignature(execFile);
            Log.Info("WinVerifyTrust = " + verified);
            var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(execFile);
            var commonNameMatches = VerifyCertCommonName(cert.Subject);
            Log.Info("commonNameMatches = " + commonNameMatches);
            // Both the embedded-signature check and the subject name check must pass.
            e.Result = verified && commonNameMatches;
        }

        internal static bool VerifyCertCommonName(string subject)
        {
            Log.Info("Cert.Subject = " + subject);
            // A value that holds a comma is quoted (a quote inside it doubled), so only commas outside quotes part the items.
            var items = Regex.Split(subject, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
            // For a subject such as CN="A, B", O=C the split yields CN="A, B" and O=C, keeping the
            // quoted comma inside the first item.
            foreach (var item in items)
            {
                if (item.Trim().StartsWith("CN="))
                {
                    var value = item.Trim().Substring(3).Trim();
                    // The length check stops a lone quote from counting as both opening and
                    // closing quote; unquoting turns "A, B" into A, B and doubled quotes into
                    // single ones.
                    if (value.Length > 1 && value.StartsWith("\"") && value.EndsWith("\""))
                        value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
                    // Only the first CN item is compared, with an exact, case-sensitive match; a
                    // subject without CN yields false.
                    return value.Equals("Example Software Co., Ltd.");
                }
            }

            return false;
        }

        private void Install(string targetPath)
        {
            Log.Info("Installing: " + targetPath);
            try
            {

                // The log path passed here is the same file UploadInstallErrorLog reads when
                // installation fails.
                var process = Process.Start(new ProcessStartInfo
                {
                    Arguments = $"/qn /Le \"{Config.InstallErrorLogFile}\"",
                    CreateNoWindow = true,
                    FileName = targetPath,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    ErrorDialog = false,
                    UseShellExecute = false
                });
                if (process == null)
                {
                    return;
                }

                process.WaitForExit();
                var exitCode = process.ExitCode;
                Log.Info($"Install process exit with code: {exitCode}");
                if (exitCode != 0)
                {
                    // A non-zero exit is turned into an exception so it takes the same reporting
                    // and log-upload path as a launch failure.
                    throw new Exception($"Install process terminated with non-success exit code: {exitCode} ");
                }

                // Runs on a thread-pool thread, so control updates are marshalled to the UI
                // thread.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    progressBar.Style = ProgressBarStyle.Continuous;
                    progressBar.Value = progressBar.Maximum;
                    DisplayNormalStatus(Localization.InstallSuccess);
                    btnAction.Text = Localization.LaunchButtonText;
                    btnAction.Tag = ActionType.Launch;
                    btnAction.Visible = true;
                }));
            }
            catch (Exception e)
            {
                Log.Fatal("Unable to install", e);
                try
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        DisplayErrorStatus(string.Format(Localization.InstallFailed, Localization.ContactService));
                    }));
                }
                catch (InvalidOperationException)
                {
                    // the form has already been closed
                }
                // Runs even when the form is already gone, since it does not touch controls.
                UploadInstallErrorLog(Config.InstallErrorLogFile);
            }
        }

        private void UploadInstallErrorLog(string filepath)
        {
            FileInfo fileInfo = new FileInfo(filepath);
            // A missing log file, or one above the size limit, is not sent.
            if (fileInfo.Exists && fileInfo.Length <= Config.LogFileUploadSizeLimit)
            {
                var ravenClient = new SharpRaven.RavenClient("https://public_key@sentry.example/1");
                string content = File.ReadAllText(filepath, Encoding.UTF8);
                // The whole log text is sent as the message of one Sentry event.
                ravenClient.Capture(new SharpRaven.Data.SentryEvent(content));
            }
        }

        private void action_btn_Click(object sender, EventArgs e)
        {
            var tag = btnAction.Tag;
            // A null or non-ActionType tag leaves the click without effect.
            if (tag is ActionType)
            {
                switch ((ActionType) tag)
                {
                    case ActionType.Launch:
                        LaunchDesktopClient();
                        break;
                    case ActionType.RetryDownload:
                        // Always starts over HTTPS, even if the failed attempt was the HTTP
                        // fallback.
                        StartDownload();
                        break;
                    case ActionType.PackLogs:
                        PackLogs();
                        break;
                }
            }
        }

        private static void PackLogs()
        {
            try
            {
                CriticalPackLogs();
            }
            catch (Exception e)
            {
                Log.Error("An unexpected exception occurred when packing log files.", e);
            }
        }

        private static void CriticalPackLogs()
        {
            // Without a logs directory the method returns before any dialog is shown.
            if (!Directory.Exists(Config.LogsDir)) return;
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                RestoreDirectory = true,
                Filter = @"zip files (*.zip)|*.*",
                FilterIndex = 1,
                Title = Localization.PackLogsDialogTitle,
                FileName = string.Format(Localization.PackLogsFileName, DateTime.Now.ToString("yyyyMMdd_HHmmss")),
            };
            if (saveFileDialog.ShowDialog() != DialogResult.OK) return;

            {
                string dest = saveFileDialog.FileName;
                var zipCreator = new FastZip();
                // Recurses into subdirectories; a null file filter adds every file under the logs
                // directory.
                zipCreator.CreateZip(dest, Config.LogsDir, true, null);
                OpenPathInExplorer(dest);
            }
        }

        public static void OpenPathInExplorer(string targetPath)
        {
            // The /select switch opens the containing folder with the new archive highlighted.
            var args = $"/select, \"{targetPath}\"";
            Process.Start(new ProcessStartInfo
            {
                Arguments = args,
                FileName = "explorer.exe",
                UseShellExecute = true,
                ErrorDialog = true,
                WindowStyle = ProcessWindowStyle.Normal,
            });
        }

        private void LaunchDesktopClient()
        {
            try
            {
                // Opens the client through its registered URI scheme; the form closes in the
                // finally block whether or not this succeeds.
                Process.Start("renlenia://telvenex/awake");
            }
            catch (Exception e)
            {
                Log.Error("Failed to launch RenleniaClient", e);
            }
            finally
            {
                Close();
            }
        }

        private void DisplayErrorStatus(string errorMsg)
        {
            lblStatus.ForeColor = System.Drawing.Color.Red;
            lblStatus.Text = errorMsg;
            progressBar.Style = ProgressBarStyle.Continuous;
            progressBar.Value = progressBar.Maximum;
            ControlUtils.SetProgressBarColor(progressBar, ProgressBarColor.Red);
            // Callers that want a retry action set the button after this call, replacing the
            // pack-logs action.
            if (Directory.Exists(Config.LogsDir))
            {
                btnAction.Visible = true;
                btnAction.Text = Localization.PackLogsButtonText;
                btnAction.Tag = ActionType.PackLogs;
            }
        }

        private void DisplayNormalStatus(string message)
        {
            lblStatus.ForeColor = System.Drawing.Color.Black;
            lblStatus.Text = message;
        }

        private void InstallerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The first close while downloading is always vetoed; choosing OK cancels the
            // transfer, and the completion handler closes the form again with the flag cleared.
            if (_isDownloading)
            {
                e.Cancel = true;
                var dr = MessageBoxEx.Show(this,
                    Localization.CancelInstallTipContent,
                    Localization.CancelInstallTipTitle,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question);
                if (dr == DialogResult.OK)
                {
                    CancelDownload();
                }
            }

            // While an installer still runs from the file, Windows refuses the delete, and the
            // exception is swallowed.
            if (!_isDownloading)
            {
                try
                {
                    if (File.Exists(_targetFile)) File.Delete(_targetFile);
                }
                catch
                {
                    // ignored
                }
            }
        }
    }
}
