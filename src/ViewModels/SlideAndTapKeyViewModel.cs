/*
 * Collects the injected keyboard services for the slide-and-tap settings view. As its last
 * construction step it publishes an UpdateSlideAnimationEvent through the Prism event aggregator,
 * carrying the shared KeyboardData. Any subscriber to that event therefore receives the current
 * keyboard settings as soon as this view model is created. The profile keymap starts as a new,
 * empty ProfileData and is not loaded from the keyboard library. The PropertyData built by the
 * property initializer is replaced in the constructor by the injected instance.
 */
using PelreNor.Commands;
using PelreNor.Events;
using PelreNor.Models;
using PelreNor.Models.Definitions;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Unity;
using static PelreNor.Models.KeyboardData;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// スライド＆タップアニメーション設定用ViewModel
    /// </summary>
    class SlideAndTapKeyViewModel : BindableBase
    {
        /// <summary>
        /// Prismのイベントアグリゲーター
        /// </summary>
        public IEventAggregator eventAggregator;

        /// <summary>
        /// ログ出力
        /// </summary>
        public ILogger logger;

        /// <summary>
        /// コンテナ
        /// </summary>
        public IUnityContainer unityContainer;

        /// <summary>
        /// キーボードの各種設定値を格納するクラス
        /// </summary>
        public KeyboardData keyboardData;

        /// <summary>
        /// ショートカットキーに登録できるプロパティ一覧
        /// </summary>
        public PropertyData propertyData { get; } = new PropertyData();

        /// <summary>
        /// キーボードプロファイル、Macプロファイル、Winプロファイルごとの設定値を保持するクラス
        /// </summary>
        public KeyboardLibrary keyboardLibrary;

        /// <summary>
        /// プロファイル
        /// </summary>
        public ProfileData currentProfileKeymapData;

        /// <summary>
        /// リソース管理
        /// </summary>
        public ResourceManager resourceManager;

        /// <summary>
        /// ツールのメソッド群
        /// </summary>
        public ToolUtility toolUtility;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="keyboardData">キーボードの各種設定値を格納するクラス</param>
        /// <param name="eventAggregator">Prismのイベントアグリゲーター</param>
        /// <param name="unityContainer">コンテナ</param>
        /// <param name="resourceManager">リソース管理</param>
        /// <param name="toolUtility">ツールのメソッド群</param>
        /// <param name="propertyData">ショートカットキーに登録できるプロパティ一覧</param>
        public SlideAndTapKeyViewModel(ILogger logger, KeyboardData keyboardData, IEventAggregator eventAggregator, IUnityContainer unityContainer, ResourceManager resourceManager, KeyboardLibrary keyboardLibrary, ToolUtility toolUtility, PropertyData propertyData)
        {
            this.logger = logger;
            this.keyboardData = keyboardData;
            // Starts from a new ProfileData instead of one taken from keyboardLibrary, and nothing
            // in this class fills it afterwards.
            currentProfileKeymapData = new ProfileData();
            this.eventAggregator = eventAggregator;
            this.unityContainer = unityContainer;
            this.resourceManager = resourceManager;
            this.keyboardLibrary = keyboardLibrary;
            this.toolUtility = toolUtility;
            // This replaces the PropertyData created by the property initializer. The assignment
            // is allowed because a get-only auto-property can be set inside the constructor.
            this.propertyData = propertyData;
            // Publish must stay after the assignments above because it reads eventAggregator and
            // keyboardData. If it ran earlier, eventAggregator would still be null and the call
            // would throw a NullReferenceException.
            Publish();
        }

        /// <summary>
        /// スライドアニメーションの更新を通知する
        /// </summary>
        private void Publish()
        {
            // GetEvent returns the aggregator's single instance of this event type, so every
            // subscriber registered for UpdateSlideAnimationEvent receives the entity built from
            // this keyboardData.
            eventAggregator.GetEvent<UpdateSlideAnimationEvent>().Publish(new UpdateSlideAnimationEventEntity(keyboardData));
        }
    }
}
