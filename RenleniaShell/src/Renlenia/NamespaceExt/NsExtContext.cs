/*
 * Process-wide context for the namespace extension. It tracks whether file extensions are hidden
 * and answers path questions about sandboxes. The hide-extension flag is read once at
 * construction, then read again whenever a registry monitor on a current-user key reports a value
 * change. Sandbox queries read a concurrent set that the pipe client fills, and the client is
 * asked only while the set is empty.
 */
using SyvoNor.Utils;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using App.Resources;
using Renlenia.Common;
using Renlenia.NamespaceExt.NamedPipe;
using Pri.LongPath;
using Convert = System.Convert;
using Timer = System.Threading.Timer;

namespace Renlenia.NamespaceExt
{
    public sealed class NsExtContext
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(NsExtContext));

        private readonly SyvoNor.Utils.RegistryMonitor _registryMonitor;
        /// <summary>
        /// Volatile, so a value stored by the change handler is seen by reads on other threads. It
        /// starts as true until the constructor reads the registry.
        /// </summary>
        private volatile bool _hideFileExt = true;
        /// <summary>
        /// Used as a concurrent set: only the keys are read here.
        /// </summary>
        private readonly ConcurrentDictionary<SandboxInfo, object> _sandboxInfoSet;
        public ConcurrentDictionary<SandboxInfo, object> SandboxInfoSet => _sandboxInfoSet;

        private static readonly NsExtContext DefaultInstance = new NsExtContext();
        public static NsExtContext Instance => DefaultInstance;
        public bool HideFileExt
        {
            get => _hideFileExt;
            private set => _hideFileExt = value;
        }

        /// <summary>
        /// The empty static constructor makes static initialization, including the singleton and
        /// its registry monitor, happen at first use of the type rather than at an earlier point
        /// the runtime chooses.
        /// </summary>
        static NsExtContext()
        {

        }
        NsExtContext()
        {
            _sandboxInfoSet = new ConcurrentDictionary<SandboxInfo, object>();
            // Read before the monitor starts, so the flag is correct even if no change ever
            // arrives.
            HideFileExt = SyvoNor.Utils.RegistryUtils.IsHideFileExtEnabled();
            _registryMonitor = new SyvoNor.Utils.RegistryMonitor(Microsoft.Win32.RegistryHive.CurrentUser, StringPool.ReadString(836));
            StartRegistryMonitor();
        }


        private void StartRegistryMonitor()
        {
            try
            {
                // Only value changes under the watched key raise RegChanged.
                _registryMonitor.RegChangeNotifyFilter = global::SyvoNor.Utils.RegChangeNotifyFilter.Value;
                _registryMonitor.RegChanged += new global::System.EventHandler(OnRegistryChanged);
                _registryMonitor.Error += new global::System.IO.ErrorEventHandler(OnRegistryMonitorError);
                _registryMonitor.Start();
                Log.Info(StringPool.ReadString(373));
            }
            catch (global::System.Exception e)
            {
                // The failure is only logged; HideFileExt then keeps the value read in the
                // constructor.
                Log.Error(StringPool.ReadString(422), e);
            }
        }

        private void OnRegistryMonitorError(object sender, global::System.IO.ErrorEventArgs e)
        {
            Log.Error(StringPool.ReadString(485), e.GetException());
            // After an error the monitor is stopped for good, and HideFileExt keeps its last value
            // for the rest of the process.
            StopRegistryMonitor();
        }

        private void OnRegistryChanged(object sender, global::System.EventArgs e)
        {
            Log.Info(StringPool.ReadString(552));
            // Any value change triggers a fresh read of the setting, rather than a check of what
            // changed.
            HideFileExt = SyvoNor.Utils.RegistryUtils.IsHideFileExtEnabled();
        }

        private void StopRegistryMonitor()
        {
            try
            {
                if (_registryMonitor != null)
                {
                    _registryMonitor.Stop();
                    // Removing a newly created delegate works because delegates compare equal by
                    // target and method.
                    _registryMonitor.RegChanged -= new global::System.EventHandler(OnRegistryChanged);
                    _registryMonitor.Error -= new global::System.IO.ErrorEventHandler(OnRegistryMonitorError);
                    _registryMonitor.Dispose();
                    Log.Info(StringPool.ReadString(615));
                }
            }
            catch (global::System.Exception e)
            {
                Log.Error(StringPool.ReadString(662), e);
            }
        }

        public bool IsPathASandboxRoot(string path)
        {
            {
                if (string.IsNullOrEmpty(path))
                {
                    return false;
                }
                // Refresh is tried only while the cache is empty.
                if (SandboxInfoSet.IsEmpty)
                {
                    RefreshSandboxInfoSet();
                }

                // An exact, case-insensitive match against each sandbox's local path. Sandboxes
                // with no path are skipped, and a folder inside a sandbox returns false. If the
                // refresh left the set empty, the result is false and the next call tries again.
                return SandboxInfoSet.Keys
                    .Select(sandboxInfo => sandboxInfo.Sandbox?.LocalAbsPath)
                    .Where(localPath => !string.IsNullOrEmpty(localPath))
                    .Any(localPath => localPath.Equals(path, StringComparison.OrdinalIgnoreCase));
            }
        }

        public bool IsPathInSharedSandboxRoots(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            if (SandboxInfoSet.IsEmpty)
            {
                RefreshSandboxInfoSet();
            }
            foreach (var sandboxInfo in SandboxInfoSet.Keys)
            {
                // Sandboxes with no sync rule and private sandboxes are skipped, so only shared,
                // synced roots count.
                if (sandboxInfo.SyncState == SandboxSyncState.RuleSyncNone)
                {
                    continue;
                }
                if (sandboxInfo.IsPrivate)
                {
                    continue;
                }
                var localAbsPath = sandboxInfo.Sandbox?.LocalAbsPath;
                // Returns on the first sandbox whose root contains the path.
                if (!string.IsNullOrEmpty(localAbsPath) && DirectoryUtils.IsDescendant(localAbsPath, path, true))
                {
                    return true;
                }
            }
            return false;
        }

        private void RefreshSandboxInfoSet()
        {
            try
            {
                // GetSandboxList refills SandboxInfoSet itself.
                NsExtPipeClient.Instance.GetSandboxList();
            }
            catch (Exception e)
            {
                // Failures are swallowed and logged only at debug level. Callers then see an empty
                // set and answer false.
                if (Log.IsDebugEnabled)
                    Log.Debug(StringPool.ReadString(723), e);
            }
        }
    }
}
