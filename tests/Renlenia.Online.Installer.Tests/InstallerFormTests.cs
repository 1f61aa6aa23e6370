using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using RenleniaPackageServer;
using Xunit;

namespace Renlenia.Online.Installer.Tests
{
    /// <summary>
    /// Signs the stand-in full installer twice under a test root that only this run's Mono
    /// trusts (XDG_CONFIG_HOME moves Mono's user certificate store and the installer's logs into a
    /// temporary folder), and configures the log as Main does.
    /// </summary>
    public class SignedPackages : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "renlenia-004-" + Guid.NewGuid().ToString("N"));
        public string Good => Path.Combine(Root, "good");
        public string Other => Path.Combine(Root, "other");
        public string Record => Path.Combine(Root, "xdg", "RenleniaFullInstaller", "installed.log");

        public SignedPackages()
        {
            // Set before signing and logging so the certificate store and installer logs land
            // under Root, and the in-process installer sees it too.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "xdg"));
            Sign(Good, null);
            Sign(Other, "Other Software Co., Ltd.");
            Logger.ConfigureFileAppender(Config.InstallerLogFile, Config.SentryDsn);
        }

        private void Sign(string folder, string commonName)
        {
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "stubs"))) repo = Path.GetDirectoryName(repo);
            string script = Path.Combine(repo, "stubs", "RenleniaPackageServer", "sign-installer.sh");
            string standIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RenleniaFullInstaller.exe");
            string args = $"\"{script}\" \"{standIn}\" \"{Path.Combine(Root, "certs")}\" \"{Path.Combine(folder, "RenleniaWindowsWinform_Full.exe")}\"";
            // Other gets a different common name, which the installer must refuse.
            if (commonName != null) args += $" \"{commonName}\"";
            var start = new ProcessStartInfo("bash", args) { UseShellExecute = false };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Root, "xdg");
            using (Process p = Process.Start(start))
            {
                p.WaitForExit();
                // A failed signing fails the fixture, and so every test in the class.
                Assert.Equal(0, p.ExitCode);
            }
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }

    public class InstallerFormTests : IClassFixture<SignedPackages>
    {
        private readonly SignedPackages _packages;

        public InstallerFormTests(SignedPackages packages)
        {
            _packages = packages;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Runs InstallerForm as Main does until its action button shows, and returns the status
        /// text and the button text.
        /// </summary>
        private static (string status, string button) RunInstaller(int port)
        {
            // Config.PackageServer is static, so it is set before the form is created.
            Config.PackageServer = $"http://127.0.0.1:{port}/";
            string status = null, button = null;
            var done = new ManualResetEvent(false);
            Action run = () =>
            {
                var form = new InstallerForm();
                // After 60 seconds the form closes anyway; the button is then null if still
                // hidden.
                var deadline = DateTime.Now.AddSeconds(60);
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                // Windows Forms timers tick on the UI thread, so reading the controls here is
                // allowed; it polls every 200 ms.
                timer.Tick += (s, e) =>
                {
                    Control btn = form.Controls["btnAction"];
                    string text = btn.Text;
                    if (btn.Visible && (text == Localization.LaunchButtonText || text == Localization.RetryButtonText)
                        || DateTime.Now > deadline)
                    {
                        timer.Stop();
                        status = form.Controls["lblStatus"].Text;
                        button = btn.Visible ? text : null;
                        // Closing ends Application.Run, so done.Set then frees the waiting test
                        // thread.
                        form.Close();
                    }
                };
                timer.Start();
                Application.Run(form);
                done.Set();
            };
            UiThread.Add(run);
            // Blocks the test thread until the form has closed on the UI thread.
            done.WaitOne();
            return (status, button);
        }

        /// <summary>
        /// Mono's Windows Forms serves message loops of one thread only, so every form runs on this one.
        /// </summary>
        private static readonly BlockingCollection<Action> UiThread = StartUiThread();

        private static BlockingCollection<Action> StartUiThread()
        {
            var jobs = new BlockingCollection<Action>();
            var thread = new Thread(() =>
            {
                // Jobs run one after another, so two forms never run at once.
                foreach (Action job in jobs.GetConsumingEnumerable()) job();
            }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return jobs;
        }

        /// <summary>
        /// One line per install; a missing record counts as zero. The count builds up across tests,
        /// hence before-and-after checks.
        /// </summary>
        private int Installs() => File.Exists(_packages.Record) ? File.ReadAllLines(_packages.Record).Length : 0;

        [Fact]
        public void DownloadsVerifiesInstallsAndOffersLaunch()
        {
            int before = Installs();
            int port = FreePort();
            using (var server = new PackageServer(port, _packages.Good))
            {
                server.Start();
                var (status, button) = RunInstaller(port);
                Assert.Equal(Localization.InstallSuccess, status);
                Assert.Equal(Localization.LaunchButtonText, button);
            }
            Assert.Equal(before + 1, Installs());
            Assert.Contains("install_error.log", File.ReadAllText(_packages.Record));
        }

        [Fact]
        public void FileSignedByAnotherNameIsRefusedWithRetry()
        {
            int before = Installs();
            int port = FreePort();
            using (var server = new PackageServer(port, _packages.Other))
            {
                server.Start();
                var (status, button) = RunInstaller(port);
                Assert.Equal(Localization.SignatureNotValid, status);
                Assert.Equal(Localization.RetryButtonText, button);
            }
            Assert.Equal(before, Installs());
        }

        [Fact]
        public void ServerDownGivesRetry()
        {
            // Nothing listens on this port, so the download fails to connect.
            var (status, button) = RunInstaller(FreePort());
            Assert.Equal(string.Format(Localization.DownloadFailed, Localization.NetworkDisconnected), status);
            Assert.Equal(Localization.RetryButtonText, button);
        }

        [Fact]
        public void TamperedOrUnsignedFileFailsTheSignatureCheck()
        {
            string signed = Path.Combine(_packages.Good, "RenleniaWindowsWinform_Full.exe");
            Assert.True(WinTrust.VerifyEmbeddedSignature(signed));

            string tampered = Path.Combine(_packages.Root, "tampered.exe");
            byte[] bytes = File.ReadAllBytes(signed);
            // Flips one byte a quarter of the way in, e.g. byte 1000 of a 4000-byte file, XOR
            // 0xFF.
            bytes[bytes.Length / 4] ^= 0xFF;
            File.WriteAllBytes(tampered, bytes);
            Assert.False(WinTrust.VerifyEmbeddedSignature(tampered));

            string unsigned = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RenleniaFullInstaller.exe");
            Assert.False(WinTrust.VerifyEmbeddedSignature(unsigned));
        }

        [Theory]
        [InlineData("CN=\"Example Software Co., Ltd.\", O=\"Example Software Co., Ltd.\", C=CN", true)]
        [InlineData("C=CN, O=Example, CN=\"Example Software Co., Ltd.\"", true)]
        [InlineData("CN=\"Example Software Co., Ltd. Evil\", O=Example", false)]
        [InlineData("CN=Example Software Co., O=Ltd.", false)]
        [InlineData("CN=\"Example Software Co., Ltd.\"\"\", O=Example", false)]
        [InlineData("O=\"x, CN=Example Software Co., Ltd.\", CN=Other", false)]
        [InlineData("O=\"Example Software Co., Ltd.\"", false)]
        public void OnlyTheExpectedSignerPasses(string subject, bool passes)
        {
            Assert.Equal(passes, InstallerForm.VerifyCertCommonName(subject));
        }
    }
}
