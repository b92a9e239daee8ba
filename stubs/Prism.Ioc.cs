// Stand-in for Prism.Ioc and Prism.Unity (Prism.Core, Prism.Wpf, Prism.Unity), which NuGet does not serve here:
// only the members the program calls. The container itself is the real Unity package.
using System.Windows;
using System.Windows.Markup;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using Unity;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Unity")]

namespace Prism.Ioc
{
    /// <summary>Registers types with the application's container.</summary>
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance<T>(T instance);

        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;

        /// <summary>Makes the view reachable by RequestNavigate under its type name.</summary>
        IContainerRegistry RegisterForNavigation<TView>();
    }

    /// <summary>Resolves types from the application's container.</summary>
    public interface IContainerProvider
    {
        T Resolve<T>();
    }
}

namespace Prism.Unity
{
    internal class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        private readonly IUnityContainer container;

        public UnityContainerExtension(IUnityContainer container)
        {
            this.container = container;
        }

        public IContainerRegistry RegisterInstance<T>(T instance)
        {
            container.RegisterInstance(instance);
            return this;
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            container.RegisterSingleton<TFrom, TTo>();
            return this;
        }

        public IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>();
            return this;
        }

        public IContainerRegistry RegisterForNavigation<TView>()
        {
            container.RegisterType(typeof(object), typeof(TView), typeof(TView).Name);
            return this;
        }

        public T Resolve<T>() => container.Resolve<T>();
    }

    /// <summary>
    /// After the Startup event, makes a Unity container, lets the application register its types,
    /// then creates the shell and shows it.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        public IContainerProvider Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var unityContainer = new UnityContainer();
            var extension = new UnityContainerExtension(unityContainer);
            Container = extension;
            ViewModelLocator.ViewModelFactory = type => unityContainer.Resolve(type);
            unityContainer.RegisterSingleton<IRegionManager, RegionManager>();
            RegisterTypes(extension);
            var shell = CreateShell();
            if (shell != null)
            {
                MainWindow = shell;
                shell.Show();
            }
        }

        protected abstract Window CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
