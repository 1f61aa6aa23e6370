/*
 * Brings WPF windows to the front through Win32 calls and logs failures with log4net. The Window
 * overload makes the window visible and briefly topmost, then hands its native handle to the
 * IntPtr overload. That overload restores a minimised window, asks for the foreground and flashes
 * the caption. ShowAndActivate runs showing and activating on the window's dispatcher thread.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using log4net;

namespace Renlenia.Client.Wpf {
    public static class WindowExtensions {
        /// <summary>
        /// Win32 ShowWindow command that restores a minimised window.
        /// </summary>
        private const int SW_RESTORE = 9;
        private static readonly ILog _logger = LogManager.GetLogger(typeof(WindowExtensions));

        [DllImport("User32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("User32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        [DllImport("User32.dll")]
        private static extern bool FlashWindow(IntPtr hWnd, bool bInvert);

        public static bool ActivateWindow(this System.Windows.Window @this)
        {
            // A window with no HwndSource has no native handle yet, for example before it is first
            // shown, so nothing is activated and false is returned.
            if (@this == null || !(PresentationSource.FromVisual(@this) is HwndSource source))
                return false;

            var visibility = @this.Visibility;
            if (visibility != System.Windows.Visibility.Visible)
                @this.Visibility = System.Windows.Visibility.Visible;

            // Topmost is set around the activation so the window rises above others, then put
            // back. The Visibility set above is left as Visible.
            var stay = @this.Topmost;
            @this.Topmost = true;
            source.Handle.ActivateWindow();
            @this.Topmost = stay;
            return true;
        }

        public static void ActivateWindow(this IntPtr @this)
        {
            // ShowWindowAsync posts the restore and returns without waiting for it to finish.
            if (IsIconic(@this))
                ShowWindowAsync(@this, SW_RESTORE);

            var r = SetForegroundWindow(@this);
            // With bInvert true, the caption flashes once.
            FlashWindow(@this, true);
        }

        public static void ShowAndActivate(this System.Windows.Window window)
        {
            try {
                // The inner catch logs failures from Show or activation; the outer catch logs
                // failures from the dispatching itself.
                window.Dispatcher.Run(() => {
                    try {
                        window.Show();
                        window.ActivateWindow();
                    } catch (Exception e) {
                        _logger.Error("[Renlenia] Failed showing window: " + window.GetFriendlyWindowName(), e);
                    }
                });
            } catch (Exception e) {
                _logger.Error("[Renlenia] Failed showing window: " + window.GetFriendlyWindowName(), e);
            }
        }

        public static string GetFriendlyWindowName(this System.Windows.Window window)
        {
            var name = string.IsNullOrEmpty(window.Title) ? window.Title : window.GetType().Name;
            // A window named "MainWindow" is reported by its content's type name, or keeps that
            // name when Content is null.
            if (name == "MainWindow") {
                name = window.Content?.GetType().Name ?? name;
            }

            return name;
        }
    }
}
