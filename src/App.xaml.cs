using PelreNor.Models;
using PelreNor.Models.Definitions;
using PelreNor.Properties;
using PelreNor.Views;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace PelreNor
{
    public partial class App : PrismApplication
    {
        private Mutex mutex = new Mutex(false, "PelreNor");

        protected override Window CreateShell()
        {
            return Container.Resolve<MainWindow>();
        }

        /// <summary>
        /// The keyboard's data, the screen's properties, the app config, the key resources, the
        /// logger and the event aggregator are each one instance for the whole program.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            var eventAggregator = new EventAggregator();
            containerRegistry.RegisterInstance<IEventAggregator>(eventAggregator);
            containerRegistry.RegisterInstance(eventAggregator);
            containerRegistry.RegisterInstance(new KeyboardData());
            containerRegistry.RegisterInstance(new PropertyData());
            containerRegistry.RegisterInstance(new AppConfigData());
            containerRegistry.RegisterSingleton<ResourceManager, ResourceManager>();
            containerRegistry.RegisterSingleton<ILogger, Logger>();
            containerRegistry.Register<IIOManager, IOManager>();
            containerRegistry.Register<IUSBDriver, USBDriver>();
            containerRegistry.Register<IMessageWindowGenerator, MessageWindowGenerator>();
            containerRegistry.RegisterForNavigation<StartPage>();
            containerRegistry.RegisterForNavigation<KeymapPage>();
            containerRegistry.RegisterForNavigation<FirmupPage>();
        }

        private void StartupCommand(object sender, StartupEventArgs e)
        {
            // Handlers are attached first so that failures during the rest of startup also reach
            // the main screen.
            SetUpForUnhandledException();

            GetMutex();

            // Any locale other than Japan falls through to the English interface.
            switch (ToolUtility.GetSystemLocale(false))
            {
                case SystemLocaleEnum.Japan:
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfoByIetfLanguageTag("ja");
                    break;
                case SystemLocaleEnum.OtherCountries:
                default:
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfoByIetfLanguageTag("en");
                    break;
            }
        }

        private void ExitCommand(object sender, ExitEventArgs e)
        {
            FreeMutex();
        }

        /// <summary>
        /// 多重起動をしたか確認し、もし多重起動なら警告を出して強制終了
        /// </summary>
        private void GetMutex()
        {
            // A zero timeout tests ownership without blocking, so a second copy learns at once
            // that the named mutex is already held.
            if (!this.mutex.WaitOne(0, false))
            {
                MessageBox.Show(PelreNor.Properties.Resources.MultipleStartUp_DetailLabel,
                                PelreNor.Properties.Resources.MultipleStartUp_WindowTitle);

                // The mutex is dropped here so that FreeMutex, which runs on exit, skips releasing
                // a mutex this copy never owned.
                mutex.Close();
                mutex = null;
                this.Shutdown();
            }
        }

        /// <summary>
        /// Mutexを開放する
        /// </summary>
        private void FreeMutex()
        {
            if (mutex != null)
            {
                mutex.ReleaseMutex();
                mutex.Close();
            }
        }

        private void SetUpForUnhandledException()
        {
            DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(Application_DispatcherUnhandledException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // This event may come from any thread, so the main window is read on its own thread.
            Current.Dispatcher.Invoke(() =>
            {
                var mw = Current.MainWindow as MainWindow;
                // This event cannot stop the process from ending; the exception object is passed on
                // only if it is an Exception, otherwise null is passed. Before the shell exists
                // there is no window to pass it to.
                mw?.viewModel.HandleUnhandledException(e.ExceptionObject as Exception);
            });
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            var mw = Current.MainWindow as MainWindow;
            // Before the shell exists, the exception is left unhandled and ends the program.
            if (mw == null)
            {
                return;
            }
            mw.viewModel.HandleUnhandledException(e.Exception);
            // Marking the exception handled keeps the application running after it reaches the
            // main window instead of terminating.
            e.Handled = true;
        }
    }
}
