using System;
using System.Runtime.InteropServices;

namespace DriverClientLibrary.Utilities
{
    /// <summary>
    /// Loads and unloads filter drivers, as fltmc load/unload does.
    /// </summary>
    public sealed class FltmcManager
    {
        // HRESULT_FROM_WIN32(ERROR_SERVICE_ALREADY_RUNNING): the filter is loaded already.
        private const int AlreadyLoaded = unchecked((int)0x80070420);

        private static readonly Lazy<FltmcManager> lazyInstance = new Lazy<FltmcManager>(() => new FltmcManager());

        private FltmcManager()
        {
        }

        public static FltmcManager Instance => lazyInstance.Value;

        public void LoadFilter(string filterName)
        {
            int hr = NativeMethods.FilterLoad(filterName);
            // Loading a filter that is already loaded counts as success, so repeat or retried
            // loads do not throw. Any other negative HRESULT becomes an exception.
            if (hr < 0 && hr != AlreadyLoaded)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
        }

        public void UnloadFilter(string filterName)
        {
            int hr = NativeMethods.FilterUnload(filterName);
            // Unload has no such exception: every negative HRESULT throws.
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
        }
    }
}
