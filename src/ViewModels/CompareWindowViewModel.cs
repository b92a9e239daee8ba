/*
 * Holds the injected services for the compare window and exposes one command, bound to F1, that
 * logs the key press and opens help through the message window generator. The constructor stores
 * its dependencies first and creates the command last, so the command's handler can use them.
 */
using PelreNor.Models;
using Prism.Commands;
using Prism.Events;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// View model for the compare window. Only ClickF1DelegateCommand reacts to input; the other
    /// fields are just stored.
    /// </summary>
    class CompareWindowViewModel
    {
        /// <summary>
        /// Prismのイベントアグリゲーター
        /// </summary>
        public IEventAggregator eventAggregator;

        /// <summary>
        /// キーボードプロファイル、Macプロファイル、Winプロファイルごとの設定値を保持するクラス
        /// </summary>
        public KeyboardLibrary keyboardLibrary;

        /// <summary>
        /// 画面上のスクリーンをまとめて管理するクラス
        /// </summary>
        public ScreenManager screenManager;

        /// <summary>
        /// メッセージウィンドウの表示処理を行うクラス
        /// </summary>
        private MessageWindowGenerator messageWindowGenerator;

        /// <summary>
        /// ログ出力
        /// </summary>
        private ILogger logger;

        /// <summary>
        /// Creates the command with SetCommands only after every field is set, so the command
        /// exists once construction returns.
        /// </summary>
        public CompareWindowViewModel(IEventAggregator eventAggregator, KeyboardLibrary keyboardLibrary, MessageWindowGenerator messageWindowGenerator, ILogger logger, ScreenManager screenManager)
        {
            this.eventAggregator = eventAggregator;
            this.keyboardLibrary = keyboardLibrary;
            this.messageWindowGenerator = messageWindowGenerator;
            this.logger = logger;
            this.screenManager = screenManager;
            SetCommands();
        }

        /// <summary>
        /// コマンドを登録する
        /// </summary>
        private void SetCommands()
        {
            // The setter is private, so this is the only place the command is assigned. It has no
            // CanExecute delegate, so it is always enabled.
            ClickF1DelegateCommand = new DelegateCommand(ClickF1Command);
        }

        /// <summary>
        /// ClickF1コマンド
        /// </summary>
        public DelegateCommand ClickF1DelegateCommand { get; private set; }

        /// <summary>
        /// F1キーを押したときのコマンド
        /// </summary>
        private void ClickF1Command()
        {
            logger.Debug("Click F1");
            // Logging runs before ShowHelp, so the key press is recorded even if showing help
            // fails.
            messageWindowGenerator.ShowHelp();
        }
    }
}
