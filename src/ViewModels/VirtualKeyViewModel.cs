using PelreNor.Events;
using PelreNor.Models;
using PelreNor.Models.Definitions;
using PelreNor.Properties;
using Prism.Commands;
using Prism.Mvvm;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// View model for the virtual (on-screen) keyboard; it owns no undo state of its own and only
    /// forwards to the keymap page on screen.
    /// </summary>
    class VirtualKeyViewModel : BindableBase
    {

        //---------------------------------
        // 
        // [Definition]
        // 
        //---------------------------------
        public ILogger logger;
        public Prism.Events.IEventAggregator eventAggregator;
        public IMessageWindowGenerator messageWindowGenerator;
        public ResourceManager resourceManager;
        public ToolUtility toolUtility;
        public KeyboardData keyboardData;
        public KeyboardLibrary keyboardLibrary;
        public PropertyData propertyData;


        public VirtualKeyViewModel(ILogger logger
            , Prism.Events.IEventAggregator eventAggregator
            , ResourceManager resourceManager
            , ToolUtility toolUtility
            , KeyboardData keyboardData
            , KeyboardLibrary keyboardLibrary
            , PropertyData propertyData
            , IMessageWindowGenerator messageWindowGenerator
            )
        {
            this.logger = logger;
            this.eventAggregator = eventAggregator;
            this.messageWindowGenerator = messageWindowGenerator;
            this.resourceManager = resourceManager;
            this.toolUtility = toolUtility;
            this.keyboardData = keyboardData;
            this.keyboardLibrary = keyboardLibrary;
            this.propertyData = propertyData;

            // Commands are created here so that they exist before the view binds to them.
            SetCommands();
        }

        private void SetCommands()
        {
            this.UndoDelegateCommand = new DelegateCommand(this.UndoCommand);
        }

        public DelegateCommand UndoDelegateCommand
        {
            get;
            private set;
        }

        private void UndoCommand()
        {
            // Asks the keymap page on screen to undo, as Ctrl+Z does, so virtual keys and the page
            // share one undo path and one history.
            this.eventAggregator.GetEvent<ClickControlZEvent>().Publish();
        }

    }
}
