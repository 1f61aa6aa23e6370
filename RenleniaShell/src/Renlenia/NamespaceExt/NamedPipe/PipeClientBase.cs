/*
 * Base for named-pipe clients of the desktop client process. When built with the wake-up flag set,
 * each SendRequest first makes sure a process named RenleniaClient runs, starting the executable
 * hidden and retrying through RetryHelper, then sends through AbstractNamedPipeClient.
 * SendRequestAndGetResponseStream instead writes a request and hands the open pipe stream to the
 * caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using App.Resources;
using log4net;
using SyvoNor.NamedPipe;
using SyvoNor.Utils;
using Path = Pri.LongPath.Path;

namespace Renlenia.NamespaceExt.NamedPipe
{
    public abstract class PipeClientBase : AbstractNamedPipeClient
    {
        private const string DESKTOP_CLIENT_PROCESS_NAME = "RenleniaClient";
        private const string DESKTOP_CLIENT_PATH = "RenleniaClient.exe";

        private readonly bool _shouldWakeUpDesktopClient;

        protected PipeClientBase(string pipeName, bool shouldWakeUpDesktopClient) : base(pipeName)
        {
            _shouldWakeUpDesktopClient = shouldWakeUpDesktopClient;
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof(PipeClientBase));

        protected override NamedPipeFrame SendRequest(NamedPipeFrame request, bool readResponse)
        {
            if (_shouldWakeUpDesktopClient)
            {
                if (!EnsureDesktopClientRunning())
                {
                    logger.Warn("EnsureDesktopClientRunning return false, client not logged in or not running");
                    // Thrown without a message when EnsureDesktopClientRunning returns false; the
                    // request is then not sent.
                    throw new AppException();
                }
            }

            return base.SendRequest(request, readResponse);
        }

        /// <summary>
        /// Does not go through SendRequest, so no desktop-client check is made here. The returned
        /// stream stays open for the caller to read the response and dispose; any failure in
        /// connecting or writing comes out as IOException.
        /// </summary>
        protected FileStream SendRequestAndGetResponseStream(NamedPipeFrame request)
        {
            try
            {
                var handle = Connect(true);
                var fs = new FileStream(handle, FileAccess.ReadWrite, 4096, false);
                WriteRequest(request, fs);
                return fs;
            }
            catch (Exception e)
            {
                throw new IOException("Error when writing request to pipe.", e);
            }
        }

        private static bool EnsureDesktopClientRunning()
        {
            // Passes 5 and a three-second delay to RetryHelper. Each attempt that finds no process
            // starts another copy of the executable and throws AppException instead of returning
            // true.
            return RetryHelper.RetryWithDelay(() =>
            {
                var processInfo = Process.GetProcessesByName(DESKTOP_CLIENT_PROCESS_NAME);
                if (processInfo.Length > 0)
                {
                    // Give client the right to set foreground window
                    SetDesktopClientAsForegroundWindow(processInfo[0].Id);
                    return true;
                }

                // The executable is looked up in the parent of this assembly's folder.
                Process.Start(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)), DESKTOP_CLIENT_PATH), "-hidden");
                throw new AppException();
            }, 5, System.TimeSpan.FromSeconds(3));
        }

        private static void SetDesktopClientAsForegroundWindow(int processId)
        {
            // The foreground process can call the AllowSetForegroundWindow function to enable the calling process to set the foreground window.
            // The calling process can call AllowSetForegroundWindow with dwProcessId set to ASFW_ANY to enable any process to set the foreground window.
            if (!WinAPIUtils.AllowSetForegroundWindow(processId))
            {
                // A failed AllowSetForegroundWindow is only logged, with the last Win32 error, and
                // does not stop the request.
                if (logger.IsDebugEnabled)
                {
                    logger.Debug(string.Format("AllowSetForegroundWindow call failed. pid: {0}, errorcode: {1}", processId, Marshal.GetLastWin32Error()));
                }
            }
        }

        /// <summary>
        /// Checks for any process with that name, without starting one or waiting.
        /// </summary>
        public static bool IsDesktopClientRunning()
        {
            return Process.GetProcessesByName(DESKTOP_CLIENT_PROCESS_NAME).Any();
        }
    }
}
