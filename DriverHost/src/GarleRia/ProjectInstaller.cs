/*
 * Installer tooling picks this up and runs the service installers built in InitializeComponent.
 */
using System.ComponentModel;
using System.Configuration.Install;


namespace GarleRia
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            this.InitializeComponent();
        }
    }
}
