/*
 * Stores the five objects passed to its constructor in public fields and adds no behaviour of its
 * own: the event aggregator, keyboard data, resource manager, property data and keyboard library.
 */
using PelreNor.Models;
using PelreNor.Models.Definitions;
using Prism.Events;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// 仮想キーボード用ViewModel
    /// </summary>
    class VirtualKeyboardViewModel
    {
        public IEventAggregator eventAggregator;

        public KeyboardData keyboardData;

        public ResourceManager resourceManager;

        public PropertyData propertyData;

        public KeyboardLibrary keyboardLibrary;

        /// <summary>
        /// Each argument is stored as given, without checks, so a null argument leaves a null
        /// field.
        /// </summary>
        public VirtualKeyboardViewModel(IEventAggregator eventAggregator, KeyboardData keyboardData, ResourceManager resourceManager, PropertyData propertyData, KeyboardLibrary keyboardLibrary)
        {
            this.eventAggregator = eventAggregator;
            this.keyboardData = keyboardData;
            this.resourceManager = resourceManager;
            this.propertyData = propertyData;
            this.keyboardLibrary = keyboardLibrary;
        }
    }
}
