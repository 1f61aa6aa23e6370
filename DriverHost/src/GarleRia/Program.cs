using System.ServiceProcess;

namespace GarleRia
{
    internal static class Program
    {
        private static void Main()
        {
            ServiceBase.Run(new RenleniaDriverService());
        }
    }
}
