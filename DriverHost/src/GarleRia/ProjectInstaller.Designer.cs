namespace GarleRia {
    using System.ComponentModel;
    using System.Configuration.Install;
    using System.ServiceProcess;

    using DriverHost;

    public partial class ProjectInstaller {
        private IContainer components = null;

        private ServiceProcessInstaller garleRiaProcessInstaller;
        private ServiceInstaller garleRiaInstaller;

        private void InitializeComponent() {
            this.garleRiaProcessInstaller = new ServiceProcessInstaller();
            this.garleRiaInstaller = new ServiceInstaller();

            this.garleRiaProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.garleRiaProcessInstaller.Password = null;
            this.garleRiaProcessInstaller.Username = null;

            this.garleRiaInstaller.Description = EmbeddedStrings.GetString(3013);
            this.garleRiaInstaller.DisplayName = EmbeddedStrings.GetString(3122);
            this.garleRiaInstaller.ServiceName = EmbeddedStrings.GetString(949);
            this.garleRiaInstaller.StartType = ServiceStartMode.Automatic;

            this.Installers.AddRange(new Installer[] {
                this.garleRiaProcessInstaller,
                this.garleRiaInstaller
            });
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
