/*
 * Changes a WinForms progress bar's colour by sending a native window message to its handle
 * through a P/Invoke of SendMessage.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Renlenia.Online.Installer
{
    public static class ControlUtils
    {
        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        
        public static void SetProgressBarColor(ProgressBar pBar, ProgressBarColor color)
        {
            // The enum value travels as wParam through its int value; lParam is unused.
            SendMessage(pBar.Handle, 1040, (IntPtr)(int) color, IntPtr.Zero);
        }
    }
}
