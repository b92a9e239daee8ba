/*
 * View model for the message window; it keeps the injected logger, event aggregator, message
 * generator and screen manager, and exposes a single command, F1, which logs the key press and
 * opens help by calling ShowHelp on the generator, as the main window's F1 does.
 */
using PelreNor.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using PelreNor.Models.Definitions;
using System.Windows;

namespace PelreNor.ViewModels
{
    class MessageWindowViewModel : BindableBase
    {
        //---------------------------------
        // 
        // [Definition]
        // 
        //---------------------------------
        private ILogger logger;
        public EventAggregator eventAggregator;
        public ScreenManager screenManager;
        private MessageWindowGenerator messageWindowGenerator;



        //---------------------------------
        // 
        // [Constructor]
        // 
        //---------------------------------
        public MessageWindowViewModel(ILogger logger
            , EventAggregator eventAggregator
            , MessageWindowGenerator messageWindowGenerator
            , ScreenManager screenManager
            )
        {
            this.logger = logger;
            this.eventAggregator = eventAggregator;
            this.messageWindowGenerator = messageWindowGenerator;
            this.screenManager = screenManager;

            // The command property is an auto-property without change notification, so it is
            // assigned in the constructor before any binding reads it.
            SetCommands();
        }


        private void SetCommands()
        {
            this.ClickF1DelegateCommand = new DelegateCommand(this.ClickF1Command);
        }

        public DelegateCommand ClickF1DelegateCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Logs before opening help, so the key press is recorded even if showing help fails.
        /// </summary>
        private void ClickF1Command()
        {
            this.logger.Debug("Click F1");
            this.messageWindowGenerator.ShowHelp();
        }

    }
}
