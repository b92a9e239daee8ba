using PelreNor.Models;
using PelreNor.Models.Definitions;
using Prism.Events;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// キーアサイン用のViewModel
    /// </summary>
    class AssignKeyViewModel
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
        /// キーボードの各種設定値を格納するクラス
        /// </summary>
        public KeyboardData keyboardData;

        /// <summary>
        /// リソース管理
        /// </summary>
        public ResourceManager resourceManager;

        /// <summary>
        /// ツールのメソッド群
        /// </summary>
        public ToolUtility toolUtility;

        /// <summary>
        /// キーボードプロファイル、Macプロファイル、Winプロファイルごとの設定値を保持するクラス
        /// </summary>
        public KeyboardLibrary keyboardLibrary;

        /// <summary>
        /// ショートカットキーに登録できるプロパティ一覧
        /// </summary>
        public PropertyData propertyData;

        /// <summary>
        /// 画面上のスクリーンをまとめて管理するクラス
        /// </summary>
        public ScreenManager screenManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="logger">ログ出力</param>
        /// <param name="eventAggregator">Prismのイベントアグリゲーター</param>
        /// <param name="keyboardData">キーボードの各種設定値を格納するクラス</param>
        /// <param name="resourceManager">リソース管理</param>
        /// <param name="toolUtility">ツールのメソッド群</param>
        /// <param name="keyboardLibrary">キーボードプロファイル、Macプロファイル、Winプロファイルごとの設定値を保持するクラス</param>
        /// <param name="propertyData">ショートカットキーに登録できるプロパティ一覧</param>
        /// <param name="screenManager">画面上のスクリーンをまとめて管理するクラス</param>
        public AssignKeyViewModel(ILogger logger, IEventAggregator eventAggregator, KeyboardData keyboardData, ResourceManager resourceManager, ToolUtility toolUtility, KeyboardLibrary keyboardLibrary, PropertyData propertyData, ScreenManager screenManager)
        {
            // Keeps references to the shared services made by the container; nothing is copied, so
            // changes through any view model are seen by all that share them.
            this.eventAggregator = eventAggregator;
            this.logger = logger;
            this.keyboardData = keyboardData;
            this.resourceManager = resourceManager;
            this.toolUtility = toolUtility;
            this.keyboardLibrary = keyboardLibrary;
            this.propertyData = propertyData;
            // The screen manager is kept here as well so views bound to this model can reach
            // screen and DPI data.
            this.screenManager = screenManager;
        }
    }
}
