/*
 * View model for the slider strip under the panel. It stores the keyboard library, the keyboard
 * data and the event aggregator, and exposes a bindable foreground brush that starts white (255,
 * 255, 255). Assigning ForeGroundColor goes through SetProperty, which notifies bound views.
 */
using PelreNor.Models;
using Prism.Events;
using Prism.Mvvm;
using System.Windows.Media;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// スライダーアニメーション部分（パネル下の短冊部分）
    /// </summary>
    class SlideAnimationViewModel : BindableBase
    {
        /// <summary>
        /// キーボードプロファイル、Macプロファイル、Winプロファイルごとの設定値を保持するクラス
        /// </summary>
        public KeyboardLibrary keyboardLibrary;

        /// <summary>
        /// キーボードの各種設定値を格納するクラス
        /// </summary>
        public KeyboardData keyboardData;

        /// <summary>
        /// Prismのイベントアグリゲーター
        /// </summary>
        public IEventAggregator eventAggregator;

        /// <summary>
        /// 前景色用プロパティ
        /// </summary>
        private SolidColorBrush foreGroundColor = new SolidColorBrush(Color.FromRgb(255, 255, 255));

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="keyboardLibrary">キーボードプロファイル、Macプロファイル、Winプロファイルごとの設定値を保持するクラス</param>
        /// <param name="keyboardData">キーボードの各種設定値を格納するクラス</param>
        /// <param name="eventAggregator">Prismのイベントアグリゲーター</param>
        public SlideAnimationViewModel(KeyboardLibrary keyboardLibrary, KeyboardData keyboardData, IEventAggregator eventAggregator)
        {
            // The constructor only stores its dependencies; it neither subscribes to nor publishes
            // any event.
            this.keyboardLibrary = keyboardLibrary;
            this.keyboardData = keyboardData;
            this.eventAggregator = eventAggregator;
        }

        /// <summary>
        /// 前景色プロパティ
        /// </summary>
        public SolidColorBrush ForeGroundColor
        {
            get { return foreGroundColor; }
            // SetProperty compares against the current brush and raises PropertyChanged only when
            // the value differs. Assigning the same brush instance again therefore does nothing.
            set { SetProperty(ref foreGroundColor, value); }
        }
    }
}
