/*
 * Gets the handle of the HwndSource that shows a visual, or IntPtr.Zero when no HwndSource shows
 * it.
 */
using System.Windows.Interop;

namespace System.Windows.Media {
    public static class VisualExtensions
    {
        public static IntPtr GetHandle(this Visual @this)
        {
            return (PresentationSource.FromVisual(@this) as HwndSource)?.Handle ?? IntPtr.Zero;
        }
    }
}
