using System;
using System.Windows.Forms;

namespace Renlenia.Online.Installer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Logger.ConfigureFileAppender(Config.InstallerLogFile, Config.SentryDsn);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new InstallerForm());
        }
    }
}
