using Prism.Events;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// ポインティングスティックTap用ViewModel
    /// </summary>
    class PointingStickTapViewModel
    {
        /// <summary>
        /// Prismのイベントアグリゲーター
        /// </summary>
        public IEventAggregator eventAggregator;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eventAggregator">Prismのイベントアグリゲーター</param>
        public PointingStickTapViewModel(IEventAggregator eventAggregator)
        {
            // Holds only the shared aggregator; the class has no state or commands of its own.
            this.eventAggregator = eventAggregator;
        }
    }
}
