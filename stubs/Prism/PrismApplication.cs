// Stand-in for the unserved Prism library: only the members that this project calls.
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Services.Dialogs;
using Unity;

namespace Prism.Unity
{
    /// <summary>
    /// Builds the Unity container when the application starts, makes it the ContainerLocator's,
    /// registers the container itself, the event aggregator, the region manager and the dialog
    /// service, then calls RegisterTypes, CreateShell, InitializeModules and OnInitialized in that
    /// order.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Initialize();
        }

        protected virtual void Initialize()
        {
            var container = new UnityContainerExtension(new UnityContainer());
            ContainerLocator.SetContainerExtension(container);
            container.RegisterInstance<IContainerExtension>(container);
            container.RegisterInstance<IContainerProvider>(container);
            container.RegisterInstance<IContainerRegistry>(container);
            // Made here, on the UI thread, so that UIThread subscribers are posted to it.
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterSingleton<IRegionManager, RegionManager>();
            container.RegisterSingleton<IDialogService, DialogService>();
            container.Register<IDialogWindow, DialogWindow>();

            RegisterTypes(container);
            var shell = CreateShell();
            if (shell != null)
            {
                RegionManager.SetRegionManager(shell, container.Resolve<IRegionManager>());
                MainWindow = shell;
            }
            InitializeModules();
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        /// <summary>
        /// May return null when the main window is made later.
        /// </summary>
        protected abstract Window CreateShell();

        protected virtual void InitializeModules()
        {
        }

        /// <summary>
        /// Shows the shell; an application that decides itself when to show its window overrides
        /// this.
        /// </summary>
        protected virtual void OnInitialized()
        {
            MainWindow?.Show();
        }
    }
}
