using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace SyvoNor.Utils
{
    /// <summary>
    /// Watches a registry key (and its subkeys) on a background thread and raises RegChanged after
    /// each change that RegChangeNotifyFilter selects; a failure raises Error and ends the watch.
    /// </summary>
    public class RegistryMonitor : IDisposable
    {
        private const int KEY_QUERY_VALUE = 0x0001;
        private const int KEY_NOTIFY = 0x0010;
        private const int STANDARD_RIGHTS_READ = 0x00020000;

        /// <summary>
        /// Predefined keys have the high bit set. The unchecked cast gives a negative int, which
        /// IntPtr sign-extends on 64-bit as Windows expects for these handles.
        /// </summary>
        private static readonly IntPtr HKEY_CLASSES_ROOT = new IntPtr(unchecked((int)0x80000000));
        private static readonly IntPtr HKEY_CURRENT_USER = new IntPtr(unchecked((int)0x80000001));
        private static readonly IntPtr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((int)0x80000002));
        private static readonly IntPtr HKEY_USERS = new IntPtr(unchecked((int)0x80000003));

        private readonly IntPtr _hive;
        private readonly string _subKey;
        private readonly ManualResetEvent _terminate = new ManualResetEvent(false);
        private readonly object _threadLock = new object();
        private Thread _thread;

        public event EventHandler RegChanged;
        public event ErrorEventHandler Error;

        public RegChangeNotifyFilter RegChangeNotifyFilter { get; set; } =
            RegChangeNotifyFilter.Key | RegChangeNotifyFilter.Attribute | RegChangeNotifyFilter.Value |
            RegChangeNotifyFilter.Security;

        public RegistryMonitor(RegistryHive hive, string subKey)
        {
            switch (hive)
            {
                case RegistryHive.ClassesRoot: _hive = HKEY_CLASSES_ROOT; break;
                case RegistryHive.CurrentUser: _hive = HKEY_CURRENT_USER; break;
                case RegistryHive.LocalMachine: _hive = HKEY_LOCAL_MACHINE; break;
                case RegistryHive.Users: _hive = HKEY_USERS; break;
                default: throw new ArgumentException("The registry hive " + hive + " is not supported.", nameof(hive));
            }
            _subKey = subKey;
        }

        public void Start()
        {
            lock (_threadLock)
            {
                // A running monitor is left alone, so repeated Start calls are harmless.
                if (_thread != null)
                {
                    return;
                }
                // The event is reset so that a stopped monitor can start again.
                _terminate.Reset();
                _thread = new Thread(Monitor) { IsBackground = true, Name = "RegistryMonitor " + _subKey };
                _thread.Start();
            }
        }

        public void Stop()
        {
            lock (_threadLock)
            {
                var thread = _thread;
                // _thread is cleared before signalling, so a Start that follows creates a new
                // thread.
                _thread = null;
                if (thread == null)
                {
                    return;
                }
                _terminate.Set();
                // A Stop called from a RegChanged or Error handler runs on the monitor thread, and
                // joining that thread would deadlock.
                if (thread != Thread.CurrentThread)
                {
                    thread.Join();
                }
            }
        }

        public void Dispose()
        {
            // Stop comes first so the thread stops waiting on _terminate before it is closed.
            Stop();
            _terminate.Close();
        }

        /// <summary>
        /// After an error this thread ends but _thread stays set, so Start does nothing until Stop
        /// is called.
        /// </summary>
        private void Monitor()
        {
            try
            {
                var result = RegOpenKeyEx(_hive, _subKey, 0, STANDARD_RIGHTS_READ | KEY_QUERY_VALUE | KEY_NOTIFY,
                                          out var key);
                // The registry functions return their error code instead of setting the last
                // error.
                if (result != 0)
                {
                    throw new Win32Exception(result);
                }
                try
                {
                    using (var changed = new AutoResetEvent(false))
                    {
                        var handles = new WaitHandle[] { changed, _terminate };
                        // The registration fires once only, so it is made again on every pass.
                        while (!_terminate.WaitOne(0, true))
                        {
                            // The watch covers the whole subtree. In asynchronous mode the call
                            // returns at once and signals changed later.
                            result = RegNotifyChangeKeyValue(key, true, RegChangeNotifyFilter,
                                                             changed.SafeWaitHandle.DangerousGetHandle(), true);
                            if (result != 0)
                            {
                                throw new Win32Exception(result);
                            }
                            // Index 0 is changed. A signalled _terminate ends the loop at the next
                            // check.
                            if (WaitHandle.WaitAny(handles) == 0)
                            {
                                // RegChanged is raised on the monitor thread, not on the thread
                                // that called Start.
                                RegChanged?.Invoke(this, EventArgs.Empty);
                            }
                        }
                    }
                }
                finally
                {
                    RegCloseKey(key);
                }
            }
            catch (Exception e)
            {
                // Error is raised on the monitor thread, which then ends.
                Error?.Invoke(this, new ErrorEventArgs(e));
            }
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegOpenKeyEx(IntPtr hKey, string subKey, uint options, int samDesired,
                                               out IntPtr phkResult);

        [DllImport("advapi32.dll")]
        private static extern int RegNotifyChangeKeyValue(IntPtr hKey, bool bWatchSubtree,
                                                          RegChangeNotifyFilter dwNotifyFilter, IntPtr hEvent,
                                                          bool fAsynchronous);

        [DllImport("advapi32.dll")]
        private static extern int RegCloseKey(IntPtr hKey);
    }
}
