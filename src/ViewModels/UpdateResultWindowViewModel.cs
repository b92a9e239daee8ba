/*
 * Backs the update result window with one command that logs an F1 click and opens help through the
 * message window generator, keeping the logger, aggregator and screen manager in public fields.
 */
using Prism.Mvvm;
using PelreNor.Models;
using System.Windows;
using System.Windows.Controls;
using PelreNor.Events;
using Prism.Events;
using Prism.Commands;

namespace PelreNor.ViewModels {
    public class UpdateResultWindowViewModel : BindableBase {
        public ILogger logger;
        public EventAggregator eventAggregator;
        public ScreenManager screenManager;
        MessageWindowGenerator messageWindowGenerator;

        public UpdateResultWindowViewModel(
            ILogger logger,
            EventAggregator eventAggregator,
            MessageWindowGenerator messageWindowGenerator,
            ScreenManager screenManager) {
            this.logger = logger;
            this.eventAggregator = eventAggregator;
            this.messageWindowGenerator = messageWindowGenerator;
            this.screenManager = screenManager;

            // The command is created in the constructor so it exists before the window binds to
            // it.
            SetCommands();
        }
        private void SetCommands() {
            ClickF1DelegateCommand = new DelegateCommand(ClickF1Command);
        }

        #region CommandDelegate
        /// <summary>
        /// Bound through ClickF1DelegateCommand; it writes a debug entry before opening the help.
        /// </summary>
        private void ClickF1Command() {
            logger.Debug("Click F1");
            messageWindowGenerator.ShowHelp();
        }
        #endregion CommandDelegate

        #region Command
        public DelegateCommand ClickF1DelegateCommand { get; private set; }
        #endregion Command

    }
}
