using System.Windows.Forms;

namespace Renlenia.Online.Installer
{
    public static class MessageBoxEx
    {
        /// <summary>
        /// Shows the message box modal to its owner window.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
