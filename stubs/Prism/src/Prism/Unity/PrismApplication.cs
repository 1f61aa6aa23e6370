// Stand-in for Prism.Unity.PrismApplication (Prism library): a WPF Application that builds a Unity
// container on startup, lets the application register its types, creates the shell and then calls
// OnInitialized.
using System.Windows;
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        /// <summary>
        /// Null until OnStartup has run.
        /// </summary>
        public IContainerProvider Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var extension = new UnityContainerExtension(new UnityContainer());
            Container = extension;
            RegisterTypes(extension);

            var shell = CreateShell();
            if (shell != null)
            {
                MainWindow = shell;
            }

            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        /// <summary>
        /// May return null for an application without a main window.
        /// </summary>
        protected abstract Window CreateShell();

        /// <summary>
        /// Shows the shell, if CreateShell gave one.
        /// </summary>
        protected virtual void OnInitialized()
        {
            MainWindow?.Show();
        }
    }
}
