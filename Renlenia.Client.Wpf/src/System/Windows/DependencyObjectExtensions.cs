/*
 * Gets the native window handle behind a WPF object, or IntPtr.Zero when there is none.
 */
using System.Windows.Interop;

namespace System.Windows {
    public static class DependencyObjectExtensions
    {
        public static IntPtr GetHandle(this DependencyObject @this)
        {
            return (PresentationSource.FromDependencyObject(@this) as HwndSource)?.Handle ?? IntPtr.Zero;
        }

        /// <summary>
        /// Calls on a Window bind here, as the more specific overload.
        /// </summary>
        public static IntPtr GetHandle(this Window @this)
        {
            return new WindowInteropHelper(@this).Handle;
        }
    }
}
