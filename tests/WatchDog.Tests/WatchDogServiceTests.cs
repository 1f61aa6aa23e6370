using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace WatchDog.Tests
{
    /// <summary>
    /// WatchDogService through the calls the pipe events make, on a stand-in client: a script that
    /// notes its process id and then becomes `sleep`.
    /// </summary>
    public class WatchDogServiceTests : IDisposable
    {
        private readonly string directory = Path.Combine(Path.GetTempPath(), "wd" + Guid.NewGuid().ToString("N").Substring(0, 6));
        private readonly string pidsFile;
        private readonly WatchDogService service = new WatchDogService();

        public WatchDogServiceTests()
        {
            Directory.CreateDirectory(directory);
            pidsFile = Path.Combine(directory, "pids");
        }

        private string Client(int seconds)
        {
            var script = Path.Combine(directory, "client.sh");
            // exec keeps the process id the script wrote, so the noted pid stays that of the
            // sleeping client and Dispose can kill it.
            File.WriteAllText(script, "#!/bin/sh\necho $$ >> '" + pidsFile + "'\nexec sleep " + seconds + "\n");
            // The script is started directly, so it must be executable before the service starts
            // it.
            Process.Start("chmod", "+x " + script).WaitForExit();
            return script;
        }

        private int[] Started(int atLeast)
        {
            // Polls up to 100 times, 100 ms apart, so about 10 seconds.
            for (var i = 0; i < 100; i++)
            {
                var pids = File.Exists(pidsFile)
                    ? File.ReadAllLines(pidsFile).Where(l => l.Length > 0).Select(int.Parse).ToArray()
                    : new int[0];
                if (pids.Length >= atLeast)
                {
                    return pids;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("the client was not started " + atLeast + " time(s)");
        }

        [Fact]
        public void ExitedClientIsStartedAgain()
        {
            service.ProcessPath = Client(1);
            service.Start();

            // Two distinct pids show that a second process was started, not the first one noted
            // twice.
            Assert.Equal(2, Started(2).Distinct().Count());
        }

        [Fact]
        public void ClientIsNotStartedAgainAfterStopRequest()
        {
            service.ProcessPath = Client(1);
            service.Start();
            Started(1);

            service.IsStopRequested = true;
            // Three seconds outlast the 1-second client, so a start after its exit would have
            // noted a second pid by now.
            Thread.Sleep(3000);

            Assert.Single(Started(1));
        }

        [Fact]
        public void RestartEndsTheClientAndStartsANewOne()
        {
            service.ProcessPath = Client(30);
            service.Start();
            var first = Started(1)[0];

            service.Restart();

            var pids = Started(2);
            Assert.NotEqual(first, pids[1]);
            // GetProcessById throws ArgumentException when no process has that id, so the first
            // client has ended.
            Assert.Throws<ArgumentException>(() => Process.GetProcessById(first));
        }

        public void Dispose()
        {
            // Set before Stop so the service does not start the client again when Stop ends it.
            service.IsStopRequested = true;
            service.Stop();
            foreach (var pid in File.Exists(pidsFile) ? File.ReadAllLines(pidsFile) : new string[0])
            {
                try
                {
                    // Kill every noted pid. ArgumentException means the process is already gone,
                    // and InvalidOperationException means it exited before Kill.
                    Process.GetProcessById(int.Parse(pid)).Kill();
                }
                catch (ArgumentException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }
            Directory.Delete(directory, true);
        }
    }
}
