using Prism.Events;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// ディップスイッチ設定用ViewModel
    /// </summary>
    class DipSwitchViewModel
    {
        /// <summary>
        /// Prismのイベントアグリゲーター
        /// </summary>
        public IEventAggregator eventAggregator;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eventAggregator">Prismのイベントアグリゲーター</param>
        public DipSwitchViewModel(IEventAggregator eventAggregator)
        {
            // Holds only the aggregator, for publishing or subscribing to switch setting events.
            this.eventAggregator = eventAggregator;
        }
    }
}
