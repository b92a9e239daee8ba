/*
 * Main window view model: on construction it wires two keyboard commands, puts StartPage into the
 * MainRegion, loads the app config and applies its log level, then prepares the resource key
 * cache. Ctrl+Z is only forwarded as a payload-free ClickControlZEvent for whatever subscribes,
 * while F1 opens help. HandleUnhandledException logs the error, shows one of three messages chosen
 * by exception type, and then asks for the main window to close.
 */
using PelreNor.ViewModels;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using PelreNor.Models;
using PelreNor.Properties;
using PelreNor.Views;
using Unity;
using PelreNor.Models.Definitions;
using PelreNor.Events;
using System.Windows;

namespace PelreNor.ViewModels
{
    public class MainWindowViewModel
    {

        //---------------------------------
        // 
        // [Definition]
        // 
        //---------------------------------
        public ILogger logger;
        public Prism.Events.IEventAggregator eventAggregator;
        public IMessageWindowGenerator messageWindowGenerator;
        public ScreenManager screenManager;
        private AppConfigData appConfigData;
        private IUnityContainer container;

        public MainWindowViewModel(ILogger logger
            , IRegionManager regionManager
            , Prism.Events.IEventAggregator eventAggregator
            , ResourceManager resourceManager
            , IMessageWindowGenerator messageWindowGenerator
            , IUnityContainer container
            , AppConfigData appConfigData
            , ScreenManager screenManager
            )
        {
            this.logger = logger;
            this.eventAggregator = eventAggregator;
            this.messageWindowGenerator = messageWindowGenerator;
            this.container = container;
            this.appConfigData = appConfigData;
            this.screenManager = screenManager;

            // The command properties raise no change notification, so they must be assigned here
            // in the constructor, before any binding reads them.
            SetCommands();
            
            regionManager.RegisterViewWithRegion("MainRegion", typeof(StartPage));

            //------------------------
            // AppConfigData の 読み込み
            //------------------------
            FileManager fileManager = this.container.Resolve<FileManager>();
            // The log level is read only after this load, so it reflects the loaded config
            // whenever LoadAppConfig writes into the same AppConfigData instance injected here.
            fileManager.LoadAppConfig();
            logger.SetLogLevel(this.appConfigData.logLevel);

            //-------------------
            // KeyCache　の作成
            //--------------------
            resourceManager.PrepareKeyCache();
        }

        private void SetCommands()
        {
            this.ClickControlZDelegateCommand = new DelegateCommand(this.ClickControlZCommand);
            this.ClickF1DelegateCommand = new DelegateCommand(this.ClickF1Command);
        }

        public DelegateCommand ClickControlZDelegateCommand
        {
            get;
            private set;
        }

        public DelegateCommand ClickF1DelegateCommand
        {
            get;
            private set;
        }


        private void ClickControlZCommand()
        {
            this.logger.Debug("Click Control + Z");
            this.eventAggregator.GetEvent<ClickControlZEvent>().Publish();
        }

        private void ClickF1Command()
        {
            this.logger.Debug("Click F1");
            this.messageWindowGenerator.ShowHelp();
        }

        public void HandleUnhandledException(Exception exception)
        {
            this.logger.ErrorByException(exception);

            // Checks run in order: out-of-memory first, then EnvironmentBrokenException, and any
            // other type falls through to the general message; for example an
            // InvalidOperationException ends up showing message 9012.
            if(exception is OutOfMemoryException)
            {
                this.messageWindowGenerator.ShowMessage9011();
            }
            else if(exception is EnvironmentBrokenException)
            {
                this.messageWindowGenerator.ShowMessage9015();
            }
            else
            {
                this.messageWindowGenerator.ShowMessage9012();
            }
            
            // Published after the message call, so the close request always follows whichever
            // message was chosen.
            this.eventAggregator.GetEvent<CloseMainWindowEvent>().Publish();
        }

    }
}
