// Stand-in for the full Renlenia client installer (an MSI-style setup that the online installer
// downloads, verifies and runs as `/qn /Le <error log>`). It installs nothing: it records that it
// ran, with its arguments, in <ApplicationData>/RenleniaFullInstaller/installed.log and exits 0.
// Other arguments are refused with exit code 1639 (invalid command line), written to stderr.
using System;
using System.IO;

namespace RenleniaFullInstaller
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3 || args[0] != "/qn" || args[1] != "/Le")
            {
                Console.Error.WriteLine("Usage: RenleniaFullInstaller /qn /Le <error log>");
                return 1639;
            }

            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "RenleniaFullInstaller");
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, "installed.log"),
                $"{DateTime.Now:s} installed silently, error log {args[2]}{Environment.NewLine}");
            return 0;
        }
    }
}
