using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using log4net;

namespace SyvoNor.Utils
{
    public static class ProcessUtils
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ProcessUtils));

        /// <summary>
        /// Starts the process and, when waitForExit is set, waits for it to end. A failure to
        /// start, or a non-zero exit code when waiting, is logged and gives false.
        /// </summary>
        public static bool StartProcessAndHandleException(ProcessStartInfo startInfo, bool waitForExit)
        {
            try
            {
                // Disposing releases the Process object's handle; it does not stop the child.
                using (var process = Process.Start(startInfo))
                {
                    // Process.Start returns null when no new process was started.
                    if (process == null)
                    {
                        return false;
                    }
                    if (!waitForExit)
                    {
                        // When not waiting, true means only that the process started.
                        return true;
                    }
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                    {
                        Log.Warn("Process exited with code " + process.ExitCode + ": " + startInfo.FileName);
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.Error("Unable to start process: " + startInfo.FileName, e);
                return false;
            }
        }

        /// <summary>
        /// From a service running as LocalSystem: starts appPath on the desktop of the user logged
        /// in at the console, in that user's session and environment, and waits for it to exit.
        /// cmdLine is the arguments (or null); workDir null means the service's current directory.
        /// </summary>
        public static void StartProcessAsCurrentUserAndWait(string appPath, string cmdLine = null, string workDir = null, bool visible = true)
        {
            // WTSGetActiveConsoleSessionId returns this value when no session is attached to the
            // console.
            const uint InvalidSessionId = 0xFFFFFFFF;
            const int SecurityImpersonation = 2;
            const int TokenPrimary = 1;
            const uint CreateUnicodeEnvironment = 0x00000400;
            const uint CreateNoWindow = 0x08000000;
            const uint CreateNewConsole = 0x00000010;
            const int StartfUseShowWindow = 0x00000001;
            const uint Infinite = 0xFFFFFFFF;

            IntPtr sessionToken = IntPtr.Zero, userToken = IntPtr.Zero, environment = IntPtr.Zero;
            var processInfo = new ProcessInformation();
            try
            {
                var sessionId = WTSGetActiveConsoleSessionId();
                if (sessionId == InvalidSessionId)
                {
                    throw new InvalidOperationException("No user session at the console.");
                }
                // The chain stops at the first failing call, so the last-error code belongs to
                // that call. Out handles already obtained are closed in the finally block.
                if (!WTSQueryUserToken(sessionId, out sessionToken)
                    || !DuplicateTokenEx(sessionToken, 0, IntPtr.Zero, SecurityImpersonation, TokenPrimary, out userToken)
                    || !CreateEnvironmentBlock(out environment, userToken, false))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                var startupInfo = new StartupInfo
                {
                    cb = Marshal.SizeOf(typeof(StartupInfo)),
                    lpDesktop = @"winsta0\default",
                    dwFlags = StartfUseShowWindow,
                    wShowWindow = (short)(visible ? 5 : 0)
                };
                // Quoting appPath keeps a path with spaces as one token; cmdLine is appended
                // unchanged.
                var commandLine = "\"" + appPath + "\"" + (string.IsNullOrEmpty(cmdLine) ? "" : " " + cmdLine);
                // CreateEnvironmentBlock yields a Unicode block, so the Unicode flag is required.
                var flags = CreateUnicodeEnvironment | (visible ? CreateNewConsole : CreateNoWindow);
                // A StringBuilder is used because the native call may write into the command-line
                // buffer.
                if (!CreateProcessAsUser(userToken, appPath, new StringBuilder(commandLine), IntPtr.Zero, IntPtr.Zero, false,
                    flags, environment, workDir, ref startupInfo, out processInfo))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                // This blocks with no timeout until the child exits. The exit code is not read.
                WaitForSingleObject(processInfo.hProcess, Infinite);
            }
            finally
            {
                // processInfo stays zeroed when CreateProcessAsUser was not reached, so its
                // handles are skipped.
                foreach (var handle in new[] { processInfo.hThread, processInfo.hProcess, userToken, sessionToken })
                {
                    if (handle != IntPtr.Zero)
                    {
                        CloseHandle(handle);
                    }
                }
                if (environment != IntPtr.Zero)
                {
                    DestroyEnvironmentBlock(environment);
                }
            }
        }

        /// <summary>
        /// Field order and types must match the native STARTUPINFOW layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct StartupInfo
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
            public short wShowWindow, cbReserved2;
            public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct ProcessInformation
        {
            public IntPtr hProcess, hThread;
            public int dwProcessId, dwThreadId;
        }

        [DllImport("kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool DuplicateTokenEx(IntPtr existingToken, uint desiredAccess, IntPtr tokenAttributes,
            int impersonationLevel, int tokenType, out IntPtr newToken);

        [DllImport("userenv.dll", SetLastError = true)]
        private static extern bool CreateEnvironmentBlock(out IntPtr environment, IntPtr token, bool inherit);

        [DllImport("userenv.dll", SetLastError = true)]
        private static extern bool DestroyEnvironmentBlock(IntPtr environment);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CreateProcessAsUser(IntPtr token, string applicationName, StringBuilder commandLine,
            IntPtr processAttributes, IntPtr threadAttributes, bool inheritHandles, uint creationFlags, IntPtr environment,
            string currentDirectory, ref StartupInfo startupInfo, out ProcessInformation processInformation);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint WaitForSingleObject(IntPtr handle, uint milliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
