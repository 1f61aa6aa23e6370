using GarleRia;
using Microsoft.Win32;
using Xunit;

namespace DriverHost.Tests
{
    /// <summary>
    /// The protected path list that a PathCapsUpdated request writes to the filter's registry
    /// parameters (Mono keeps HKLM in files). Paths without a drive letter have no device name,
    /// so they are written as they come.
    /// </summary>
    public class PathCapsUpdatedTests
    {
        private const string ServiceKey = @"SYSTEM\CurrentControlSet\Services\AccessValidator";

        [Fact]
        public void PathListDropsEmptyEntriesAndPutsLongestFirst()
        {
            bool created = Registry.LocalMachine.OpenSubKey(ServiceKey) == null;
            try
            {
                Registry.LocalMachine.CreateSubKey(ServiceKey + @"\Parameters").Dispose();

                FilterDriverClient.Instance.NotifyPathCapsUpdated("[\"/srv/a\", \"\", null, \"/srv/ccc/ddd\", \"/srv/bb\"]");

                using (var key = Registry.LocalMachine.OpenSubKey(ServiceKey + @"\Parameters"))
                {
                    Assert.Equal(new[] { "/srv/ccc/ddd", "/srv/bb", "/srv/a" }, key.GetValue("PathProtectList"));
                }
            }
            finally
            {
                if (created)
                {
                    Registry.LocalMachine.DeleteSubKeyTree(ServiceKey, false);
                }
            }
        }
    }
}
